/*
 * Types out a TextMesh's text one character at a time at jittered intervals, optionally after
 * replacing it with the current date and time or a new string. InitType clears progress and starts
 * after delay, and each TypeNext appends a character and schedules the next through RequestType.
 * When a score field is done, MenuScoreText counts up from zero to the level's total score.
 */
using UnityEngine;
using System;

public class TextFieldTyper : MonoBehaviour
{
	public float delay;
	public float typeInterval = 0.05f;
	public float randomTypeInterval = 0.1f;
	char[] textToType;
	string currentlyTyped;
	TextMesh textField;
	
	public AudioSource typingAudioSource;
	AudioSource audioSource;
	
	public bool playSoundOnce = false;
	public bool isScore = false;
	public bool isDateTime;
	
	int day, month, year;
	string hour, minute;
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		textField = GetComponent<TextMesh>();
		if (isDateTime)
		{
			day = DateTime.Now.Day;
			month = DateTime.Now.Month;
			year = DateTime.Now.Year;
			hour = DateTime.Now.Hour.ToString();
			minute = DateTime.Now.Minute.ToString();
			if (hour.Length < 2) hour = "0" + hour;
			if (minute.Length < 2) minute = "0" + minute;
			// Hour and minute are zero-padded to two digits, e.g. 9:05 gives 09:05; day and month
			// are not padded, the weekday is cut to three letters, and the whole line is
			// upper-cased.
			textField.text = ("DATE: " + DateTime.Today.DayOfWeek.ToString().Substring(0,3)
				+ " " + day + "/" + month + "/" + year + " " + hour + ":" + minute).ToUpper();
		}
		textToType = FindTextToType().ToCharArray();
	}
	
	string FindTextToType()
	{
		return textField.text;
	}
	
	public void OverrideText(string newText)
	{
		textToType = newText.ToCharArray();
	}
	
	public void InitType()
	{
		// currentlyTyped is first set here; InitTypeNow does not reset it, so it carries on from
		// the current progress.
		currentlyTyped = string.Empty;
		Invoke("StartType", delay);
	}
	
	public void InitTypeNow()
	{
		CancelInvoke();
		StartType();
	}
	public void HideText()
	{
		textField.text = string.Empty;
	}
	
	void StartType()
	{
		if(audioSource != null && playSoundOnce){
			audioSource.Play();
		}
		
		RequestType();
	}
	
	void RequestType()
	{
		if(currentlyTyped.Length < textToType.Length)
		{
			Invoke("TypeNext", typeInterval + UnityEngine.Random.value * randomTypeInterval);
		}
		else if(isScore && LevelController.instance.TotalScore() > 0)
		{
           Debug.Log("Score: "+LevelController.instance.TotalScore());
			GetComponent<MenuScoreText>().SetScore(0);
			GetComponent<MenuScoreText>().AnimateTo(LevelController.instance.TotalScore(), 0, 2);
		}
	}
	
	void TypeNext()
	{
		if(textToType.Length <= currentlyTyped.Length) { return; }
		
		if(typingAudioSource != null && !playSoundOnce && !typingAudioSource.isPlaying){
		typingAudioSource.Play();
		}
		
		currentlyTyped += textToType[currentlyTyped.Length];
		textField.text = currentlyTyped;
		RequestType();
	}
}
