/*
 * Sends OnHitPendulum to any Player-tagged collider that enters, with this box's world-space
 * center.
 */
using UnityEngine;

public class PendulumTrigger : MonoBehaviour {

	void Start () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			other.gameObject.SendMessage("OnHitPendulum",
				transform.TransformPoint(GetComponent<BoxCollider>().center));
		}
	}
}
