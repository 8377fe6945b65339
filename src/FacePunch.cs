/*
 * Drives camera post effects: a cone-tap blur, a full-screen overlay used to fade out and back in,
 * and bloom tweened around the values it had at start. Start finds or adds Blur and ScreenOverlay
 * on this object, reads the existing Bloom's intensity and threshold as resting values, and
 * registers OnSwitchToBlackBox with the level controller. Each bloom or fade tween carries a
 * string id, so a later call kills the earlier tween before starting its own. A black-box switch
 * fades out over 0.5 s, sets bloom by rig state, then fades back in after 1.5 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class FacePunch : MonoBehaviour {
    private Blur blur;
    private Bloom bloom;
    /// <summary>
    /// Resting bloom values captured in Start; ResetBloom tweens back to them and world state keeps
    /// the threshold.
    /// </summary>
    float _bloomIntensity;
    float _bloomThreshold;
    private ScreenOverlay overlay;

    // Use this for initialization
    void Start() {
        blur = GetComponent<Blur>();
        if (blur == null) {
            blur = this.gameObject.AddComponent<Blur>();
        }

        overlay = GetComponent<ScreenOverlay>();
        if (overlay == null) {
            overlay = this.gameObject.AddComponent<ScreenOverlay>();
        }

        bloom = GetComponent<Bloom>();
        // Bloom is only looked up, not added like Blur and the overlay, and its current values
        // become the resting ones.
        _bloomIntensity = bloom.bloomIntensity;
        _bloomThreshold = bloom.bloomThreshold;

        overlay.overlayShader = Shader.Find("Hidden/BlendModesOverlay");
        // The overlay stays enabled but has no effect at intensity 0 until FadeToBlack tweens it
        // toward 1.
        overlay.intensity = 0;
        overlay.blendMode = ScreenOverlay.OverlayBlendMode.AlphaBlend;
        overlay.enabled = true;

        blur.blurShader = UnityEngine.Shader.Find("Hidden/BlurEffectConeTap");
        // Blur starts off; HitEffect enables it, and Reset disables it and restores spread 1.
        blur.enabled = false;
        blur.iterations = 7;
        blur.blurSpread = 1.0f;
    
         // Plain assignment replaces any callback already set on the controller instead of adding
         // to it.
         LevelController.instance.OnSwitchBlackBoxState = OnSwitchToBlackBox;
    }

    /// <summary>
    /// With the default duration of 0 the resting bloom is restored at once.
    /// </summary>
    public void ResetBloom(float duration = 0) {
        // Tweens are killed by id first so a new target never races an older bloom tween on the
        // same property; they are completed, so a glow set in the same frame (SceneStartController's
        // Init before Play) is where the reset starts from.
        DOTween.Kill("bloomIntensity", true);
        DOTween.Kill("bloomThreshold", true);
        DOTween.To(() => bloom.bloomIntensity, x => bloom.bloomIntensity = x, _bloomIntensity, duration).SetEase(Ease.Linear).SetId("bloomIntensity");
        DOTween.To(() => bloom.bloomThreshold, x => bloom.bloomThreshold = x, _bloomThreshold, duration).SetEase(Ease.Linear).SetId("bloomThreshold");
    }

    public void TweenBloom(float intensity, float threshold, float duration) {
        // Unlike ResetBloom these are killed without completing, so the new tweens start from
        // wherever the old ones had reached.
        DOTween.Kill("bloomIntensity");
        DOTween.Kill("bloomThreshold");
        DOTween.To(() => bloom.bloomIntensity, x => bloom.bloomIntensity = x, intensity, duration).SetEase(Ease.Linear).SetId("bloomIntensity");
        DOTween.To(() => bloom.bloomThreshold, x => bloom.bloomThreshold = x, threshold, duration).SetEase(Ease.Linear).SetId("bloomThreshold");
    }


    void OnSwitchToBlackBox() {
        FadeToBlack(0.5f);

        if (LevelController.instance.GetRigState() == LevelController.RigState.WORLD) {
            // In world rig state intensity drops to 0 at once while the threshold returns to its
            // resting value.
            TweenBloom(0.0f, _bloomThreshold, 0.0f);
        }
        else {
            ResetBloom();
        }

        // The 0.5 s fade finishes, black holds about 1 s, then FadeToScreen clears the overlay
        // over 1 s.
        DOVirtual.DelayedCall(1.5f, FadeToScreen);
    }

    public void HitEffect(float power = 1) {
        blur.enabled = true;

        // Spread tweens from its current value to 0 over 2 s; blur stays enabled afterwards until
        // Reset.
        DOTween.To(() => blur.blurSpread, x => blur.blurSpread = x, 0.0f, 2f);
       
    }

    public void Reset() {
        blur.enabled = false;
        blur.blurSpread = 1.0f;
    }

    public void FadeToBlack(float duration = 0.5f) {
        DOTween.Kill("fade");
        // Shares the "fade" id with FadeToScreen, so either call cancels the other's tween where
        // it stands.
        DOTween.To(()=> overlay.intensity, x => overlay.intensity = x, 1.0f, duration).SetId("fade");
    }

    void FadeToScreen() {
        DOTween.Kill("fade");
        DOTween.To(() => overlay.intensity, x => overlay.intensity = x, 0.0f, 1.0f).SetId("fade");
    }
	// Update is called once per frame
	void Update () {
	    
	}
}
