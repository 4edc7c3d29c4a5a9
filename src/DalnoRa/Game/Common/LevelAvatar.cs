using DG.Tweening;
using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The player's avatar above the current level on the level map.
    /// </summary>
    public class LevelAvatar : MonoBehaviour
    {
        private const float floatHeight = 0.15f;   // 上下浮动的高度（世界单位）
        private const float floatTime = 0.8f;      // 单程时间

        private Tween floatTween;

        /// <summary>
        /// Bobs the avatar up and down from where it is now, for as long as it lives. A second
        /// call while it floats changes nothing.
        /// </summary>
        public void StartFloatingAnimation()
        {
            if (floatTween != null && floatTween.IsPlaying())
                return;
            floatTween = transform.DOMoveY(transform.position.y + floatHeight, floatTime)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
        }
    }
}
