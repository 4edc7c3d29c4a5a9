/*
 * Pause menu shown over a level: on Start it shows the level number, logs open events, shows a
 * message ad and hides the banner. Each button logs its own event and hides the message ad before
 * leaving. Close and continue only close the popup, restart first asks the GameScene to restart,
 * and home loads HomeScene with a one-second black transition.
 */
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// A simple class that controls a pause popup.
    /// </summary>
    public class PausePopup : Popup
    {
        [SerializeField] Text txtLevel;
        private int level;

        protected override void Start()
        {
            base.Start();
            // Alllevel is one behind the shown level; for example Alllevel 4 displays level 5.
            level = MyGameInfo.instance.Alllevel + 1;
            txtLevel.text = string.Format("关卡{0}", level);
            UmengDisMgr.Instance.CountOnPeoples("stop_iconp", level.ToString());
            UmengDisMgr.Instance.CountOnNumber("stop_iconu", level.ToString());
            ShowAD();
        }

        public void OnClose()
        {
            UmengDisMgr.Instance.CountOnNumber("stop_to_close", level.ToString());
            HintAD();
            Close();
        }

        public void OnContinue()
        {
            UmengDisMgr.Instance.CountOnNumber("stop_to_continue", level.ToString());
            HintAD();
            Close();
        }

        public void OnRestart()
        {
            GameScene gameScene = parentScene as GameScene;
            if (gameScene != null)
            {
                gameScene.RestartGame();
            }
            UmengDisMgr.Instance.CountOnNumber("stop_to_again", level.ToString());
            HintAD();
            Close();
        }

        public void OnHome()
        {
            GameScene gameScene = parentScene as GameScene;
            // The game UI's tween is killed before the scene load; the check skips this when the
            // parent is not a GameScene or no tween exists.
            if (gameScene != null && gameScene.gameUi.twen != null)
            {
                gameScene.gameUi.twen.Kill();
            }
            UmengDisMgr.Instance.CountOnNumber("stop_to_main", level.ToString());
            HintAD();
            Transition.LoadLevel("HomeScene", 1.0f, Color.black);
        }

        private void ShowAD()
        {
            AdControl.Instance.ShowMessageAd("msg", 0, 0, null, null);
            AdControl.Instance.HideBanner();
        }
        private void HintAD()
        {
            AdControl.Instance.HideMessageAd();
        }
    }
}
