using DalnoRa.Core;
using DalnoRa.Extensions;
using UnityEngine;
using UnityEngine.UI;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;

/// <summary>
/// The popup that is shown after winning a level.
/// </summary>
namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// SetStars only ever disables stars, so any star shown as earned keeps the look it already has
    /// on the popup.
    /// </summary>
    public class WinPopup : EndGamePopup
    {
        [SerializeField] private Image star1;                // The first star to obtain after winning the level.
        [SerializeField] private Image star2;                // The second star to obtain after winning the level.
        [SerializeField] private Image star3;                // The third star to obtain after winning the level.
        [SerializeField] private ParticleSystem star1Particles;       // The color particles for the first star.
        [SerializeField] private ParticleSystem star1WhiteParticles;  // The white particles for first star.
        [SerializeField] private ParticleSystem star2Particles;       // The color particles for the second star.
        [SerializeField] private ParticleSystem star2WhiteParticles;  // The white particles for second star.
        [SerializeField] private ParticleSystem star3Particles;       // The color particles for the third star.
        [SerializeField] private ParticleSystem star3WhiteParticles;  // The white particles for third star.
        [SerializeField] private Sprite disabledStarSprite;  // The sprite for when a start has not been yet obtained.

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Sets the stars accordingly with the number of stars obtained in a level.
        /// </summary>
        /// <param name="stars">The number of stars obtained in a level.</param>
        public void SetStars(int stars)
        {
            // Only unearned stars change: each gets the disabled sprite and both particle systems
            // are hidden. A value of 3, or any value above 2 or below 0, changes nothing.
            if (stars == 0)
            {
                star1.sprite = disabledStarSprite;
                star2.sprite = disabledStarSprite;
                star3.sprite = disabledStarSprite;
                star1Particles.gameObject.SetActive(false);
                star1WhiteParticles.gameObject.SetActive(false);
                star2Particles.gameObject.SetActive(false);
                star2WhiteParticles.gameObject.SetActive(false);
                star3Particles.gameObject.SetActive(false);
                star3WhiteParticles.gameObject.SetActive(false);
            }
            else if (stars == 1)
            {
                star2.sprite = disabledStarSprite;
                star3.sprite = disabledStarSprite;
                star2Particles.gameObject.SetActive(false);
                star2WhiteParticles.gameObject.SetActive(false);
                star3Particles.gameObject.SetActive(false);
                star3WhiteParticles.gameObject.SetActive(false);
            }
            else if (stars == 2)
            {
                star3.sprite = disabledStarSprite;
                star3Particles.gameObject.SetActive(false);
                star3WhiteParticles.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides this popup and tells the game scene to start the next level.
        /// </summary>
        public void OnNext()
        {
            // If the parent is not a GameScene, nothing happens and the popup stays open.
            var scene = parentScene as GameScene;
            if (scene != null)
            {
                // Close runs only after the next level has been requested.
                scene.NextLevel();
                Close();
            }
        }
    }

}
