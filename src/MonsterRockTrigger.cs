using UnityEngine;

public class MonsterRockTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Disables the rock when a punch reaches it; pos is unused.
    /// </summary>
    public void OnHitPunched(Vector3 pos)
    {
        gameObject.SetActive(false);
    }
}
