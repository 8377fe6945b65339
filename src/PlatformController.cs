/*
 * Carries the active camera rig along a DOTween path: Init parents the rig to the platform and the
 * platform to the rewound path at its origin, Play starts the path only when autoPlay is set, and
 * Stop pauses it.
 */
using UnityEngine;
using DG.Tweening;

public class PlatformController : MonoBehaviour, ISceneController {
	
	public ElevatorScript platform;
	public DOTweenPath path;
	public bool autoPlay = true;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Init()
	{
		MainController.instance.GetActiveCameraRig().transform.parent = platform.transform;
		path.DORewind();
		platform.transform.parent = path.transform;
		platform.transform.localPosition = Vector3.zero;
		platform.transform.localRotation = Quaternion.identity;
	}
	
	public void Play()
	{
		if(autoPlay)
		{
			path.DOPlay();
		}
	}
	
	public void Stop()
	{
		path.DOPause();
	}
}
