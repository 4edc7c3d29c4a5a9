/*
 * Drives the home menu. Start fills the level label, the level and daily progress bars, the head
 * image and the hint dots. It then subscribes to reactive values so these stay current, and each
 * subscription ends with the scene through AddTo. A timed reward counts down from
 * LimitClickDataTime, and OnLimitReward pays it through an ad callback and restarts the countdown.
 * Other buttons open popups by resource path and send analytics counters. OnPlayButtonPress stops
 * the countdown, settles the level number and loads GameScene; a player whose isNew is 0 is sent
 * there straight from Start.
 */
using System;
using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;
using Util;
using DalnoRa.Game.Popups;
using UnityEngine.Video;
using UniRx;
using DalnoRa.Game.Common;
using Newtonsoft.Json;
using Object = UnityEngine.Object;
using DG.Tweening;
using Tool.Utils;
using Random = UnityEngine.Random;
using UnityEngine.Networking;
using System.Collections;

namespace DalnoRa.Game.Scenes
{
    /// <summary>
    /// The main menu scene.
    /// </summary>
    public class HomeScene : BaseScene
    {
        public Image redSigin, redLottery, redNewWD, redDayTask;
        public Text limitText;
        public Text txtDayPro;
        public Image imgLevelPro, imgDayPro;
        public Image imgHead;
        [SerializeField] private Text txtLevel;
        [SerializeField] private Text txtLevelPrro;
        /// <summary>
        /// Set by CheckLimitTime: true once limitTime seconds have passed since LimitClickDataTime,
        /// false while the countdown runs.
        /// </summary>
        private bool isCanGetLimit = false;
        /// <summary>
        /// The level to load, read from the next_level pref (default 1). It also serves as the
        /// label in analytics events.
        /// </summary>
        private int numLevel;
        /// <summary>
        /// The countdown tween, kept so OnPlayButtonPress can kill it before leaving the scene.
        /// </summary>
        private Tween twen;
        private void Awake()
        {
        }
        private void OnDestory()
        {
            Debug.Log("destory");
        }
        private void Start()
        {
            // Registers this scene with the manager before the rest of setup.
            PuzzleMatchManager.instance.scene = this;
            numLevel = PlayerPrefs.GetInt("next_level", 1);
            // Shows Alllevel + 1; for example, 4 shows "5".
            txtLevel.text = (MyGameInfo.instance.Alllevel + 1).ToString();
            // Progress wraps at 100: a schedule value of 237.5 shows "37.50%" and fills the bar to
            // 0.375.
            txtLevelPrro.text = string.Format("{0}%", (RedSchduleInfoMgr.RedSchdule.NowSchdule.Value % 100).ToString("f2"));
            txtDayPro.text = string.Format("{0}", ShareRedSchduleData.Instance.mCommonData.MDaydata.TodayRandomValue);
            imgLevelPro.fillAmount = (RedSchduleInfoMgr.RedSchdule.NowSchdule.Value % 100) / 100f;
            redSigin.gameObject.SetActive(!MyGameInfo.instance.IsDaySigin());
            redLottery.gameObject.SetActive(MyGameInfo.instance.maxLottery > MyGameInfo.instance.DayLotteryTime);
            // Uses the cached head sprite if there is one. Otherwise it downloads the sprite when
            // a URL exists, and leaves the default image when there is neither.
            if (WeChatContral.Instance.UserUrl_sprite.Value != null)
            {
                imgHead.sprite = WeChatContral.Instance.UserUrl_sprite.Value;
            }
            else
            {
                if (WeChatContral.Instance.UserUrl.Value != null)
                {
                    StartCoroutine(GetHead());
                }
            }

            // AddTo ties each subscription to this scene, so it ends when the scene's GameObject
            // is destroyed.
            ShareRedSchduleData.Instance.PanelNeedUpdate.Subscribe(b =>
            {
                float t = ShareRedSchduleData.Instance.GetNowSchdule(1);
                imgDayPro.fillAmount = t;
            }).AddTo(this);
            RedSchduleInfoMgr.RedSchdule.NowSchdule.Subscribe(value =>
            {
                txtLevelPrro.text = string.Format("{0}%", (value % 100).ToString("f2"));
                imgLevelPro.fillAmount = (value % 100) / 100f;
            }).AddTo(this);
            MyGameInfo.instance.NewWdHint.Subscribe(b => { redNewWD.gameObject.SetActive(b); }).AddTo(this);
            MyGameInfo.instance.DayTaskHint.Subscribe(b => { redDayTask.gameObject.SetActive(b); }).AddTo(this);
            // Ignores the pushed value and asks IsDaySigin again, so the dot follows the stored
            // state.
            MyGameInfo.instance.SiginHint.Subscribe(b => { redSigin.gameObject.SetActive(!MyGameInfo.instance.IsDaySigin()); }).AddTo(this);
            MyGameInfo.instance.LotteryHint.Subscribe(b => { redLottery.gameObject.SetActive(b); }).AddTo(this);

            // These run after subscribing, so any changes they push reach the hint dots.
            MyGameInfo.instance.UpdateNewWD();
            MyGameInfo.instance.UpdateDayTasks();
            CheckLimitTime();

            // With isNew 0 the game starts at once and the method returns, so the Sigin popup is
            // not opened.
            if (MyGameInfo.instance.isNew == 0)
            {
                OnPlayButtonPress();
                return;
            }

            if (!MyGameInfo.instance.IsDaySigin())
            {
                OnSigin();
            }
        }

