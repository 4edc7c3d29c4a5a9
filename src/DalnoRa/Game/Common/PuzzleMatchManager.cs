using DalnoRa.Core;
using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// Lazy singleton shared by the scenes and popups: the scene now running, the level picked on
    /// the home screen, the interstitial rule and the piggy bank's share of each watched video.
    /// </summary>
    public class PuzzleMatchManager
    {
        private static PuzzleMatchManager _instance;

        public static PuzzleMatchManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PuzzleMatchManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Interstitials show only once the player has passed this many levels.
        /// </summary>
        private const int intAdStartLevel = 3;

        /// <summary>
        /// The scene now running; each scene sets itself here in its Start.
        /// </summary>
        public BaseScene scene;

        /// <summary>
        /// The level that was last started from the home screen.
        /// </summary>
        public int lastSelectedLevel;

        /// <summary>
        /// True once the levels passed reach lastSelectedLevel, so the level after it is open.
        /// </summary>
        public bool unlockedNextLevel;

        /// <summary>
        /// Whether the interstitial id may show, given the number of levels passed: none for new
        /// players, every time from intAdStartLevel on.
        /// </summary>
        public bool HaveIntAd(string id, int level)
        {
            return level >= intAdStartLevel;
        }

        /// <summary>
        /// Each watched video adds the piggy bank's configured amount to today's savings.
        /// </summary>
        public void AddPigMoney()
        {
            PigMoneyData.instance.TodayDayPigMoney += ConfigMgr.Instance.GetPigIcon();
        }

        /// <summary>
        /// Called with the new count of levels passed: the level after the last selected one is
        /// unlocked once the selected level itself is passed.
        /// </summary>
        public void CheckLock(int level)
        {
            unlockedNextLevel = level >= lastSelectedLevel;
        }

        /// <summary>
        /// The anchored position on the scene's canvas of a world point, worked out from the main
        /// camera's viewport as GameScene.ShowScoreText does (the canvas centre is 0, 0).
        /// </summary>
        public Vector2 WorldToUGUI(Vector3 world)
        {
            RectTransform canvasRec = scene.canvas.GetComponent<RectTransform>();
            Vector3 viewport = Camera.main.WorldToViewportPoint(world);
            return new Vector2(viewport.x * canvasRec.sizeDelta.x - canvasRec.sizeDelta.x * 0.5f,
                viewport.y * canvasRec.sizeDelta.y - canvasRec.sizeDelta.y * 0.5f);
        }
    }
}
