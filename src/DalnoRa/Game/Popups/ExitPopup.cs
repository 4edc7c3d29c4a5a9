/*
 * Asks whether to quit. The sure button quits the application, and the no button hides the message
 * ad and closes. On start the popup shows the message ad and hides the banner.
 */
using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace DalnoRa.Game.Popups
{
    public class ExitPopup : Popup
    {
        [SerializeField] private Button sure;
        [SerializeField] private Button no;

        protected override void Start()
        {
            base.Start();
            sure.onClick.AddListener(OnSure);
            no.onClick.AddListener(OnNo);
            ShowAD();
        }

        private void OnNo()
        {
            HintAD();
            Close();
        }

        private void OnSure()
        {
            // Application.Quit is ignored in the Unity editor, so Close still dismisses the popup
            // there.
            Application.Quit();
            Close();
        }

        private void ShowAD()
        {
            Util.Singleton<AdControl>.Instance.ShowMessageAd("msg", 0);
            Util.Singleton<AdControl>.Instance.HideBanner();
        }

        private void HintAD()
        {
            Util.Singleton<AdControl>.Instance.HideMessageAd();
        }
    }
}