        IEnumerator GetHead()
        {
            // On an error it only logs. On success it builds a full-size sprite with its pivot at
            // the bottom-left, caches it on WeChatContral and shows it. The request is disposed on
            // both paths.
            var webRequest = new UnityWebRequest(WeChatContral.Instance.UserUrl.Value);
            DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
            webRequest.downloadHandler = downloadTexture;
            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.Log(webRequest.error);
            }
            else
            {
                Debug.Log("加载头像成功");
                Texture2D texture = downloadTexture.texture;
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                WeChatContral.Instance.UserUrl_sprite.Value = sprite;
                imgHead.sprite = sprite;
            }
            webRequest.Dispose();
        }

        IEnumerator InGame()
        {
            yield return new WaitForSeconds(0.2f);
            OnPlayButtonPress();
        }

        private void CheckLimitTime()
        {
            // Time since the last claim; LimitClickDataTime must parse as a date for
            // Convert.ToDateTime.
            var interval = DateTime.Now - Convert.ToDateTime(MyGameInfo.instance.LimitClickDataTime);
            if (interval.TotalSeconds >= MyGameInfo.instance.limitTime)
            {
                limitText.text = "可领取！";
                isCanGetLimit = true;
                UmengDisMgr.Instance.CountOnPeoples("achieve_timelimitp", "0_" + numLevel);
                UmengDisMgr.Instance.CountOnNumber("achieve_timelimitu", "0_" + numLevel);
            }
            else
            {
                // Example: with limitTime 60 and 45 s elapsed, a linear tween runs from 15 to 0
                // over 15 s. It shows "00:15" down to "00:00" and then the ready state.
                var allTime = ((float) (MyGameInfo.instance.limitTime - interval.TotalSeconds));
                var currentTime = allTime;
                isCanGetLimit = false;
                twen = DOTween.To(() => currentTime, x => currentTime = x, 0, allTime).SetEase(Ease.Linear)
                    .OnUpdate(() =>
                    {
                        limitText.text = string.Format("00:{0}", ((int) currentTime).ToString("d2"));
                    }).OnComplete(() =>
                    {
                        limitText.text = "可领取！";
                        isCanGetLimit = true;
                        UmengDisMgr.Instance.CountOnPeoples("achieve_timelimitp", "0_" + numLevel);
                        UmengDisMgr.Instance.CountOnNumber("achieve_timelimitu", "0_" + numLevel);
                    });
            }
        }

        public void OnLimitReward()
        {
            // When ready, the ad callback adds GetRed2's amount to GameRmb and GetRed's to the
            // schedule as the popup opens. It then stamps the claim time and restarts the
            // countdown. When not ready, a wait message is shown. The last two counters are sent
            // on every press.
            if (isCanGetLimit)
            {
                Util.Singleton<AdControl>.Instance.ShowRwAd("xstx_video",
                    () =>
                    {
                        {
                            var reward = MyGameInfo.instance.GetRed2();
                            var reward2 = MyGameInfo.instance.GetRed();
                            OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", (popup2) =>
                            {
                                RedSchduleInfoMgr.RedSchdule.AddSchdule(reward2);
                                MyGameInfo.instance.GameRmb += reward;
                                popup2.OnOpen(reward, "", () => { });
                            });
                            // Resetting the stamp to now makes CheckLimitTime start a full-length
                            // countdown again.
                            MyGameInfo.instance.LimitClickDataTime = DateTime.Now.ToString();
                            CheckLimitTime();
                            UmengDisMgr.Instance.CountOnPeoples("timelimit_getp", "0_" + numLevel);
                            UmengDisMgr.Instance.CountOnNumber("timelimit_getu", "0_" + numLevel);
                        }
                    });
            }
            else
            {
                ShowText("还需稍等片刻才能领取红包哦。");
            }

