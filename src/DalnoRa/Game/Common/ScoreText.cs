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
        private const float riseDistance = 80f;   // 上升距离（画布单位）
        private const float duration = 0.6f;      // 动画时长
        private const float bigScale = 1.5f;      // 放大显示时的缩放

        private int tweenId = -1;

        /// <summary>
        /// Floats the text up while it fades out, then returns it to its pool. big shows it at
        /// 1.5 times its size.
        /// </summary>
        public void StartAnimation(bool big)
        {
            var rect = GetComponent<RectTransform>();
            var text = GetComponent<Text>();
            var start = rect.anchoredPosition;
            var color = text.color;
            transform.localScale = Vector3.one * (big ? bigScale : 1f);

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
