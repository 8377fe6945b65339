using UnityEngine;
using DG.Tweening;

/// <summary>
/// Reads the trigger on either tracked controller while the rig is started. A full tap answers the
/// current menu group, and an earlier "speed tap" only fast-forwards the group's show animation.
/// </summary>
public class MenuItemClick : MonoBehaviour
{
	private bool _tapped;
	private bool _allowTap;
	private bool _allowSpeedTap;
	
	private float delayAllowTap;
	private bool reloadScene;
	
	public SteamVR_TrackedObject controller1;
	public SteamVR_TrackedObject controller2;
	
	private float delayAllowTapSpeedUp = 1f;
	
	public BlackBox blackbox;
	
	private MenuGroup currentGroup;
	
	/// <summary>
	/// Both controllers are polled each frame. If both are pulled in the same frame, only the first
	/// pull is taken.
	/// </summary>
	void Update()
	{
		if (LevelController.instance.GetRigState() != LevelController.RigState.BLACKBOX){return;}
        if (_allowTap)
        {
             if(controller1 != null && controller1.gameObject.activeSelf){
                var device = SteamVR_Controller.Input((int) controller1.index);
                if (device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger))
                {
                   _tapped = true;
                    PlayerPulledTrigger(controller1);
                }
            }
            if (controller2 != null && controller2.gameObject.activeSelf)
            {
                var device = SteamVR_Controller.Input((int)controller2.index);
                if (!_tapped && device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger))
                {
                    _tapped = true;
                    PlayerPulledTrigger(controller2);
                }
            }
        }
        else if(_allowSpeedTap)
		{
			if(controller1 != null && controller1.gameObject.activeSelf){
                var device = SteamVR_Controller.Input((int) controller1.index);
                // A speed tap leaves _allowSpeedTap set, so every pull in the next second shows
                // the group fast again and queues another AllowTap.
                if (device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger)){
                   Invoke("AllowTap", 1f);
						currentGroup.ShowFast();
                }
            }
            if (controller2 != null && controller2.gameObject.activeSelf)
            {
                var device = SteamVR_Controller.Input((int)controller2.index);
                if (device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger)){
                   Invoke("AllowTap", 1f);
						currentGroup.ShowFast();
              }
            }
		}
	}
	
	/// <summary>
	/// delay is the time before a full tap is accepted. With a delay of zero or less, nothing
	/// schedules AllowTap or AllowSpeedTap, so taps stay off.
	/// </summary>
	public void InitGroup(MenuGroup newGroup, bool reload, float delay)
	{
		delayAllowTap = delay;
		reloadScene = reload;
		currentGroup = newGroup;
		_tapped = false;
		// A new group drops what the previous one still had pending or allowed.
		CancelInvoke();
		_allowTap = false;
		_allowSpeedTap = false;
		if(delay > 0)
		{
			Invoke("AllowTap", delayAllowTap);
			// The speed tap opens 3.5 seconds after init. If delay is under 3.5, the full tap is
			// already allowed and takes priority in Update.
			Invoke("AllowSpeedTap", 3.5f);
		}
	}
	
	void AllowTap()
	{
		_allowTap = true;
	}
	
	void AllowSpeedTap()
	{
		_allowSpeedTap = true;
	}
	
	void PlayerPulledTrigger(SteamVR_TrackedObject obj)
	{
		bool hideMenu = true;
		// Both flags are cleared first, and their pending calls dropped, so the same pull cannot be
		// taken twice before InitGroup runs again.
		CancelInvoke();
		_allowTap = false;
		_allowSpeedTap = false;
		
		var device = SteamVR_Controller.Input((int)obj.index);
        // Haptic feedback
        device.TriggerHapticPulse(500, Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad);

        currentGroup.Hide();

		// reloadScene picks between starting the countdown (0) and reloading the scene (1).
		var i = reloadScene ? 1 : 0;
		switch (i)
		{
			case 0:
			{
				blackbox.StartCountdown();
			}
			break;
			
			case 1:
			{
				SteamVR_LoadLevel.Begin("TestScene3", false, 0.2f, 0, 0, 0, 1); // this is nice because it keeps the headset transform
			break;
			}
		}
	}
}
