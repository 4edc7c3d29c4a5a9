/*
 * Shows the day's task rows and lets the player claim a finished task or jump to where it can be
 * done. MyGameInfo assigns each row slot a task ID. Start loads the configs, fills the rows
 * through UpdateUI and shows the message ad. UpdateUI picks each row's counter and go action by
 * task ID and hands them to UpdateOne. A claim runs behind a rewarded ad, marks the slot, adds
 * progress to RedSchduleInfoMgr and redraws every row.
 */
using System.Collections.Generic;
using DG.Tweening;
using EasyExcelGenerated;
using DalnoRa.Core;
using DalnoRa.Core.UI;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ButtonEx = DalnoRa.Core.UI.ButtonEx;

namespace DalnoRa.Game.Popups
{
    public class DayTaskPopup : Popup
    {
        /// <summary>
        /// Rows in slot order; index i is the slot passed to GetTodayTaskId and IsGetTodayTask.
        /// Each row needs children btn (Button and Image), Text, silder/txtPro and silder/imgPro.
        /// Entries are Transform references, so reordering siblings never changes which slot a row
        /// stands for.
        /// </summary>
        public List<Transform> listItems;

        public Sprite imgGet;

        public Sprite imgHave;

        public Sprite imgUndone;


        /// <summary>
        /// Set in Start, so UpdateUI and OnGet need Start to have run first.
        /// </summary>
        private List<DayTaskConfig> listConfigs;

        protected override void Start()
        {
            base.Start();

            listConfigs = MyGameInfo.instance.dayTaskConfigs;

            UpdateUI();

            ShowAD();

            UmengDisMgr.Instance.CountOnPeoples("task_iconp", MyGameInfo.instance.levelAndTurn.ToString());
            UmengDisMgr.Instance.CountOnNumber("task_iconu", MyGameInfo.instance.levelAndTurn.ToString());

        }

        void UpdateUI()
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                DayTaskConfig dayTaskConfig = listConfigs.Find(x => { return x.ID == MyGameInfo.instance.GetTodayTaskId(i); });

                // Slots 0 to 4 get OnGet1 to OnGet5; a row past index 4 keeps the OnGet1 default
                // and so claims slot 0.
                UnityAction unityAction = OnGet1;
                if (i == 0)
                {
                    unityAction = OnGet1;
                }
                if (i == 1)
                {
                    unityAction = OnGet2;
                }
                if (i == 2)
                {
                    unityAction = OnGet3;
                }
                if (i == 3)
                {
                    unityAction = OnGet4;
                }
                if (i == 4)
                {
                    unityAction = OnGet5;
                }

