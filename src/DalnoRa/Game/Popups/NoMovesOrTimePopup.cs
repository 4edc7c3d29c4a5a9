using System.Collections;
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using UnityEngine;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// Tells the player that the level is over for want of moves or time. It closes itself after a
    /// moment and the game scene then shows the lose popup.
    /// </summary>
    public class NoMovesOrTimePopup : Popup
    {
        private const float closeDelay = 1.5f;

        private GameScene gameScene;

        protected override void Start()
        {
            base.Start();
            StartCoroutine(AutoClose());
        }

        /// <summary>
        /// Sets the scene that opened this popup.
        /// </summary>
        public void SetGameScene(GameScene scene)
        {
            gameScene = scene;
        }

        private IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(closeDelay);
            Close();
            if (gameScene != null)
            {
                gameScene.OpenLosePopup();
            }
        }
    }
}
