/*
 * Shows an obtained booster: SetBooster writes the count and picks one of four serialized sprites
 * by BoosterType, and Start, once the popup starts, spins the effect image and plays the "GetProp"
 * sound. OnClose is the close handler.
 */
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// The popup that shows an obtained booster.
    /// </summary>
    public class AcquirePopup : Popup
    {
        [SerializeField] private Text txtNum;

        [SerializeField] private Image imgEffet;

        [SerializeField] private Image boosterImage;

        [SerializeField] private Sprite horizontalBombSprite;

        [SerializeField] private Sprite verticalBombSprite;

        [SerializeField] private Sprite dynamiteSprite;

        [SerializeField] private Sprite colorBombSprite;

        protected override void Start()
        {
            base.Start();
            // Rotates the effect image from 0 to 180° around Z over one second at constant speed;
            // setLoopClamp restarts each loop from the start value rather than reversing.
            LeanTween.rotateLocal(imgEffet.gameObject, new Vector3(0, 0, 180), 1f).setLoopClamp().setEase(LeanTweenType.linear);
            SoundManager.instance.PlaySound("GetProp", false);
        }

        public void OnClose()
        {
            Close();
        }

        public void SetBooster(BoosterType type, int num)
        {
            // Example: num 3 shows "X3".
            txtNum.text = string.Format("X{0}", num);
            // A type other than these four cases leaves the image's current sprite unchanged.
            switch (type)
            {
                case BoosterType.HorizontalBomb:
                    boosterImage.sprite = horizontalBombSprite;
                    break;

                case BoosterType.VerticalBomb:
                    boosterImage.sprite = verticalBombSprite;
                    break;

                case BoosterType.Dynamite:
                    boosterImage.sprite = dynamiteSprite;
                    break;
                case BoosterType.ColorBomb:
                    boosterImage.sprite = colorBombSprite;
                    break;
            }
        }
    }
}
