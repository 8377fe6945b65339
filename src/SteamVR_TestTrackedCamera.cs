using UnityEngine;

/// <summary>
/// This is an example of how to access the pixels of the tracked camera as a Texture2D.
/// You probably wouldn't do this for a normal app, but if you wanted to perform some
/// CV operations (like facial tracking) using OpenCV, you'll need access to the pixels.
/// </summary>
public class SteamVR_TestTrackedCamera : MonoBehaviour
{
	public Material material;
	public Transform target;

	public bool undistorted = true;
	public bool cropped = true;

	void OnEnable()
	{
		// OnDisable releases the source for the same flag, so undistorted should not change while
		// enabled.
		var source = SteamVR_TrackedCamera.Source(undistorted);
		source.Acquire();
		// Without a camera the component switches itself off.
		if (!source.hasCamera)
			enabled = false;
	}

	void OnDisable()
	{
		// Keeps the material from holding the texture of a released stream.
		material.mainTexture = null;

		var source = SteamVR_TrackedCamera.Source(undistorted);
		source.Release();
	}

	void Update()
	{
		var source = SteamVR_TrackedCamera.Source(undistorted);
		var texture = source.texture;
		// The texture is null until the stream delivers a frame.
		if (texture == null)
			return;

		// The video stream is just another texture as far as Unity is concerned.
		material.mainTexture = texture;
		// For example, a 640 by 480 frame gives 1.33.
		float aspect = (float)texture.width / (float)texture.height;

		// Crop out just the middle part of the left and right textures to get rid of the fisheyeness.
		// If you want to do CV or facial recognition on the pixel data, you'd probably want to do
		// something more sophisticated than just cropping since that'd distort images at the edges.
		if (cropped)
		{
			var bounds = source.frameBounds;
			// Frame bounds are UV coordinates; offset and scale show only that region.
			material.mainTextureOffset = new Vector2(bounds.uMin, bounds.vMin);
			float du = bounds.uMax - bounds.uMin;
			float dv = bounds.vMax - bounds.vMin;
			material.mainTextureScale = new Vector2(du, dv);
			// dv can be negative, so only its magnitude scales the aspect; with du 0.5 and dv 0.8,
			// 1.33 becomes 0.83.
			aspect *= Mathf.Abs(du / dv);
		}
		else
		{
			material.mainTextureOffset = Vector2.zero;
			// A negative V scale flips the image vertically.
			material.mainTextureScale = new Vector2(1, -1);
		}

		// Clamp size so we can see it.
		target.localScale = new Vector3(1f, 1f / aspect, 1f);

		// The pose is set as local, so the target sits relative to its parent.
		if (source.hasTracking)
		{
			var pose = source.transform;
			target.localPosition = pose.pos;
			target.localRotation = pose.rot;
		}
	}
}
