using UnityEngine;
using DG.Tweening;

public class GiantMonster : MonoBehaviour {

    public Transform target;
    float monsterScale = 12.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
	}

    public void ScaleUp() {
        // Moves localPosition toward a world position; only matches while the parent has no
        // offset.
        transform.DOScale(monsterScale, 2.0f);
        transform.DOLocalMove(target.position, 2.0f);
    }

    public void ScaleBack() {
        // Scale snaps back to 1 but the position is left as it is.
        transform.localScale = Vector3.one;
    }
}
