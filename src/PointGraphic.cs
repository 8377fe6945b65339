/*
 * Shows a floating +N or -N label that turns toward target, scales with distance to it, rises,
 * fades in and out and then destroys itself; setting target updates it at once and Update keeps
 * tracking.
 */
using UnityEngine;
using DG.Tweening;

public class PointGraphic : MonoBehaviour {

	TextMesh textMesh;
	Transform _target;
	
	public Transform graphic;
	public float duration = 5;
	public float scale = 0.3f;
	public float moveOffset = 5;
	public float minDist = 0.05f;
	public float minScale = 0.04f;
	
	public Transform target
	{
		get { return _target; }
		set {
			_target = value;
			UpdateToTarget(_target);
		}
	}
	
	void Start () {
	}
	
	void Update () {
		if(target != null){
		UpdateToTarget(target);
		}
	}
	
	public void UpdateToTarget(Transform t)
	{
		transform.DOLookAt( t.position, 0f, AxisConstraint.X | AxisConstraint.Z, null );
		float dist = Vector3.Distance(transform.position, t.position);
		// clamp the distance
		dist = Mathf.Max(dist, minDist);
		// Scale grows linearly with distance: at 2 m with scale 0.3 the label is 0.6, and very
		// close the two floors keep it at least minScale (0.04 by default).
		float curScale = dist * scale;
		// clamp the scale
		curScale = Mathf.Max(curScale, minScale);
		
		transform.localScale = Vector3.one*curScale;
	}
	
	public void SetText(string text)
	{
		graphic.GetComponent<TextMesh>().text = text;
	}
	
	string FormatScore(int score, int numDigits)
	{
		string actualstr = score.ToString();
		while(actualstr.Length < numDigits)
		{
			actualstr = "0" + actualstr;
		}
		return actualstr;
	}
	
	public void DoPoint(int score)
	{
		if(score < 0)
		{
			graphic.GetComponent<TextMesh>().text = "-"+Mathf.Abs(score);
		} else {
			graphic.GetComponent<TextMesh>().text = "+"+score;
		}
		// The rise is moveOffset times the current scale in world units, turned into local space
		// and added to the graphic's start, so a far, larger label rises further.
		var vec = transform.position + new Vector3(0, moveOffset*transform.localScale.x, 0);
		vec = transform.InverseTransformPoint(vec);
		
		vec += graphic.localPosition;
		
		graphic.DOLocalMove( vec, duration, false);
		// Fade timeline: snap to transparent, fade in to 0.9 over 30% of duration, wait 20%, fade
		// out over 50%, ending as Kill destroys the object.
		graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.DOFade( 0, 0 );
		
		var seq = DOTween.Sequence();
		seq.Append( graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.DOFade( 0.9f, duration*0.3f ) );
		seq.Append( graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.
			DOFade( 0, duration*0.5f ).SetDelay( duration*0.2f ) );
		seq.Play();
		
		Invoke("Kill", duration);
	}
	
	void Kill()
	{
		Destroy(gameObject);
	}
}
