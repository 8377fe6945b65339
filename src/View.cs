using UnityEngine;
using DG.Tweening;

/// <summary>
/// Replays this object's DOTween animations with id show and reports how long the longest show and
/// hide animations take, so ViewManager knows how long to wait.
/// </summary>
public class View : MonoBehaviour {
	
	private float _hideTime = 0.0f;
	private float _showTime = 0.0f;
	
	public float hideTime
	{
		get { return _hideTime; }
	}
	
	public float showTime {
		get { return _showTime; }
	}
	
	public void Show()
	{
		GetComponent<DOTweenAnimation>().DORestartAllById("show");
	}
	
	public void Hide()
	{
	}
	
	public void Start()
	{
		DOTweenAnimation[] tweens = GetComponents<DOTweenAnimation>();
		float t = 0;
		float t2 = 0;
		foreach (DOTweenAnimation tween in tweens)
		{
			if (tween.id == "show")
			{
				// Each time is duration plus delay and the maximum is kept: tweens of 0.5+0.2 and
				// 1.0+0 give a showTime of 1.0.
				t = tween.duration + tween.delay;
				_showTime = ((t > _showTime) ? t : _showTime);
			}
			if (tween.id == "hide")
			{
				t2 = tween.duration + tween.delay;
				_hideTime = ((t2 > _hideTime) ? t2 : _hideTime);
			}
		}
	}
	
	public void Rewind()
	{
		DOTweenAnimation[] tweens = GetComponents<DOTweenAnimation>();
		foreach (DOTweenAnimation tween in tweens)
		{
			tween.DORewind();
		}
	}
}
