/*
 * While the trigger on the tracked controller in the parent is touched, sends that controller a
 * haptic pulse of 1000 every frame.
 */
using UnityEngine;

public class VibrationTest : MonoBehaviour
{
	private SteamVR_TrackedObject trackedObj;

	void Start()
	{
		trackedObj = transform.parent.GetComponent<SteamVR_TrackedObject>();
	}

	void Update()
	{
		var device = SteamVR_Controller.Input( ( int )trackedObj.index );
		if( device.GetTouch( SteamVR_Controller.ButtonMask.Trigger ) )
		{
			SteamVR_Controller.Input( ( int )trackedObj.index ).TriggerHapticPulse( 1000, Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad );
		}
	}
}
