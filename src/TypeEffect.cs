/*
 * Types a TextMesh's own text, or a string given to OverrideString, one character at a time with a
 * jittered delay between characters. Enabling blanks the text, and StartTypeDelay or DoType then
 * restarts typing from empty.
 */
using UnityEngine;

[RequireComponent( typeof(TextMesh) )]
public class TypeEffect : MonoBehaviour {

	TextMesh textMesh;
	char[] endText;
	string typedText;
	public float typeInterval = 0.01f;
	public float randomTypeInterval = 0.05f;
	public float delay;
	public bool playOnce = true;
	
	public AudioSource audioSource;
	
	public void OnEnable()
	{
		Initialize();
		typedText = string.Empty;
		textMesh.text = string.Empty;
	}
	
	public void OverrideString(string entry)
	{
		endText = entry.ToCharArray();
	}
	
	void Initialize()
	{
		// Runs once: the target text is read from the mesh before OnEnable blanks it, so later
		// enables keep the first text rather than an empty one.
		if(textMesh != null) { return; }
		textMesh = GetComponent<TextMesh>();
		endText = textMesh.text.ToCharArray();
	}
	
	public void StartTypeDelay()
	{
		Invoke("DoType", delay);
	}
	
	public void DoType()
	{
		if(audioSource != null && playOnce){
			audioSource.Play();
		}
		
		Initialize();
		typedText = string.Empty;
		textMesh.text = string.Empty;
		RequestType();
	}
	
	void TypeNext()
	{
		if(endText.Length <= typedText.Length) { 
		return; }
		
		if(audioSource != null && !playOnce && !audioSource.isPlaying){
		audioSource.Play();
		}
		
		typedText += endText[typedText.Length];
		textMesh.text = typedText;
		RequestType();
	}
	
	void RequestType()
	{
		if(typedText.Length < endText.Length)
		{ Invoke("TypeNext", typeInterval+UnityEngine.Random.value*randomTypeInterval); }
	}
}
