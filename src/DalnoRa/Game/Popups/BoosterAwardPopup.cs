/*
 * Shows the booster award with an endlessly spinning effect and pulsing text. OnClose tells the
 * parent GameScene, when the parent is one, that awarding has ended, and then closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using DalnoRa.Game.Scenes;
using DalnoRa.Core;
using UnityEngine;
using DG.Tweening;

namespace DalnoRa.Game.Popups
{
    public class BoosterAwardPopup : Popup
    {
        public GameObject effet;
        public GameObject showText;

        protected override void Start()
        {
            base.Start();
            effet.transform.DOLocalRotate(new Vector3(0, 0, 359), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                .SetLoops(-1);
            // Scales the text to 1.2 over 2 seconds and back again, endlessly (Yoyo).
            showText.transform.DOScale(1.2f, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        private IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(1.5f);
            Close();
        }

        public void OnClose()
        {
            var gameScene = parentScene as GameScene;
            if (gameScene != null)
            {
                gameScene.EndAwardBoosters();
            }

            Close();
        }
    }
}
