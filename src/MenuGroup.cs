/*
 * Shows and hides a menu panel. Show moves it to its local origin, plays the logo tweens, starts
 * every child TextFieldTyper, schedules the logo sound and the highscore tween, and hands itself
 * to the MenuItemClick. Hide moves it 5 units down and rewinds all of that, and ShowFast finishes
 * the typing and highscore at once. Typers are gathered in Start, so Start must run before Show,
 * ShowFast or Hide.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MenuGroup : MonoBehaviour
{

	public DOTweenAnimation logo;
	public DOTweenAnimation logoText;
	public DOTweenAnimation keyboard;
	TextFieldTyper[] typers;

	public DOTweenAnimation highscoreDisplay;

	public float highscoreDisplayDelay;

	public MenuItemClick menuClick;
	public float clickDelay;

	public bool reloadScene;

    public bool hasKeyboard;
	Vector3 menuPos = Vector3.zero;
	Vector3 hidePos = new Vector3(0,-5,0);
	
	void Start ()
	{
		typers = GetComponentsInChildren<TextFieldTyper>();

		Hide();
	}

	public void Show()
	{
		transform.localPosition = menuPos;
		logo.DOPlay();
		logoText.DOPlay();

		Invoke("PlayLogoAudio", logoText.delay);

		foreach (var t in typers)
		{
			t.InitType();
		}

		Invoke("ShowHighscore", highscoreDisplayDelay);

        if (hasKeyboard)
        {
            ShowKeyboard();
        }

        menuClick.InitGroup (this, reloadScene, clickDelay);
	}

	public void ShowFast()
	{
		// Drops the PlayLogoAudio and ShowHighscore calls Show scheduled, so they do not fire
		// again after the fast path.
		CancelInvoke();

		foreach (var t in typers)
		{
			t.InitTypeNow();
		}

		ShowHighscore();

        if (hasKeyboard)
        {
            ShowKeyboard();
        }
	}
	
	void PlayLogoAudio()
	{
		logoText.gameObject.GetComponent<AudioSource>().Play();
	}

	public void Hide()
	{
		transform.localPosition = hidePos;
		logo.DORewind();
		logoText.DORewind();

		foreach (var t in typers)
		{
			t.HideText();
		}

		HideHighscore();
	}

	//show the highscore display
	void ShowHighscore()
	{
		highscoreDisplay.DOPlayById("Show");
	}

	void ShowKeyboard()
	{
		keyboard.DOPlayById("keyboard");
	}

	void HideHighscore()
	{
		highscoreDisplay.DORewind();
	}

	public void ScoreToDisplay(int s)
	{
	}
}
