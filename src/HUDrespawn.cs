/*
 * Drives the respawn HUD's countdown and score display. DoCountDown cancels any running countdown
 * and ticks once per second with a tick sound, then plays the last sound and invokes
 * OnCountDownComplete one second after showing 0. The point methods pass through to scoreGraphic.
 */
using UnityEngine;
using DG.Tweening;

public class HUDrespawn : MonoBehaviour {

    public delegate void CountDownCompleteDelegate();
    public CountDownCompleteDelegate OnCountDownComplete;

    public TextMesh respawnTxt;
    public TextMesh countdownTxt;

    public ScoreCounterGraphic scoreGraphic;

    public AudioClip countSound;
    public AudioClip lastCountSound;

	// Use this for initialization
	void Start () {
	
	}

    public void HideCountDown() {
        countdownTxt.gameObject.SetActive(false);
    }

    int countdown = 5;
    public void DoCountDown(int count) {
        countdown = count;
        DOTween.Kill("countdown");
        DoCount();
    }

    public void DoPointCount(int fromPoints, int toPoints, float duration) {
        scoreGraphic.SetPoints(fromPoints);
        scoreGraphic.DOScoreCount(toPoints, duration);
    }

    public void SetPoints(int points) {
        scoreGraphic.SetPoints(points);
    }

    void DoCount() {
        if (countdown < 0) {
            GetComponent<AudioSource>().PlayOneShot(lastCountSound, 0.8f);
            OnCountDownComplete();
            return;
        }

        GetComponent<AudioSource>().PlayOneShot(countSound, 0.8f);

        countdownTxt.text = countdown.ToString();
        countdown--;
    
        // The "countdown" id lets DoCountDown cancel a pending tick. For count 3 it shows 3, 2, 1,
        // 0 and completes 4 s after starting.
        DOVirtual.DelayedCall(1.0f, DoCount).SetId("countdown");
    }
}
