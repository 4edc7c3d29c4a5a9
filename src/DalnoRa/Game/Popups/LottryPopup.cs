using System.Collections.Generic;
using DalnoRa.Core;
using EasyExcelGenerated;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// 转盘抽奖弹窗: each spin draws one LotteryConfig row by its prob weight while today's spins
    /// last. A row's type: 1 red-envelope progress of reward percent, 2 one booster of index
    /// reward, 3 nothing.
    /// </summary>
    public class LottryPopup : Popup
    {
        public Button btnStart;
        public Text txtTimes;
        /// <summary>
        /// One label per LotteryConfig row, in table order.
        /// </summary>
        public List<Text> listItems;

        private List<LotteryConfig> listConfigs;

        private static readonly string[] boosterNames = { "横排炸弹", "竖排炸弹", "炸药", "彩虹炸弹" };

        protected override void Start()
        {
            base.Start();
            listConfigs = ConfigMgr.Instance.GetCongigLsit<LotteryConfig>();
            for (int i = 0; i < listItems.Count && i < listConfigs.Count; i++)
            {
                listItems[i].text = PrizeName(listConfigs[i]);
            }
            btnStart.onClick.AddListener(OnStart);
            UpdateUI();
        }

        void OnStart()
        {
            if (MyGameInfo.instance.DayLotteryTime >= MyGameInfo.instance.maxLottery)
            {
                parentScene.ShowText("今日抽奖次数已用完，请明日再来。");
                return;
            }
            Dictionary<int, int> weights = new Dictionary<int, int>();
            foreach (LotteryConfig config in listConfigs)
            {
                weights[config.ID] = config.prob;
            }
            int id = Lottery.GetRewardID_Int(weights);
            LotteryConfig prize = listConfigs.Find(x => x.ID == id);

            MyGameInfo.instance.DayLotteryTime += 1;
            MyGameInfo.instance.TodayLottery += 1;
            UpdateUI();

            if (prize.type == 1)
            {
                float reward = prize.reward;
                parentScene.OpenPopup<SchduleWD_2>("Popups/SchduleWD_2", twoPopup =>
                {
                    // The start value is read before AddSchdule changes it, as the sign-in does.
                    float now = RedSchduleInfoMgr.RedSchdule.NowSchdule.Value / 100f;
                    twoPopup.SetPanelInfo(now, now + reward / 100f, type => { });
                    RedSchduleInfoMgr.RedSchdule.AddSchdule(reward);
                });
            }
            else if (prize.type == 2)
            {
                // The stock is kept as GameScene's booster buttons keep it, 3 when never set.
                string key = string.Format("num_boosters_{0}", prize.reward);
                PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 3) + 1);
                parentScene.ShowText("获得" + PrizeName(prize));
            }
            else
            {
                parentScene.ShowText(PrizeName(prize));
            }
        }

        static string PrizeName(LotteryConfig config)
        {
            if (config.type == 1)
            {
                return string.Format("红包进度+{0}%", config.reward);
            }
            if (config.type == 2)
            {
                return boosterNames[config.reward] + "x1";
            }
            return "谢谢参与";
        }

        void UpdateUI()
        {
            txtTimes.text = string.Format("今日剩余({0}/{1})",
                MyGameInfo.instance.maxLottery - MyGameInfo.instance.DayLotteryTime, MyGameInfo.instance.maxLottery);
        }

        public void OnClose()
        {
            Close();
        }
    }
}
