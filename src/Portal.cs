/*
 * Renders the exit portal's side through a camera into a square render texture and projects it
 * from the player's eye onto this portal's screen. Each frame the camera is placed at the exit
 * portal minus the eye-to-screen offset, and camera and projector take the same heading toward the
 * screen, with pitch taken from the head.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
	
	public enum Eye
	{
		LEFT,
		RIGHT
	}
	
	public Portal.Eye eye;
	
	public Portal exitPortal;
	
	public Transform camerarig;
	public Transform projector;
	
	public Transform screen;
	
	Camera _camera;
	Projector _projector;
	
	RenderTexture texture;
	
	Vector3 eyePos;
	
	Vector3 playerOffset;
	Quaternion playerAngle;
	
	void Start () {
		_camera = camerarig.gameObject.GetComponent<Camera>();
		_projector = projector.gameObject.GetComponent<Projector>();
		// The square side is the smaller screen dimension, e.g. 1920x1080 gives 1080x1080, with a
		// 24-bit depth buffer.
		var minDim = Mathf.Min(Screen.width, Screen.height);
		texture = new RenderTexture((int)minDim, (int)minDim, 24);
		_camera.targetTexture = texture;
		
		_projector.material.SetTexture("_ShadowTex", texture);
		
		// Eye 0 of the SteamVR rig gives the eye's offset from the head; Update turns it into the
		// eye's world position every frame, so it follows the head.
		eyePos = SteamVR.instance.eyes[0].pos;
	}
	
	void OnDestroy () {
		Destroy(texture);
	}
	
	void Update () {
		_camera.targetTexture = texture;
		_camera.fieldOfView = Camera.main.fieldOfView;
		eyePos = Camera.main.transform.TransformPoint(SteamVR.instance.eyes[0].pos);
		
		playerOffset = screen.position-eyePos;
		
		Debug.Log("eye pos: "+eyePos);
		
		playerAngle = Quaternion.LookRotation( playerOffset );
		playerAngle = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, playerAngle.eulerAngles.y, playerAngle.eulerAngles.z);
		
		camerarig.position = exitPortal.transform.position-playerOffset;
		camerarig.rotation = playerAngle;
		
		projector.position = eyePos;
		projector.rotation = playerAngle;
	}
}
