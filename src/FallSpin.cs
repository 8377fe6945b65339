using UnityEngine;
using DG.Tweening;

public class FallSpin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Passes a player hit on to the player's VivePlayerCollision; that component must be on the
	/// collider's object.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			other.gameObject.GetComponent<VivePlayerCollision>().OnFallSpin();
		}
	}
}
