/*
 * Fires a bullet prefab from the tip on a trigger or Space press, with firing audio, animation and
 * a fading haptic pulse. Update collects press, release and hold flags from the controller and
 * keyboard, and fires on a press only when charged is exactly 1, canShoot is true and the
 * grandparent transform is not tagged Holster. ShootBullet drops charged to 0 and tweens it back
 * to 1 over rechargeTime, which sets the fire rate. OnGunFired listeners receive the new bullet's
 * Bullet component.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class Gun : MonoBehaviour {

    AudioSource audioSource;

    public GameObject tip;
    public GameObject bullet;
    public int handID;

    private GunAnimation gunAnimation;
    public SteamVR_TrackedObject trackedObj;
    public AudioClip[] fireClips;

    public delegate void GunFiredDelegate(Bullet bullet);
    public GunFiredDelegate OnGunFired;

    bool canShoot = true;

    /// <summary>
    /// Charge runs from 0 to 1; a shot needs exactly 1.0, which the recharge tween reaches only at
    /// its end.
    /// </summary>
    float charged = 1.0f;
    public float rechargeTime = 1.0f;

    /// <summary>
    /// vibrateTime starts above vibrateDuration, so no pulse plays until ShootBullet resets it to
    /// 0.
    /// </summary>
    float vibrateTime = 10.0f;
    float vibrateDuration = 1.0f;
    float hapticPulseStr = 5000;

	// Use this for initialization
	void Start () {
        gunAnimation = GetComponent<GunAnimation>();
        audioSource = GetComponent<AudioSource>();
	}


    void Awake() {
        
    }
    
    // Update is called once per frame
    void Update() {
        bool fired = false;
        bool releasedFire = false;
        bool isFiring = false;
        // Controller input is read only in VR playback with an active tracked object; Space
        // works in all modes.
        if (trackedObj != null && trackedObj.gameObject.activeSelf && MainController.instance.playbackType == MainController.PlayBackType.VR) {
            var device = SteamVR_Controller.Input((int)trackedObj.index);

            if (device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger)) {
                fired = true;
            }

            if (device.GetTouchUp(SteamVR_Controller.ButtonMask.Trigger)) {
                releasedFire = true;
            }

            if (device.GetTouch(SteamVR_Controller.ButtonMask.Trigger)) {
                isFiring = true;
            }
        }

        // test
        if (Input.GetKeyDown(KeyCode.Space)) {
            fired = true;
        }

        if (Input.GetKeyUp(KeyCode.Space)) {
            releasedFire = true;
        }

        if (Input.GetKey(KeyCode.Space)) {
            isFiring = true;
        }

        // The Holster check reads transform.parent.parent, so the gun needs a grandparent
        // transform.
        if (fired && charged == 1.0 && canShoot && transform.parent.parent.tag != "Holster") {
            charged = 0.0f;
            ShootBullet();


        }

        if (vibrateTime < vibrateDuration) {
            vibrateTime += Time.deltaTime;
            // Pulses every frame for 1 s after a shot, at the strength ShootBullet is tweening.
            SteamVR_Controller.Input((int)trackedObj.index).TriggerHapticPulse((ushort)hapticPulseStr);
        }
    }


    void ShootBullet() {
        // The integer Range gives an index from 0 to Length-1.
        audioSource.clip = fireClips[Random.Range(0, fireClips.Length)];
        audioSource.Play();

        GameObject _bullet = Instantiate(bullet, tip.transform.position, tip.transform.rotation) as GameObject;
        if (OnGunFired != null) {
            OnGunFired(_bullet.GetComponent<Bullet>());
        }

        gunAnimation.Fire();
        DOTween.To(() => charged, x => charged = x, 1.0f, rechargeTime);

        if (trackedObj != null && MainController.instance.playbackType == MainController.PlayBackType.VR) {
            vibrateTime = 0.0f;
            hapticPulseStr = 800;
            // Strength falls from 800 to 10 over rechargeTime; with rechargeTime 1 it fades across
            // the same 1 s that Update keeps pulsing.
            DOTween.To(() => hapticPulseStr, x => hapticPulseStr = x, 10, rechargeTime);
        }
    }

}
