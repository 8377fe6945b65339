using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows a score as a TextMesh string, spaced digit by digit and optionally padded to eight digits.
/// </summary>
[RequireComponent( typeof(TextMesh) )]
public class MenuScoreText : MonoBehaviour
{
	private int _score;
	private int _animatedScore;
	public bool addzeroes = true;
	
	public void SetScore(int score)
	{
		// A running count would overwrite the score set here.
		this.DOKill();
		_score = score;
		DrawScore( _score );
	}
	
	/// <summary>
	/// The tween starts from the last score set. Sound and count both wait the same delay. _score
	/// is updated at once, so another call starts from the new target and ends the earlier count.
	/// </summary>
	public void AnimateTo(int score, float delay = 0, float duration = 1)
	{
		this.DOKill();
		Invoke("PlaySound", delay);
		_animatedScore = _score;
		_score = score;
		DOTween.To( ()=> _animatedScore, x=> _animatedScore = x, _score, duration ).SetEase(Ease.Linear).SetId("scoreTween").SetTarget(this).OnUpdate(UpdateScoreTween).SetDelay(delay);
	}
	
	void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}
	
	void UpdateScoreTween()
	{
		DrawScore( _animatedScore );
	}
	
	private void DrawScore(int score)
	{
		var newString = FormatScore( score );
		GetComponent<TextMesh>().text = newString;
	}
	
	/// <summary>
	/// For example, 1234 with addzeroes becomes "0 0 0 0 1 2 3 4". Numbers longer than eight digits
	/// are left unpadded.
	/// </summary>
	private string FormatScore(int score)
	{
		var newString = score.ToString();
		if(newString.Length == 0){return string.Empty;}
		
		if(addzeroes){
			while(newString.Length < 8)
			{
				newString = "0" + newString;
			}
		}
		
		var formattedText = newString[0].ToString();
		for(int n = 1; n<newString.Length; n++)
		{
			formattedText += " " + newString[n].ToString();
		}
		
		return formattedText;
	}
}
