// Small replacement for DOTween (DG.Tweening), written from the game's calls: shortcut extensions on Transform and Material.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Func<Vector3, Vector3, float, Vector3> V3 = Vector3.LerpUnclamped;
        static readonly System.Func<Quaternion, Quaternion, float, Quaternion> Slerp = Quaternion.SlerpUnclamped;

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        /// <summary>
        /// DOTween's DOMove also takes a snapping flag, which this one lacks.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(() => t.position, v => t.position = v, endValue, duration, V3, t);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(() => t.localPosition,
                v => t.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v,
                endValue, duration, V3, t);

        /// <summary>
        /// There is no snapping argument here, unlike DOTween's DOLocalMoveY.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Make(() => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; },
                endValue, duration, DOTween.Lerp, t);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(() => t.localScale, v => t.localScale = v, endValue, duration, V3, t);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(Vector3.one * endValue, duration);

        // Fast: shortest way; FastBeyond360: euler angles as given; LocalAxisAdd: adds the angles about the local axes.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast)
                return DOTween.Make(() => t.localRotation, q => t.localRotation = q, Quaternion.Euler(endValue), duration, Slerp, t);
            if (mode == RotateMode.FastBeyond360)
                return DOTween.Make(() => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, V3, t);
            Quaternion from = Quaternion.identity;
            return DOTween.Make(() => { from = t.localRotation; return Vector3.zero; },
                v => t.localRotation = from * Quaternion.Euler(v), endValue, duration, V3, t);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) =>
            DOTween.Make(() => t.localRotation, q => t.localRotation = q, endValue, duration, Slerp, t);

        // Turns to look at towards; the constrained axes keep their current euler angles.
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration,
            AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            return DOTween.Make(() => t.rotation, q => t.rotation = q, () =>
            {
                Vector3 dir = towards - t.position;
                if (dir == Vector3.zero) return t.rotation;
                Vector3 e = Quaternion.LookRotation(dir, up ?? Vector3.up).eulerAngles, cur = t.eulerAngles;
                if ((axisConstraint & AxisConstraint.X) != 0) e.x = cur.x;
                if ((axisConstraint & AxisConstraint.Z) != 0) e.z = cur.z;
                return Quaternion.Euler(e);
            }, duration, Slerp, t);
        }

        public static Tweener DOFade(this Material m, float endValue, float duration) =>
            DOTween.Make(() => m.color.a, a => { var c = m.color; c.a = a; m.color = c; }, endValue, duration, DOTween.Lerp, m);

        public static Tweener DOFade(this Material m, float endValue, string property, float duration) =>
            DOTween.Make(() => m.GetColor(property).a, a => { var c = m.GetColor(property); c.a = a; m.SetColor(property, c); },
                endValue, duration, DOTween.Lerp, m);

        public static Tweener DOColor(this Material m, Color endValue, float duration) =>
            DOTween.Make(() => m.color, c => m.color = c, endValue, duration, Color.LerpUnclamped, m);

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration) =>
            DOTween.Make(() => m.GetColor(property), c => m.SetColor(property, c), endValue, duration, Color.LerpUnclamped, m);

        public static Tweener DOOffset(this Material m, Vector2 endValue, float duration) =>
            DOTween.Make(() => m.mainTextureOffset, v => m.mainTextureOffset = v, endValue, duration, Vector2.LerpUnclamped, m);

        public static Tweener DOFloat(this Material m, float endValue, string property, float duration) =>
            DOTween.Make(() => m.GetFloat(property), v => m.SetFloat(property, v), endValue, duration, DOTween.Lerp, m);
    }
}