                // The task ID picks the progress counter and the go action: IDs 1 to 4 and 8 go to
                // a level, 5 to sign-in, 6 to the wheel, 7 to a video. A row with any other ID is
                // left as it was.
                if (dayTaskConfig.ID == 1)
                {
                    int num = MyGameInfo.instance.RemoveTile1;
                    UpdateOne(i, num, dayTaskConfig, unityAction, GoToLevel);
                }
                else if (dayTaskConfig.ID == 2)
                {
                    int num = MyGameInfo.instance.RemoveTile2;
                    UpdateOne(i, num, dayTaskConfig, unityAction, GoToLevel);
                }
                else if (dayTaskConfig.ID == 3)
                {
                    int num = MyGameInfo.instance.RemoveTile3;
                    UpdateOne(i, num, dayTaskConfig, unityAction, GoToLevel);
                }
                else if (dayTaskConfig.ID == 4)
                {
                    int num = MyGameInfo.instance.RemoveTile4;
                    UpdateOne(i, num, dayTaskConfig, unityAction, GoToLevel);
                }
                else if (dayTaskConfig.ID == 5)
                {
                    //签到一次
                    int num = 0;
                    if (MyGameInfo.instance.IsDaySigin())
                    {
                        num = 1;
                    }
                    UpdateOne(i, num, dayTaskConfig, unityAction, OnSigin);

                }
                else if (dayTaskConfig.ID == 6)
                {
                    //转盘一次
                    int num = MyGameInfo.instance.TodayLottery;
                    UpdateOne(i, num, dayTaskConfig, unityAction, OnLottery);
                }
                else if (dayTaskConfig.ID == 7)
                {
                    //观看视频
                    int num = MyGameInfo.instance.TodayVideo;
                    UpdateOne(i, num, dayTaskConfig, unityAction, OnVideo);
                }
                else if (dayTaskConfig.ID == 8)
                {
                    int num = MyGameInfo.instance.Todaylevel;

                    UpdateOne(i, num, dayTaskConfig, unityAction, GoToLevel);
                }
            }
        }

        void UpdateOne(int i, int have, DayTaskConfig config, UnityAction actionGet, UnityAction actionGOto)
        {
           // Cleared first because UpdateUI runs again after claims and videos; otherwise each
           // refresh would add another listener and one tap would fire the action several times.
           listItems[i].Find("btn").GetComponent<Button>().onClick.RemoveAllListeners();

            // describe holds the text around the target count, so it needs at least two entries.
            listItems[i].Find("Text").GetComponent<Text>().text =
                $"{config.describe[0]}{config.num}{config.describe[1]}";
            listItems[i].Find("silder/txtPro").GetComponent<Text>().text = $"{have}/{config.num}";
            // Float division: have 3 of num 5 shows 3/5 and a 0.6 bar; Image.fillAmount clamps to
            // 0..1, so 7 of 5 shows a full bar with the label 7/5.
            listItems[i].Find("silder/imgPro").GetComponent<Image>().fillAmount = (float)have / config.num;


            // Claimed rows get a disabled button. Unclaimed finished rows get the claim action,
            // and unfinished rows get the go action and keep their place.
            if (have >= config.num)
            {
                if (MyGameInfo.instance.IsGetTodayTask(i))
                {
                    listItems[i].Find("btn").GetComponent<Image>().sprite = imgHave;
                    listItems[i].Find("btn").GetComponent<Button>().interactable = false;

                    // Rows are handled in slot order, so among rows moved the same way the last
                    // one wins: claimable slots 1 and 3 end with 3 on top, then 1.
                    listItems[i].SetAsLastSibling();
                }
                else
                {
                    listItems[i].Find("btn").GetComponent<Image>().sprite = imgGet;

                    listItems[i].Find("btn").GetComponent<Button>().onClick.AddListener(actionGet);

                    listItems[i].SetAsFirstSibling();
                    // Sent on every refresh while the row waits to be claimed, not once.
                    UmengDisMgr.Instance.CountOnPeoples("task_achieve", $"{config.describe[0]}{config.num}{config.describe[1]}");
                }
            }
            else
            {
                listItems[i].Find("btn").GetComponent<Image>().sprite = imgUndone;
                listItems[i].Find("btn").GetComponent<Button>().onClick.AddListener(actionGOto);
            }

        }

        void OnGet1()
        {
            OnGet(0);
        }
        void OnGet2()
        {
            OnGet(1);
        }
        void OnGet3()
        {
            OnGet(2);
        }
        void OnGet4()
        {
            OnGet(3);
        }
        void OnGet5()
        {
            OnGet(4);
        }

        /// <summary>
        /// id is the slot index, not the task ID; the task is looked up again below for the event
        /// text.
        /// </summary>
        void OnGet(int id)
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd("day_rw_video", () =>
            {
                // Marked before UpdateUI so the refresh draws this row as claimed.
                MyGameInfo.instance.SetTodayTask(id);

                float reward = MyGameInfo.instance.GetRed();
                parentScene.OpenPopup<SchduleWD_2>("Popups/SchduleWD_2", twoPopup =>
                {
                    // Both ends are fractions of 100: NowSchdule 40 and reward 5 give 0.40 to
                    // 0.45. AddSchdule follows SetPanelInfo so the start value is read before the
                    // reward lands.
                    float nowFill = RedSchduleInfoMgr.RedSchdule.NowSchdule.Value / 100f;

                    twoPopup.SetPanelInfo(nowFill, nowFill + reward / 100, type => { });

                    RedSchduleInfoMgr.RedSchdule.AddSchdule(reward);
                });

                UpdateUI();

                DayTaskConfig dayTaskConfig = listConfigs.Find(x => { return x.ID == MyGameInfo.instance.GetTodayTaskId(id); });
                UmengDisMgr.Instance.CountOnPeoples("task_get", $"{dayTaskConfig.describe[0]}{dayTaskConfig.num}{dayTaskConfig.describe[1]}");
            }, null);
        }

        /// <summary>
        /// Opens the sign-in popup and closes this one; OnLottery follows the same path.
        /// </summary>
        void OnSigin()
        {
            parentScene.OpenPopup<SiginPopup>("Popups/SiginPopup");

            UmengDisMgr.Instance.CountOnPeoples("task_to_finishp", $"去签到");
            UmengDisMgr.Instance.CountOnNumber("task_to_finishu", $"去签到");

            Close();
        }

        void OnLottery()
        {
            parentScene.OpenPopup<LottryPopup>("Popups/LottryPopup");

            UmengDisMgr.Instance.CountOnPeoples("task_to_finishp", $"去转盘");
            UmengDisMgr.Instance.CountOnNumber("task_to_finishu", $"去转盘");

            Close();
        }

        /// <summary>
        /// The popup stays open and redraws in the ad callback so the video row shows the current
        /// TodayVideo.
        /// </summary>
        void OnVideo()
        {
            Util.Singleton<AdControl>.Instance.ShowRwAd("daily_rw_video", () =>
            {
                UpdateUI();
            }, null);

            UmengDisMgr.Instance.CountOnPeoples("task_to_finishp", $"去看视频");
            UmengDisMgr.Instance.CountOnNumber("task_to_finishu", $"去看视频");
        }

        void GoToLevel()
        {
            UmengDisMgr.Instance.CountOnPeoples("task_to_finishp", $"去玩游戏");
            UmengDisMgr.Instance.CountOnNumber("task_to_finishu", $"去玩游戏");
            // In a GameScene closing returns to play. From HomeScene the play handler starts a
            // level. In any other scene only the events are recorded and the popup stays open.
            if (parentScene as GameScene != null)
            {
                Close();
            }
            else
            {
                HomeScene hs = parentScene as HomeScene;
                if (hs != null)
                {
                    hs.OnPlayButtonPress();
                }
            }
        }

        public void OnClose()
        {
            // The interstitial shows only when HaveIntAd allows it for the total level count.
            if (PuzzleMatchManager.instance.HaveIntAd("day_rw_half_int", MyGameInfo.instance.Alllevel))
            {
                Util.Singleton<AdControl>.Instance.ShowIntAd("day_rw_half_int");
            }
            Close();
            HintAD();
        }



        /// <summary>
        /// Runs however the popup is closed, so the message ad shown on open is hidden on the go
        /// buttons' ways out too.
        /// </summary>
        private void OnDestroy()
        {
            MyGameInfo.instance.UpdateDayTasks();
            HintAD();
        }


        void ShowAD()
        {
            Util.Singleton<AdControl>.Instance.ShowMessageAd("msg", 0);
            // The banner stays hidden; nothing in this class shows it again.
            Util.Singleton<AdControl>.Instance.HideBanner();
        }

        void HintAD()
        {
            Util.Singleton<AdControl>.Instance.HideMessageAd();
        }
    }
}
