// Stand-in for the DOTween tween library (own code, not DOTween's): the DO... shortcuts on engine objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // endValue outside 0..1 is tweened as given in this stub, unlike DOTween, which clamps
            // it to 0..1 first.
            float from = 0f;
            return Make(target, duration, () => from = target.fillAmount,
                e => target.fillAmount = from + (endValue - from) * e);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return Make(target, duration, () => from = target.color,
                e => target.color = new Color(
                    from.r + (endValue.r - from.r) * e,
                    from.g + (endValue.g - from.g) * e,
                    from.b + (endValue.b - from.b) * e,
                    from.a + (endValue.a - from.a) * e));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.position,
                e => target.position = Snap(from + (endValue - from) * e, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.position.x, e =>
            {
                Vector3 p = target.position;
                p.x = from + (endValue - from) * e;
                target.position = p;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.position.y, e =>
            {
                Vector3 p = target.position;
                p.y = from + (endValue - from) * e;
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition,
                e => target.localPosition = Snap(from + (endValue - from) * e, snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * e;
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.one;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return Make(target, duration, () => from = target.localScale,
                e => target.localScale = from + (to - from) * e);
        }

        /// <summary>
        /// FastBeyond360: local euler angles go straight to endValue, turning past 360 if needed.
        /// LocalAxisAdd: endValue is added as a rotation about the local axes.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 fromEuler = Vector3.zero;
            Quaternion fromRotation = Quaternion.identity;
            return Make(target, duration, () =>
            {
                fromEuler = target.localEulerAngles;
                fromRotation = target.localRotation;
            }, e =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                    target.localRotation = fromRotation * Quaternion.Euler(endValue * e);
                else
                    target.localEulerAngles = fromEuler + (endValue - fromEuler) * e;
            });
        }

        public static Tweener DOVector(this Material target, Vector4 endValue, string property, float duration)
        {
            Vector4 from = Vector4.zero;
            return Make(target, duration, () => from = target.GetVector(property),
                e => target.SetVector(property, from + (endValue - from) * e));
        }

        private static Tweener Make(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener(duration, begin, apply, target));
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
