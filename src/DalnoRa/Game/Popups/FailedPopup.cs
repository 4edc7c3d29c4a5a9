/*
 * Level-failure popup that shows the message ad on start. It offers a replay, a revive behind a
 * rewarded ad, or a return to the home scene, and each path hides the message ad. Replay and
 * revive act only when the parent scene is a GameScene.
 */
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    public class FailedPopup : Popup
    {
        [SerializeField]
        private Text txtMax;
        [SerializeField]
        private Text txtCurr;

        private GameScene gameScene;

        protected override void Start()
        {
            base.Start();
            // Null when opened from a scene other than GameScene; replay and revive then do
            // nothing beyond the revive click event.
            gameScene = parentScene as GameScene;
            if (gameScene != null)
            {
                UmengDisMgr.Instance.CountOnNumber("fail_show", MyGameInfo.instance.levelAndTurn.ToString());
            }

            ShowAD();
        }


        public void OnReplayButtonPressed()
        {
            if (gameScene != null)
            {
                // The interstitial is requested only after the restart and Close, and only when
                // HaveIntAd allows it for the total level count.
                gameScene.ReStartGame();

                HintAD();
                Close();

                if (PuzzleMatchManager.instance.HaveIntAd("restart_game_int", MyGameInfo.instance.Alllevel))
                {
                    Util.Singleton<AdControl>.Instance.ShowIntAd("restart_game_int");
                }
                UmengDisMgr.Instance.CountOnPeoples("restartp", MyGameInfo.instance.levelAndTurn.ToString());
                UmengDisMgr.Instance.CountOnNumber("restartu", MyGameInfo.instance.levelAndTurn.ToString());
            }

        }

        public void OnResurgenceButtonPressed()
        {
            UmengDisMgr.Instance.CountOnNumber("revive_click", MyGameInfo.instance.levelAndTurn.ToString());
            if (gameScene != null)
            {
                
                // Revival and closing happen only inside the rewarded-ad callback, so the popup
                // stays open until then.
                Util.Singleton<AdControl>.Instance.ShowRwAd("level_fail_video", () =>
                {
                    gameScene.ResurgenceGame();

                    HintAD();
                    Close();
                    UmengDisMgr.Instance.CountOnPeoples("revive_videop", MyGameInfo.instance.levelAndTurn.ToString());
                    UmengDisMgr.Instance.CountOnNumber("revive_videou", MyGameInfo.instance.levelAndTurn.ToString());
                }, null);
            }
        }

        public void OnHome()
        {
            // Unlike replay, this path does not call Close.
            Transition.LoadLevel("HomeScene", 1, Color.black);

            HintAD();

            if (PuzzleMatchManager.instance.HaveIntAd("home_int", MyGameInfo.instance.Alllevel))
            {
                Util.Singleton<AdControl>.Instance.ShowIntAd("home_int");
            }
        }

        public void SetScore(int curr)
        {
            // GameMaxScore is read at call time; curr is shown as given.
            txtMax.text = $"最高分数：{MyGameInfo.instance.GameMaxScore}";
            txtCurr.text = $"当前分数：{curr}";
        }

        private void ShowAD()
        {
            Util.Singleton<AdControl>.Instance.ShowMessageAd("msg",0);
            Util.Singleton<AdControl>.Instance.HideBanner();
        }

        private void HintAD()
        {
            Util.Singleton<AdControl>.Instance.HideMessageAd();
        }
    }
}
