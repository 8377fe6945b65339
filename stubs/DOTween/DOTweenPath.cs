// Small replacement for DOTween (DG.Tweening), written from the game's calls: the DOTweenPath component.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // Moves its transform at constant speed from its start position through the world waypoints wps.
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;

        Vector3 startValue;
        bool hasStart;
        float progress;
        Tween tween;

        void CaptureStart()
        {
            if (hasStart) return;
            startValue = transform.position;
            hasStart = true;
        }

        // A copy made by Instantiate starts fresh.
        internal override void AfterClone()
        {
            tween = null;
            hasStart = false;
            progress = 0;
        }

        // Moves on from where it is on the path.
        public void DOPlay()
        {
            CaptureStart();
            if (tween != null && !tween.killed) { tween.paused = false; return; }
            if (progress >= 1) return;
            tween = DOTween.To(() => progress, p => { progress = p; transform.position = PointAt(p); }, 1f, duration * (1 - progress))
                .SetEase(Ease.Linear);
            tween.target = transform;
        }

        public void DOPause()
        {
            if (tween != null) tween.paused = true;
        }

        // Back to the start, not playing.
        public void DORewind()
        {
            CaptureStart();
            if (tween != null) tween.killed = true;
            tween = null;
            progress = 0;
            transform.position = startValue;
        }

        Vector3 PointAt(float p)
        {
            float length = 0;
            Vector3 a = startValue;
            foreach (var b in wps) { length += Vector3.Distance(a, b); a = b; }
            float d = p * length;
            a = startValue;
            foreach (var b in wps)
            {
                float seg = Vector3.Distance(a, b);
                if (d <= seg && seg > 0) return Vector3.Lerp(a, b, d / seg);
                d -= seg;
                a = b;
            }
            return a;
        }
    }
}
