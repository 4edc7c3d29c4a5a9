/*
 * Level intro popup. It shows the level number from the next_level preference, with 1 if unset,
 * and the goal text set through SetGoals. It slides both texts in, then starts the game and closes
 * itself.
 */
using System.Collections;
using DG.Tweening;
using EasyExcelGenerated;
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    public class LevelGoalsPopup : Popup
    {
        [SerializeField]
        private GameObject goalGroup;
        [SerializeField]
        private GameObject goalPrefab;

        [SerializeField]
        private Text txtLevel;

        [SerializeField]
        private Text scoreGoalAmountText;


        protected override void Awake()
        {
            base.Awake();
            
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(AutoKill());

            txtLevel.text = $"关卡 {PlayerPrefs.GetInt("next_level", 1)}";
        }

        /// <summary>
        /// The level text slides to world x 0 over 0.75 s. The goal text then slides for 0.75 s
        /// inside a 1.25 s wait, leaving 0.5 s still, so OnStart runs 2 s after Start.
        /// </summary>
        IEnumerator AutoKill()
        {
            txtLevel.transform.DOMoveX(0, 0.75f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.75f);

            scoreGoalAmountText.transform.DOMoveX(0, 0.75f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.25f);

            OnStart();
        }


        public void OnStart()
        {
            // Outside a GameScene nothing starts and the popup just closes.
            GameScene gameScene = parentScene as GameScene;
            if (gameScene != null)
            {
                gameScene.StartGame();
            }

            Close();
        }

        public void SetGoals(int goal)
        {
            scoreGoalAmountText.text = $"关卡目标{goal}";
        }
    }
}
