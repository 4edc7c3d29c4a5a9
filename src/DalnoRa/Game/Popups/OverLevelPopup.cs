/*
 * Lists the level-clear red packets from ConfigMgr.Instance.overLevelList, one prefab item per
 * config entry, and shows the CGRmb balance and the remaining daily video count. Start builds the
 * items once, and UpdateUI refreshes every item's unlock, claimed and progress state; items call
 * back through OnGet so a claim refreshes the whole panel. Watching a "cg" rewarded ad counts
 * toward the daily limit and advances progress through ConfigMgr.Instance.AddCGPros. The withdraw
 * button only runs checks and shows a message for each.
 */
using EasyExcelGenerated;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    public class OverLevelPopup : Popup
    {
        /// <summary>
        /// 预设体父物体
        /// </summary>
        [Tooltip("Content")]
        public Transform Content;
        /// <summary>
        /// 预设体
        /// </summary>
        [Tooltip("预设体")]
        public Transform Prefab;

        /// <summary>
        /// 余额
        /// </summary>
        [Tooltip("余额")]
        public Text txtHave;
        /// <summary>
        /// 剩余次数
        /// </summary>
        [Tooltip("剩余次数")]
        public Text txtTimes;
        /// <summary>
        /// 提现按钮
        /// </summary>
        [Tooltip("领取")]
        public Button btnWD;
        /// <summary>
        /// 看视频
        /// </summary>
        [Tooltip("视频")]
        public Button btnVideo;

        private List<OverLevelConfig> overLevelList;
        /// <summary>
        /// Keyed by each config's value, so values in the list must be distinct: Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        Dictionary<float, OverLevelItem> itemDic = new Dictionary<float, OverLevelItem>();
        protected override void Start()
        {
            base.Start();
            overLevelList = ConfigMgr.Instance.overLevelList;
            InitPanel();
            btnWD.onClick.AddListener(OnWD);
            btnVideo.onClick.AddListener(OnVideo);
        }

        private void InitPanel()
        {
            foreach (OverLevelConfig config in overLevelList)
            {
                Transform item = Instantiate(Prefab, Content, false);
                itemDic.Add(config.value, item.GetComponent<OverLevelItem>());
            }
            UpdateUI();
        }

        private void UpdateUI()
        {
            txtHave.text = string.Format("{0}<size=30>元</size>", MyGameInfo.instance.CGRmb);
            // Example: maxCGVideos 5 and todayCGVideos 2 shows 3/5.
            txtTimes.text = string.Format("今日剩余({0}/{1})", MyGameInfo.instance.maxCGVideos - MyGameInfo.instance.todayCGVideos, MyGameInfo.instance.maxCGVideos);
            // Index i walks overLevelList and itemDic in step, relying on one item having been
            // added per list entry.
            for (int i = 0; i < itemDic.Count; i++)
            {
                bool isUnlock = MyGameInfo.instance.Alllevel >= overLevelList[i].unlock;
                bool isGet = MyGameInfo.instance.IsCGGet(overLevelList[i].value);
                float pro = MyGameInfo.instance.GetCGPro(overLevelList[i].value);
                itemDic[overLevelList[i].value].SetItem(overLevelList[i], pro, isUnlock, isGet, OnGet);
            }
        }
        private void OnGet()
        {
            UpdateUI();
        }

        private void OnVideo()
        {
            // The limit is checked before the ad is requested; the count is raised only in the
            // completion callback, after which the panel is redrawn.
            if (MyGameInfo.instance.todayCGVideos >= MyGameInfo.instance.maxCGVideos)
            {
                parentScene.ShowText("今日视频次数已满，请明日再来。");
                return;
            }
            AdControl.Instance.ShowRwAd("cg",
                () =>
                {
                    MyGameInfo.instance.todayCGVideos+= 1;
                    ConfigMgr.Instance.AddCGPros();
                    UpdateUI();
                });
        }
        /// <summary>
        /// 领取
        /// </summary>
        private void OnWD()
        {
            // Checks run in order: empty balance, under 10, last config entry not yet unlocked by
            // Alllevel, last entry already claimed; if none applies, the final message is shown.
            // Every path ends in a text message.
            float have = MyGameInfo.instance.CGRmb;
            if (have == 0)
            {
                parentScene.ShowText("余额不足");
                return;
            }
            if (have < 10)
            {
                parentScene.ShowText("余额满10元可提现");
                return;
            }
            if (MyGameInfo.instance.Alllevel < overLevelList[overLevelList.Count - 1].unlock)
            {
                parentScene.ShowText("解锁所有红包后可提现");
                return;
            }
            if (MyGameInfo.instance.IsCGGet(overLevelList[overLevelList.Count - 1].value))
            {
                parentScene.ShowText("今日提现名额已满，请明日再来");
                return;
            }
            parentScene.ShowText("需先领取所有红包奖励");
        }

        public void OnClose()
        {
            Close();
        }
    }
}
