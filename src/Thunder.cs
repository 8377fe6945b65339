using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Light))]
public class Thunder : MonoBehaviour
{
    public float minIntensity = 0.1f;
    public float maxIntensity = 10.0f;

    public float thunderRollLength = 3.0f;
    public float minInterval = 5.0f;
    public float maxInterval = 10.0f;

    public float minFlickerInterval = 0.1f;
    public float maxFlickerInterval = 0.5f;
    public float maxFlickerIntensity = 0.3f;

    private Light _light;
    private float _thunderProgress;
    private float _nextFlicker;

    void Start () {
        _light = GetComponent<Light>();
        // Keeps the random interval from going negative.
        if(minInterval > maxInterval) minInterval = maxInterval; // Just to make sure we don't get strange intervals

        NextThunder();
    }

    void NextThunder() {
        float interval = minInterval + UnityEngine.Random.value * (maxInterval - minInterval);
        // Each strike schedules the next, so strikes keep coming every 5 to 10 s by default.
        DOVirtual.DelayedCall( interval, ThunderStrike, false ).SetTarget( this );
    }

    void ThunderStrike() {
        _light.intensity = maxIntensity;
        _thunderProgress = 1.0f;

        // Fades the strike strength from 1 to 0 over thunderRollLength seconds, which scales
        // flicker peaks in Update.
        DOTween.To( () => _thunderProgress, x => _thunderProgress = x, 0.0f, thunderRollLength ).SetId( "thunderStrike" );
        this.NextThunder();
    }

    // Returns a random intensity between min and max factored by the current progress of the thunder strike 
    float GetRandomIntensity(float min, float max, float factor) {
        // The factor scales only the spread above min: with min 0.1, max 10 and progress 0.5,
        // results lie between 0.1 and 5.05.
        float intensity = min + UnityEngine.Random.value * (max - min) * factor;
        return intensity;
    }

    void Update () {

        // We just do stuff randomly here to create the flickering effect of a thunder strike
        if(Time.time > _nextFlicker) {
            _nextFlicker = Time.time + ((UnityEngine.Random.value * (maxFlickerInterval - minFlickerInterval)) + minFlickerInterval);
            if(_thunderProgress > 0.0f) {
                _light.intensity = GetRandomIntensity(minIntensity, maxIntensity, _thunderProgress);
            } else {
                // Between strikes the light flickers only between minIntensity and
                // maxFlickerIntensity.
                _light.intensity = GetRandomIntensity(minIntensity, maxFlickerIntensity, 1.0f);
            }
        }

    }

    // Ends the self-rescheduling strikes with the light.
    void OnDestroy () {
        DOTween.Kill( this );
    }
}
