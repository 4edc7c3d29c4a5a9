using System.Collections;
using DalnoRa.Core;
using UnityEngine;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// Tells the player that no match is left on the board. It closes itself after a moment.
    /// </summary>
    public class RegenLevelPopup : Popup
    {
        private const float closeDelay = 1.0f;

        protected override void Start()
        {
            base.Start();
            StartCoroutine(AutoClose());
        }

        private IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(closeDelay);
            Close();
        }
    }
}
