/*
 * Moves two guns between their holster mounts and the hands, and swaps the music and the plasma
 * ball scale to match. A collider tagged "Hand" entering the holster trigger calls GunsOut.
 * GunsOut reparents each gun to its hand's gunPos and tweens it into place. GunsIn snaps the guns
 * back under the holster transforms with no tween. The gunsOut flag and the holster's
 * SphereCollider are set together: the collider is off while the guns are drawn, so the trigger
 * cannot fire again until GunsIn turns it back on.
 */
using DG.Tweening;
using UnityEngine;

public class Holster : MonoBehaviour {
    public GameObject gunLeft;
    public GameObject gunRight;
    public handScript handLeft;
    public handScript handRight;
    public Transform holsterLeft;
    public Transform holsterRight;
    public Transform plasmaBallOne;
    public Transform plasmaBallTwo;
    public AudioSource music;

    /// <summary>
    /// Read from the left gun in Start and given to both guns on each draw, so the right gun ends
    /// up at the same scale.
    /// </summary>
    Vector3 gunScale;
    /// <summary>
    /// Blocks a second draw while the guns are already out; GunsIn clears it.
    /// </summary>
    bool gunsOut = false;
    
    // parking gun events
    public delegate void OnGunsOutDelegate();
    // define a variable of this event delegate type
    public OnGunsOutDelegate OnGunsOut;

    private void Start() {
	    this.gunScale = gunLeft.transform.localScale;
	}

	void Update () {
	}
		
	/// <summary>
	/// The holster's own AudioSource plays on every hand entry, but GunsOut itself does nothing
	/// while gunsOut is set.
	/// </summary>
	void OnTriggerEnter(Collider other) {
	    Debug.Log("Holster Trigger enter: " + other.name);
		if(other.tag == "Hand") {
			GetComponent<AudioSource>().Play();
			GunsOut();
		}
	}

	public AudioClip music_gunsIn;
	public AudioClip music_gunsOut;

	/// <summary>
	/// Turns the trigger back on so the hand can draw again, then zeroes each gun's local pose at
	/// once under its holster mount.
	/// </summary>
	public void GunsIn()
	{	
	    this.gunsOut = false;
	    GetComponent<SphereCollider>().enabled = true;
        gunLeft.SetActive(true);
        gunLeft.transform.parent = this.holsterLeft;
        gunLeft.transform.localPosition = Vector3.zero;
        gunLeft.transform.localRotation = Quaternion.identity;
        handLeft.holdingGun = false;


        this.gunRight.SetActive(true);
        gunRight.transform.parent = this.holsterRight;
        gunRight.transform.localPosition = Vector3.zero;
        gunRight.transform.localRotation = Quaternion.identity;
        handRight.holdingGun = false;
	
	    // Stopping before swapping the clip makes Play start the new clip from its beginning.
	    music.Stop();
        music.clip = music_gunsIn;
        music.Play();
	    // plasma balls scale up
        plasmaBallOne.DOScale(Vector3.one, 1.0f);
        plasmaBallTwo.DOScale(Vector3.one, 1.0f);
	}

    public void GunsOut()
    {
        if(!this.gunsOut) {
            var time = 0.3f;
            var ease = Ease.Linear;
            // Turned off first so a hand still inside the trigger cannot call GunsOut again.
            GetComponent<SphereCollider>().enabled = false;
            gunLeft.SetActive(true);

            // Setting parent keeps the gun's world pose, and the 0.3 s linear tweens then carry it
            // from there to the hand's gunPos.
            gunLeft.transform.parent = this.handLeft.gunPos;
            gunLeft.transform.DOLocalMove(Vector3.zero, time).SetEase(ease);
            gunLeft.transform.DOLocalRotateQuaternion(Quaternion.identity, time).SetEase(ease);
            // Local scale is relative to the new hand parent, so it is reset to the value captured
            // in Start.
            gunLeft.transform.localScale = this.gunScale;
            music.Stop();
            music.clip = music_gunsOut;
            music.Play();
            handLeft.holdingGun = true;
  

            gunRight.SetActive(true);

            gunRight.transform.parent = this.handRight.gunPos;
            gunRight.transform.DOLocalMove(Vector3.zero, time).SetEase(ease);
            gunRight.transform.DOLocalRotateQuaternion(Quaternion.identity, time).SetEase(ease);

            gunRight.transform.localScale = this.gunScale;
            handRight.holdingGun = true;

            // plasma balls scale down
            plasmaBallOne.DOScale(Vector3.zero, 1.0f);
            plasmaBallTwo.DOScale(Vector3.zero, 1.0f);

            // Only at level index 3 do listeners get told about the draw.
            if (LevelController.instance.GetCurrentLevelIndex() == 3 && OnGunsOut != null){
                OnGunsOut();
            }

            // Set only after the whole draw has run, so a call made while this one is still
            // running is not blocked by the flag.
            this.gunsOut = true;
        }
    }
}
