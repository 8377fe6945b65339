/*
 * Pressing G reparents both hands under this object at offset and rot, mirroring the left hand's
 * x, then each frame follows the head position and eases toward its rotation.
 */
using UnityEngine;

public class HandDebug : MonoBehaviour {

    public Transform handLeft;
    public Transform handRight;

    public Vector3 offset;
    public Vector3 rot;

    public Transform head;

    bool _isDebug = false;

    public float smoothing = 0.8f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.G)) {
            _isDebug = true;
            handLeft.parent = this.transform;
            handRight.parent = this.transform;
            handLeft.localPosition = offset;
            handRight.localPosition = offset;
            handLeft.localRotation = Quaternion.Euler(rot);
            handRight.localRotation = Quaternion.Euler(rot);

            Vector3 pos = handLeft.localPosition;
            pos.x *= -1;
            handLeft.localPosition = pos;
        }

        if (_isDebug) {
            transform.position = head.position;
            // smoothing is a per-frame fraction: 0.8 closes 80% of the remaining angle each frame,
            // so the result depends on frame rate.
            transform.rotation = Quaternion.Lerp(transform.rotation, head.rotation, smoothing);
        }
	}
}
