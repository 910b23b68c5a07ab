// Stand-in for the DOTween plug-in (DG.Tweening): DOMove and DOScale bring a Transform to the target over the duration,
// in even steps as frames pass.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform target, Vector3 endValue, float duration) => To(() => target.position, v => target.position = v, endValue, duration);

        public static void DOScale(this Transform target, Vector3 endValue, float duration) => To(() => target.localScale, v => target.localScale = v, endValue, duration);

        static void To(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            Vector3 start = getter();
            float elapsed = 0;
            Engine.Tweens.Add(deltaTime =>
            {
                float k = Math.Min(1, (elapsed += deltaTime) / duration);
                setter(new Vector3(start.x + (end.x - start.x) * k, start.y + (end.y - start.y) * k, start.z + (end.z - start.z) * k));
                return k >= 1;
            });
        }
    }
}
