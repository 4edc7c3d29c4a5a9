using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// An in-game button that uses a booster from the player's stock.
    /// </summary>
    public class BuyBoosterButton : MonoBehaviour
    {
        public BoosterType boosterType;
        public Text amountText;

        /// <summary>
        /// Shows how many of the booster the player has.
        /// </summary>
        public void UpdateAmount(int amount)
        {
            amountText.text = amount.ToString();
        }
    }
}
