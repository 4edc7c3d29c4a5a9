using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The score of a cleared tile, shown on the canvas where the tile was. GameScene takes it from
    /// its pool, sets the text and the anchored position, then calls StartAnimation.
    /// </summary>
    public class ScoreText : MonoBehaviour
    {
        private int tweenId = -1;

        /// <summary>
        /// Floats the text up 80 canvas units in 0.6 s while it fades out, then returns it to its
        /// pool. big shows it at 1.5 times its size.
        /// </summary>
        public void StartAnimation(bool big)
        {
            Animate(80f, 0.6f, big ? 1.5f : 1f);
        }

        /// <summary>
        /// Rises riseDistance over duration, fading out over the second half, then goes back to its pool.
        /// </summary>
        protected void Animate(float riseDistance, float duration, float scale)
        {
            var rect = GetComponent<RectTransform>();
            var text = GetComponent<Text>();
            var start = rect.anchoredPosition;
            var color = text.color;
            transform.localScale = Vector3.one * scale;

            if (tweenId >= 0)
            {
                LeanTween.cancel(tweenId);
            }
            var tween = LeanTween.value(gameObject, 0f, 1f, duration).setOnUpdate((float t) =>
            {
                rect.anchoredPosition = start + new Vector2(0, riseDistance * t);
                // 后半程淡出
                text.color = new Color(color.r, color.g, color.b, t < 0.5f ? 1f : 2f - 2f * t);
            });
            tween.setOnComplete(() =>
            {
                tweenId = -1;
                transform.localScale = Vector3.one;
                text.color = new Color(color.r, color.g, color.b, 1f);
                GetComponent<PooledObject>().pool.ReturnObject(gameObject);
            });
            tweenId = tween.id;
        }
    }
}