            UmengDisMgr.Instance.CountOnPeoples("timelimit_hbp", "0_" + numLevel);
            UmengDisMgr.Instance.CountOnNumber("timelimit_hbu", "0_" + numLevel);
        }

        /// <summary>
        /// Called when the settings button is pressed.
        /// </summary>
        public void OnSettingsButtonPressed()
        {
            OpenPopup<SettingPopup>("Popups/SettingPopup");
        }

        public void OnSoundButtonPressed()
        {
            SoundManager.instance.ToggleSound();
        }

        public void OnMusicButtonPressed()
        {
            SoundManager.instance.ToggleMusic();
        }

        public void UpdateButtons()
        {
        }

        /// <summary>
        /// Called when the play button is pressed.
        /// </summary>
        public void OnPlayButtonPress()
        {
            // Kills the countdown so its callbacks do not keep running after the scene is left.
            if (twen != null)
            {
                twen.Kill();
            }

            // If there is no level file for numLevel, it falls back to level 50 and stores 51 as
            // next_level. For example, level 120 with no file loads level 50.
            if (!FileUtils.FileExists("Levels/" + numLevel))
            {
                numLevel = 50;
                PlayerPrefs.SetInt("next_level", numLevel + 1);
            }

            // Hands the level to PuzzleMatchManager, then runs a one-second black transition to
            // GameScene.
            PuzzleMatchManager.instance.lastSelectedLevel = numLevel;
            Transition.LoadLevel("GameScene", 1.0f, Color.black);
            Debug.Log("OnPlayButtonPress");
        }

        /// <summary>
        /// 转盘
        /// </summary>
        public void OnLotteryBtn()
        {
            OpenPopup<LottryPopup>("Popups/LottryPopup");
        }

        /// <summary>
        /// 点击领红包触发函数
        /// </summary>
        public void OnWD()
        {
            OpenPopup<WalletPopup>("Popups/WalletPopup");
            UmengDisMgr.Instance.CountOnPeoples("withdraw_showp", "0_" + numLevel);
            UmengDisMgr.Instance.CountOnNumber("withdraw_showu", "0_" + numLevel);
        }

        /// <summary>
        /// 签到触发函数
        /// </summary>
        public void OnSigin()
        {
            OpenPopup<DalnoRa.Game.Popups.SiginPopup>("Popups/SiginPopup");
        }

        /// <summary>
        /// 点击新人福利触发
        /// </summary>
        public void OnNewWD()
        {
            OpenPopup<DalnoRa.Game.Popups.NewManPopup>("Popups/NewManPopup");
            UmengDisMgr.Instance.CountOnPeoples("new_withdraw_iconp", "0_" + numLevel);
            UmengDisMgr.Instance.CountOnNumber("new_withdraw_iconu", "0_" + numLevel);
        }

        /// <summary>
        /// 打开每日任务
        /// </summary>
        public void OnDayTask()
        {
            OpenPopup<DayTaskPopup>("Popups/DayTaskPopup");
        }

        /// <summary>
        /// 点击分红触发
        /// </summary>
        public void OnFH()
        {
            OpenPopup<ShareSchdulePanel>("Popups/ShareSchdulePanel");
            UmengDisMgr.Instance.CountOnPeoples("divident_showp", "0_" + numLevel);
            UmengDisMgr.Instance.CountOnNumber("divident_showu", "0_" + numLevel);
        }

        /// <summary>
        /// 存钱罐打开
        /// </summary>
        public void OnPigMoney()
        {
            OpenPopup<PigMoneyUI>("Popups/PigMoneyPopup");
        }

        /// <summary>
        /// 通关奖励
        /// </summary>
        public void OnOverLevel()
        {
            OpenPopup<OverLevelPopup>("Popups/OverLevelPopup");
        }
    }
}
