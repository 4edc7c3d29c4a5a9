using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The "+score" of a whole cleared group, shown on the canvas at the tapped tile. GameScene
    /// takes it from its pool, sets the text and the anchored position, then calls StartAnimation.
    /// </summary>
    public class ShowText : MonoBehaviour
    {
        private const float riseDistance = 150f;  // 上升距离（画布单位）
        private const float duration = 1.0f;      // 动画时长

        private int tweenId = -1;

        /// <summary>
        /// Floats the text up while it fades out over its second half, then returns it to its pool.
        /// </summary>
        public void StartAnimation()
        {
            var rect = GetComponent<RectTransform>();
            var text = GetComponent<Text>();
            var start = rect.anchoredPosition;
            var color = text.color;

            if (tweenId >= 0)
            {
                LeanTween.cancel(tweenId);
            }
            var tween = LeanTween.value(gameObject, 0f, 1f, duration).setOnUpdate((float t) =>
            {
                rect.anchoredPosition = start + new Vector2(0, riseDistance * t);
                text.color = new Color(color.r, color.g, color.b, t < 0.5f ? 1f : 2f - 2f * t);
            });
            tween.setOnComplete(() =>
            {
                tweenId = -1;
                text.color = new Color(color.r, color.g, color.b, 1f);
                GetComponent<PooledObject>().pool.ReturnObject(gameObject);
            });
            tweenId = tween.id;
        }
    }
}
