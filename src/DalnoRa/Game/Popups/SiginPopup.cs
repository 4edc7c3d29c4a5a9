/*
 * Runs a daily check-in popup whose count wraps after seven check-ins. On start it resets the
 * count, redraws the day items, shows a message ad, hides the banner and logs two analytics
 * counts. The button, if today is not yet checked in, plays a rewarded ad. The ad's callback
 * raises the count, stores today's date, redraws the items and opens a progress popup. Closing may
 * show an interstitial ad, then hides the message ad.
 */
using DG.Tweening;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    public class SiginPopup : Popup
    {
        public Button btnSigin;
        public Sprite imgDef;
        public Sprite imgPicht;
        public List<GameObject> list;

        protected override void Start()
        {
            base.Start();
            btnSigin.onClick.AddListener(OnSigin);
            // The reset waits until today is not checked in, so the seventh check-in stays on
            // screen for the rest of that day.
            if (MyGameInfo.instance.SiginTimes >= 7 && !MyGameInfo.instance.IsDaySigin())
            {
                MyGameInfo.instance.SiginTimes = 0;
            }
            UpdateUI();
            ShowAD();
            UmengDisMgr.Instance.CountOnPeoples("daily_iconp", MyGameInfo.instance.levelAndTurn.ToString());
            UmengDisMgr.Instance.CountOnNumber("daily_iconu", MyGameInfo.instance.levelAndTurn.ToString());
        }

        public void OnClose()
        {
            if (PuzzleMatchManager.instance.HaveIntAd("qd_half_int", MyGameInfo.instance.Alllevel))
            {
                AdControl.Instance.ShowIntAd("qd_half_int");
            }
            Close();
            HintAD();
        }
        void OnSigin()
        {
            if (MyGameInfo.instance.IsDaySigin())
            {
                parentScene.ShowText("今日已签到！");
                return;
            }
            // The count and date change only inside the reward callback, so nothing is recorded
            // unless that callback runs.
            AdControl.Instance.ShowRwAd("qd_video", () => 
            {
                MyGameInfo.instance.SiginTimes += 1;
                MyGameInfo.instance.SiginDataTime = MyGameInfo.instance.today.ToString();
                UpdateUI();
                float reward = MyGameInfo.instance.GetRed();
                parentScene.OpenPopup<SchduleWD_2>("Popups/SchduleWD_2", (twoPopup) =>
                {
                    // The stored progress and the reward are both divided by 100. For example, 250
                    // and a reward of 50 give a range of 2.5 to 3.0. The start value is read
                    // before AddSchdule adds the reward.
                    float now = RedSchduleInfoMgr.RedSchdule.NowSchdule.Value / 100f;
                    
                    twoPopup.SetPanelInfo(now, now + reward / 100f, (type) =>
                    {
                        
                    });
                    RedSchduleInfoMgr.RedSchdule.AddSchdule(reward);
                });
                UmengDisMgr.Instance.CountOnPeoples("daily_get", MyGameInfo.instance.SiginTimes.ToString());
            });
        }
        void UpdateUI()
        {
            for (int i = 0; i < list.Count; i++)
            {
                ItemRenderer(i, list[i]);
            }
            if (MyGameInfo.instance.IsDaySigin())
            {
                btnSigin.interactable = false;
                btnSigin.transform.Find("Text").GetComponent<Text>().color =  Color.gray;
            }
        }

        void ItemRenderer(int id, GameObject item)
        {
            item.transform.Find("txtDay").GetComponent<Text>().text = string.Format("第{0}天", (id + 1).ToString());
            // The mask is cleared first because the same items are redrawn on each refresh.
            item.transform.Find("imgMask").gameObject.SetActive(false);
            // With a count of 2, items 0 and 1 are masked as claimed, item 2 shows the check as
            // the next day to claim, and later items show neither.
            if (MyGameInfo.instance.SiginTimes < id)
            {
                item.transform.Find("imgCheck").gameObject.SetActive(false);  
            }
            else if (MyGameInfo.instance.SiginTimes == id)
            {
                item.transform.Find("imgCheck").gameObject.SetActive(true);
            }
            else
            {
                item.transform.Find("imgMask").gameObject.SetActive(true);
                item.transform.Find("imgCheck").gameObject.SetActive(false);
            }
        }

        void ShowAD()
        {
            AdControl.Instance.ShowMessageAd("msg");
            AdControl.Instance.HideBanner();
        }

        void HintAD()
        {
            AdControl.Instance.HideMessageAd();
        }
    }
}
