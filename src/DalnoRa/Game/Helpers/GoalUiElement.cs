using DalnoRa.Game.Common;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Helpers
{
    /// <summary>
    /// One goal in the goal bar of the game scene: the score reached so far.
    /// </summary>
    public class GoalUiElement : MonoBehaviour
    {
        public Text amountText;

        /// <summary>
        /// Shows the score of the state.
        /// </summary>
        public void UpdateGoal(GameState state)
        {
            amountText.text = state.score.ToString();
        }
    }
}
