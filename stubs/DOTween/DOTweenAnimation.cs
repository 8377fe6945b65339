// Small replacement for DOTween (DG.Tweening), written from the game's calls: the DOTweenAnimation component.
using UnityEngine;

namespace DG.Tweening
{
    // Moves its transform's localPosition from where it was when first played or rewound to endValueV3.
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1;
        public float delay;
        public Vector3 endValueV3;

        Vector3 startValue;
        bool hasStart, done;
        Tween tween;

        void CaptureStart()
        {
            if (hasStart) return;
            startValue = transform.localPosition;
            hasStart = true;
        }

        // A copy made by Instantiate starts fresh.
        internal override void AfterClone()
        {
            tween = null;
            hasStart = done = false;
        }

        // Starts the animation, or resumes it; a finished animation stays finished until rewound.
        public void DOPlay()
        {
            CaptureStart();
            if (tween != null && !tween.killed) { tween.paused = false; return; }
            if (done) return;
            tween = transform.DOLocalMove(endValueV3, duration).SetDelay(delay).OnComplete(() => done = true);
        }

        // Back to the start value, not playing.
        public void DORewind()
        {
            CaptureStart();
            if (tween != null) tween.killed = true;
            tween = null;
            done = false;
            transform.localPosition = startValue;
        }

        // Plays the animations with this id on this GameObject.
        public void DOPlayById(string id)
        {
            foreach (var a in GetComponents<DOTweenAnimation>())
                if (a.id == id) a.DOPlay();
        }

        // Restarts every animation in the scene with this id.
        public void DORestartAllById(string id)
        {
            foreach (var a in FindObjectsOfType<DOTweenAnimation>())
                if (a.id == id) { a.DORewind(); a.DOPlay(); }
        }
    }
}
