/*
 * Drives a VR hand model's animator from controller input and head distance. Each frame it sets
 * Extended when the hand is more than extendDist from headPos. A new trigger touch fires
 * PullTrigger while holding a gun, Fisted when extended, or otherwise a pointing pose that release
 * clears. Setting holdingGun also moves the model to the grip offsets, or back to its origin.
 */
using UnityEngine;

public class handScript : MonoBehaviour
{
	private Animator animator;
	public Transform headPos;
	public float extendDist = 0.8f;
	private bool extended = false;
	private bool _holdingGun;
	public bool holdingGun {
		get { return _holdingGun; }
		set {
			_holdingGun = value;
			if( _holdingGun )
			{
				GetComponentInChildren<Animator>().SetBool( "HoldingGun", true );
				// gripRotOffset holds Euler angles in degrees.
				model.localPosition = gripOffset;
				model.localRotation = Quaternion.Euler( gripRotOffset );
			}
			else
			{
				GetComponentInChildren<Animator>().SetBool( "HoldingGun", false );
				model.localPosition = Vector3.zero;
				model.localRotation = Quaternion.identity;
			}
		}
	}
	public Transform model;
	public Transform gunPos;
	public Vector3 gripOffset = Vector3.zero;
	public Vector3 gripRotOffset = Vector3.zero;
	public SteamVR_TrackedObject trackedObj;

	public void SetTyping( bool typing )
	{
		animator.SetBool( "Typing", typing );
	}

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
	}

	void Update()
	{
		bool pressed = false;
		bool released = false;
		bool held = false;

		// Input is read only for the VR playback type and an active tracked object.
		if( trackedObj != null && trackedObj.gameObject.active && MainController.instance.playbackType == MainController.PlayBackType.VR )
		{
			var device = SteamVR_Controller.Input( ( int )trackedObj.index );
			if( device.GetTouchDown( SteamVR_Controller.ButtonMask.Trigger ) )
			{
				pressed = true;
			}
			if( device.GetTouchUp( SteamVR_Controller.ButtonMask.Trigger ) )
			{
				released = true;
			}
			if( device.GetTouch( SteamVR_Controller.ButtonMask.Trigger ) )
			{
				held = true;
			}
		}

		extended = Vector3.Distance( transform.position, headPos.position ) > extendDist;
		animator.SetBool( "Extended", extended );

		// If a touch starts and ends in the same frame, the pointing pose set here is cleared
		// again below.
		if( pressed )
		{
			if( holdingGun )
			{
				animator.SetTrigger( "PullTrigger" );
			}
			else if( extended )
			{
				animator.SetTrigger( "Fisted" );
			}
			else
			{
				animator.SetBool( "PointOutBool", true );
			}
		}

		if( released )
		{
			animator.SetBool( "PointOutBool", false );
		}
	}
}
