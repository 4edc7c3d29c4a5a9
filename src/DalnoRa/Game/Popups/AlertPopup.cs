using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// A simple alert popup.
    /// </summary>
    public class AlertPopup : Popup
    {
        [SerializeField] private Text titleText;

        [SerializeField] private Text bodyText;

        /// <summary>
        /// Only calls the base; kept as an override so it can be extended.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Called when the button is pressed.
        /// </summary>
        public void OnButtonPressed()
        {
            Close();
        }

        /// <summary>
        /// Called when the close button is pressed.
        /// </summary>
        public void OnCloseButtonPressed()
        {
            Close();
        }

        /// <summary>
        /// Sets the title text for the pop-up. Useful for when you want to define different titles for different alert pop-ups.
        /// </summary>
        public void SetTitle(string text)
        {
            titleText.text = text;
        }

        /// <summary>
        /// Sets the body text for the pop-up. Useful for when you want to define different bodies for different alert pop-ups.
        /// </summary>
        public void SetText(string text)
        {
            bodyText.text = text;
        }
    }
}
