/*
 * Scene controller that turns gravity on for the player's Rigidbody in Play and off in Stop; Init
 * does nothing, and a player without a Rigidbody is left unchanged.
 */
using UnityEngine;

public class SceneJumpController : MonoBehaviour, ISceneController
{
    public GameObject player;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void Init() {
		
	}

	public void Play() {
		if (player.GetComponent<Rigidbody>() != null) {
            player.GetComponent<Rigidbody>().useGravity = true;
		}
	}

	public void Stop() {
        if (player.GetComponent<Rigidbody>() != null) {
            player.GetComponent<Rigidbody>().useGravity = false;
		}
	}
}
