/*
 * Runs a two-stage reward activity: stage 1 pays 1 and stage 2 pays 2, and each stage is first
 * applied for and later claimed. UIUpdate reads the stage flags and stored apply dates on
 * MyGameInfo, sets icon to the current stage and shows one of the four buttons. OnApply and OnGet
 * change that stored state and then call UIUpdate again. The claim goes through
 * AdControl.ShowRwAd, and the reward is granted only inside its callback. Analytics counters are
 * sent when the popup shows, when a stage is applied for and when it is claimed.
 */
using System;
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static DalnoRa.Game.Common.PuzzleMatchManager;

namespace DalnoRa.Game.Popups
{
    public class ActivityPopup : Popup
    {
        public Text txtHongbao, txtHint;
        public Button btnGet, btnHaveGet, btnApply, btnApplyed;
        public Image imgEffet;
        /// <summary>
        /// The stage currently shown, 1 or 2. It is set only by UIUpdate and read by OnApply and
        /// OnGet to choose which stage's data they change.
        /// </summary>
        int icon;
        protected override void Start()
        {
            base.Start();
            btnGet.onClick.AddListener(OnGet);
            btnApply.onClick.AddListener(OnApply);
            // Spins the effect endlessly, adding 359° every 3 seconds to the local rotation, so
            // each loop continues from where the last one ended.
            imgEffet.transform.DOLocalRotate(new Vector3(0, 0, 359), 3, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            // Chooses the stage and the visible button before any click can arrive.
            UIUpdate();
            UmengDisMgr.Instance.CountOnPeoples("xshd_showp", MyGameInfo.instance.Alllevel.ToString());
            UmengDisMgr.Instance.CountOnNumber("xshd_showu", MyGameInfo.instance.Alllevel.ToString());
        }

        private void OnApply()
        {
            // Stores today's date as the apply date of the shown stage. On the same day, UIUpdate
            // then shows the already-applied button instead of Apply.
            if (icon == 1)
            {
                MyGameInfo.instance.ActivityDataTime1 = MyGameInfo.instance.today.ToString();
                UIUpdate();
            }
            else
            {
                MyGameInfo.instance.ActivityDataTime2 = MyGameInfo.instance.today.ToString();
                UIUpdate();
            }

            UmengDisMgr.Instance.CountOnPeoples("xshd_apply", icon.ToString());
        }

        private void OnGet()
        {
            // Setting the stage flag to 1 inside the callback makes the next UIUpdate move to
            // stage 2, or to the all-claimed button once stage 2 is done.
            Util.Singleton<AdControl>.Instance.ShowRwAd("xshd_video", () =>
            {
                {
                    float reward;
                    if (icon == 1)
                    {
                        reward = 1;
                        MyGameInfo.instance.IsActivity1Get = 1;
                    }
                    else
                    {
                        reward = 2;
                        MyGameInfo.instance.IsActivity2Get = 1;
                    }
                    // GetRed's value goes to the progress schedule when the result popup opens. It
                    // is separate from the fixed stage amount added to GameRmb.
                    var reward2 = MyGameInfo.instance.GetRed();
                    MyGameInfo.instance.GameRmb += reward;
                    parentScene.OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", (popup2) =>
                    {
                        RedSchduleInfoMgr.RedSchdule.AddSchdule(reward2);
                        popup2.OnOpen(reward, "", () => { });
                    });
                    UIUpdate();
                    UmengDisMgr.Instance.CountOnPeoples("xshd_get",
                        string.Format("{0}_{1}", icon, MyGameInfo.instance.levelAndTurn));
                }
            });
        }

        /// <summary>
        /// 文字更新
        /// </summary>
        void UIUpdate()
        {
            btnGet.gameObject.SetActive(false);
            btnHaveGet.gameObject.SetActive(false);
            btnApply.gameObject.SetActive(false);
            btnApplyed.gameObject.SetActive(false);
            txtHint.gameObject.SetActive(true);
            // Stage 1 is shown until its flag becomes nonzero; stage 2 is shown only after that.
            if (MyGameInfo.instance.IsActivity1Get == 0)
            {
                icon = 1;
                txtHongbao.text = icon + "元";
                txtHint.text = string.Format("明日登陆即可直接领取<color=red><size=30>{0}元</size></color>", icon);
                // A stored string equal to DateTime.MinValue.ToString() marks a stage never
                // applied for, so Apply shows. If IsOneDay(applyDate, today) is true, the applied
                // button shows. Otherwise Get shows and the hint hides.
                if (MyGameInfo.instance.ActivityDataTime1 == DateTime.MinValue.ToString())
                {
                    btnApply.gameObject.SetActive(true);
                }
                else if (MyGameInfo.instance.IsOneDay(Convert.ToDateTime(MyGameInfo.instance.ActivityDataTime1),
                    MyGameInfo.instance.today))
                {
                    btnApplyed.gameObject.SetActive(true);
                }
                else
                {
                    btnGet.gameObject.SetActive(true);
                    txtHint.gameObject.SetActive(false);
                }
            }
            else if (MyGameInfo.instance.IsActivity2Get == 0)
            {
                icon = 2;
                txtHongbao.text = icon + "元";
                txtHint.text = string.Format("明日登陆即可直接领取<color=red><size=30>{0}元</size></color>", icon);
                if (MyGameInfo.instance.ActivityDataTime2 == DateTime.MinValue.ToString())
                {
                    btnApply.gameObject.SetActive(true);
                }
                else if (MyGameInfo.instance.IsOneDay(Convert.ToDateTime(MyGameInfo.instance.ActivityDataTime2),
                    MyGameInfo.instance.today))
                {
                    btnApplyed.gameObject.SetActive(true);
                }
                else
                {
                    btnGet.gameObject.SetActive(true);
                    txtHint.gameObject.SetActive(false);
                }
            }
            else
            {
                // Both stages are claimed, so only the claimed button is visible, and the hint
                // stays active.
                btnHaveGet.gameObject.SetActive(true);
            }
        }
    }
}
