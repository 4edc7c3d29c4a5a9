/*
 * Builds the new-player task list. UpdateUI reads the player's totals from MyGameInfo, then
 * renders four items for each unlocked day through ItemRenderer, which reuses an item found by
 * name under Content or instantiates Prefab there. A claim goes through OnGet, which records it in
 * MyGameInfo and renders everything again, so the buttons follow the saved claims.
 */
using DalnoRa.Core;
using EasyExcelGenerated;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// 新人任务弹窗: the four tasks of each unlocked NewMenConfig day, one item each, named
    /// "day-task" (e.g. "1-videoTask"), claimable once the total reaches the day's target.
    /// </summary>
    public class NewManPopup : Popup
    {
        public Transform Content;
        public Transform Prefab;

        /// <summary>
        /// types and describes are parallel: index t picks a task key and its text, in the same
        /// order as have and need in UpdateUI.
        /// </summary>
        private static readonly string[] types = { "levelTask", "videoTask", "propTask", "cashTask" };
        private static readonly string[] describes = { "通关{0}关", "观看视频{0}次", "领取{0}次任务奖励", "累计提现{0}次" };

        protected override void Start()
        {
            base.Start();
            UpdateUI();
        }

        void UpdateUI()
        {
            MyGameInfo info = MyGameInfo.instance;
            // Also unlocks the next day once every task of a day is claimed.
            info.UpdateNewWD();
            int[] have = { info.Alllevel, info.AllVideo, info.TodayHaveGetTasks, info.AllWithDraw };
            for (int day = 0; day < info.currPropDay && day < info.newMenConfigs.Count; day++)
            {
                NewMenConfig config = info.newMenConfigs[day];
                // Only the first entry of each task array is used as the target.
                int[] need = { config.levelTask[0], config.videoTask[0], config.propTask[0], config.cashTask[0] };
                for (int t = 0; t < types.Length; t++)
                {
                    ItemRenderer(day, t, have[t], need[t]);
                }
            }
        }

        void ItemRenderer(int day, int t, int have, int need)
        {
            // The name is also the lookup key, so a later UpdateUI refreshes the same item instead
            // of adding another; day 0, t 1 gives "1-videoTask".
            string key = string.Format("{0}-{1}", day + 1, types[t]);
            Transform item = Content.Find(key);
            if (item == null)
            {
                item = Instantiate(Prefab, Content, false);
                item.name = key;
            }
            item.Find("txtTask").GetComponent<Text>().text =
                string.Format("第{0}天 ", day + 1) + string.Format(describes[t], need);
            // Capped at the target: 5 videos against a target of 3 shows 3/3.
            item.Find("txtPro").GetComponent<Text>().text = string.Format("{0}/{1}", Mathf.Min(have, need), need);

            Button btn = item.Find("btn").GetComponent<Button>();
            Text txtBtn = item.Find("btn/Text").GetComponent<Text>();
            // Items are rendered again on every UpdateUI, so without this each refresh would stack
            // another OnGet listener.
            btn.onClick.RemoveAllListeners();
            // A claimed task stays disabled even though have still reaches need.
            if (MyGameInfo.instance.IsNewWDGet(day, types[t]))
            {
                txtBtn.text = "已领取";
                btn.interactable = false;
            }
            else if (have >= need)
            {
                txtBtn.text = "领取";
                btn.interactable = true;
                btn.onClick.AddListener(() => OnGet(day, types[t]));
            }
            else
            {
                txtBtn.text = "未完成";
                btn.interactable = false;
            }
        }

        void OnGet(int day, string type)
        {
            MyGameInfo.instance.GetNewTask(day, type);
            UpdateUI();
        }

        public void OnClose()
        {
            Close();
        }
    }
}
