using UnityEngine;
using DG.Tweening; //The DOTween namespace


public class SceneEndController : MonoBehaviour, ISceneController
{

	public DoritoSpawner dorito;
	private Transform rig;
	private Transform rigParent;
	public ElevatorScript endPlatform;
	// Use this for initialization
	void Start()
	{
		rig = MainController.instance.GetActiveCameraRig ().transform;
		// Cached before any scene reparents the rig.
		rigParent = rig.parent;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void Init()
	{
		dorito.Reset ();
		rig.parent = rigParent;
		this.DOKill ();
		endPlatform.Reset ();
	}

	public void Play ()
	{
		// The rig rides the platform as a child while it moves; Init and Stop restore the parent
		// cached in Start.
		rig.parent = endPlatform.transform;
		endPlatform.Move ();
		// The bloom starts five seconds after the platform begins moving, not at once, unless the
		// level stops or restarts first.
		DOVirtual.DelayedCall (5f, DoBloom).SetTarget (this);
	}

	void DoBloom() {
		MainController.instance.GetActiveCameraTransform ().gameObject.GetComponentInChildren<FacePunch> ().TweenBloom (20f, -.05f, 5f);
	}

	public void Stop ()
	{
		rig.parent = rigParent;
		this.DOKill ();
		MainController.instance.GetActiveCameraTransform ().gameObject.GetComponentInChildren<FacePunch> ().ResetBloom (0f);
	}
}
