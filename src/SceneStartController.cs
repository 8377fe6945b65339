/*
 * Controls only the bloom of the FacePunch under the active camera: Init applies TweenBloom, Play
 * eases it back with ResetBloom(10f), and Stop resets it with ResetBloom(0f).
 */
using UnityEngine;

public class SceneStartController : MonoBehaviour, ISceneController
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void Init() {
		MainController.instance.GetActiveCameraTransform ().gameObject.GetComponentInChildren<FacePunch> ().TweenBloom (20f, -.05f, 0);
	}

	public void Play() {
		MainController.instance.GetActiveCameraTransform ().gameObject.GetComponentInChildren<FacePunch> ().ResetBloom (10f);
	}

	public void Stop() {
		MainController.instance.GetActiveCameraTransform ().gameObject.GetComponentInChildren<FacePunch> ().ResetBloom (0f);
	}
}
