/*
 * Waits for a trigger press on either tracked controller while the level rig is in the black-box
 * state, then acts once: it pulses that controller, hides the sibling MenuGroup, and either
 * reloads the active scene or starts the black box countdown, as onTap chooses. Each enable rearms
 * it. Presses are ignored for delayAllowTap seconds, and after the first accepted press _tapped
 * blocks all others until the next enable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlackBoxScreen : MonoBehaviour
{
	bool _tapped;
	bool _allowTap;

	public enum TapType
	{
		SWITCHBLACKBOX,
		RELOADGAME
	}

	public TapType onTap;

	public SteamVR_TrackedObject controller1;
	public SteamVR_TrackedObject controller2;

	public BlackBox blackbox;

	public float delayAllowTap = 1;

	void OnEnable()
	{
		_allowTap = false;
		_tapped = false;
		Invoke("AllowTap", delayAllowTap);
	}

	void AllowTap()
	{
		_allowTap = true;
	}

	void Update()
	{
		if (LevelController.instance.GetRigState() == LevelController.RigState.BLACKBOX)
		{
			if (_allowTap)
			{
				if (controller1 != null && controller1.gameObject.activeSelf)
				{
					SteamVR_Controller.Device device = SteamVR_Controller.Input((int) controller1.index);
					// GetTouchDown is true only on the frame the trigger is first touched, so
					// holding it does not act again; testing _tapped first also stops controller2
					// acting in the same frame as controller1.
					if (!_tapped && device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger))
					{
						_tapped = true;
						PlayerPulledTrigger(controller1);
					}
				}

				if (controller2 != null && controller2.gameObject.activeSelf)
				{
					SteamVR_Controller.Device device = SteamVR_Controller.Input((int) controller2.index);
					if (!_tapped && device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger))
					{
						_tapped = true;
						PlayerPulledTrigger(controller2);
					}
				}
			}
		}
	}

	void PlayerPulledTrigger(SteamVR_TrackedObject obj)
	{

		var device = SteamVR_Controller.Input((int)obj.index);
		device.TriggerHapticPulse();

		GetComponent<MenuGroup>().Hide();

		switch (onTap)
		{
			case TapType.RELOADGAME:
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				break;
			case TapType.SWITCHBLACKBOX:
				blackbox.StartCountdown();
				break;
		}

	}
}
