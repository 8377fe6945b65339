/*
 * Plays a short hit flash: the energy field grows to 1.2 scale while fading from 0.25 alpha to 0
 * in 0.4 s, the core scales to 1 and fades from 0.75 to 0 in 0.3 s, and the object destroys itself
 * after 1 s.
 */
using UnityEngine;
using DG.Tweening;

public class GunHitSparks : MonoBehaviour {

    public Transform energyField;
    public Transform core;
	// Use this for initialization
	void Start () {
        energyField.DOScale(Vector3.one * 1.2f, 0.4f);
        // A zero-duration fade sets the starting alpha before the 0.4 s fade.
        energyField.GetComponent<Renderer>().material.DOFade(0.25f,"_TintColor", 0.0f);
        energyField.GetComponent<Renderer>().material.DOFade(0.0f, "_TintColor", 0.4f);
        
        core.DOScale(Vector3.one * 1.0f, 1.0f);
        core.GetComponent<Renderer>().material.DOFade(0.75f, "_Color", 0.0f);
        core.GetComponent<Renderer>().material.DOFade(0.0f, "_Color", 0.3f);

        DOVirtual.DelayedCall(1.0f, () => Destroy(this.gameObject));
    }

    void Cleanup() {
        DOTween.Kill(energyField);
        DOTween.Kill(core);
        Destroy(this.gameObject);
    }


    // Update is called once per frame
    void Update () {
	
	}
}
