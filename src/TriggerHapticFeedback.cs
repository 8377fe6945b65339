/*
 * DoVibrate resets a timer so Update pulses the parent's tracked controller at strength 1000 every
 * frame for 0.15 s.
 */
using UnityEngine;

public class TriggerHapticFeedback : MonoBehaviour {


    SteamVR_TrackedObject trackedObj;
    float vibrateDuration = 0.15f;
    /// <summary>
    /// Starts above the duration, so nothing pulses until DoVibrate.
    /// </summary>
    float vibrateTime = 10.0f;
    ulong vibrationStrength = 1000;

    // Use this for initialization
    void Start () {
        trackedObj = transform.parent.GetComponent<SteamVR_TrackedObject>();
	}
	
	// Update is called once per frame
	void Update () {
	    if (vibrateTime < vibrateDuration) {
            vibrateTime += Time.deltaTime;
            SteamVR_Controller.Input((int)trackedObj.index).TriggerHapticPulse((ushort)vibrationStrength);
        }
	}

    public void DoVibrate() {
        Debug.Log("Vibration triggered");
        vibrateTime = 0;
    }
}
