/*
 * Swings the child named body back and forth about its local x axis between -amplitude and
 * +amplitude degrees, and plays the left and right clips in turn once per swing.
 */
using UnityEngine;
using DG.Tweening;

public class Pendulum : MonoBehaviour {
	
	public float amplitude;
	public float duration;
	public float delay;
	public Vector3 axis = Vector3.left;
	
	public AudioSource audio;
	public AudioClip leftClip;
	public AudioClip rightClip;
	
	Transform body;
	
	int swingCounter;
	
	public void SetCollidable(bool collidable){
		GetComponent<BoxCollider>().enabled = collidable;
	}
	
	void Start () {
		body = transform.FindChild("body");
		body.localRotation = Quaternion.AngleAxis(-amplitude, Vector3.right);
		// With infinite yoyo loops each leg takes duration, so the sound, first played after the
		// same delay and then rescheduled every duration, lands at each end of the swing.
		body.DOLocalRotateQuaternion(Quaternion.AngleAxis(amplitude, Vector3.right), duration).
					SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(delay);
		DOVirtual.DelayedCall(delay, PlaySound).SetTarget(this);
	}
	
	public void Bliep(){
		swingCounter++;
		Debug.Log("SWING: "+swingCounter);
	}
	
	void PlaySound(){
		if(audio.clip == null || audio.clip == rightClip)
		{
			audio.clip = leftClip;
		} else {
			audio.clip = rightClip;
		}
		audio.Play();
		
		DOVirtual.DelayedCall(duration, PlaySound).SetTarget(this);
	}
	
	// Ends the self-rescheduling sound call with the pendulum.
	void OnDestroy(){
		DOTween.Kill(this);
	}
}
