/*
 * Handles a single target that faces the active camera every frame, pops in and out with tweens,
 * and reacts once to a Bullet-tagged hit while shown. Start records the colours of its three
 * materials so that Init can restore them. Init also shrinks the target to zero scale, marks it
 * hidden and re-enables its collider. On a hit it disables the collider, shrinks slightly and
 * reports to the TargetSensor on its parent. It then tints itself, unless that hit completed the
 * set; in that case the sensor has already given it the shared colour.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Targethit : MonoBehaviour
{
	public delegate void TargetHitDelegate( Targethit target );

	public const int POINTS = 250;
	private Color32 allHitColor = new Color32( 0, 225, 97, 255 );
	public Color targetHitColor;
	private Color baseColor;
	private Color electricBaseColor;
	private Color emissionBaseColor;
	public TargetHitDelegate OnHit;

	void Update()
	{
		this.transform.LookAt( MainController.instance.GetActiveCameraTransform() );
	}

	void Start()
	{
		baseColor = GetComponent<Renderer>().materials[ 0 ].GetColor( "_Color" );
		electricBaseColor = GetComponent<Renderer>().materials[ 1 ].GetColor( "_TintColor" );
		emissionBaseColor = GetComponent<Renderer>().materials[ 2 ].GetColor( "_TintColor" );
	}

	private void OnCollisionEnter( Collision col )
	{
		// Init leaves the target hidden until Show runs, so a bullet that arrives before the
		// pop-up does nothing.
		if( _hidden )
		{
			return;
		}
		if( col.collider.gameObject.tag == "Bullet" )
		{
			if( gotHit )
			{
				return;
			}
			gotHit = true;

			if( OnHit != null )
			{
				OnHit( this );
			}

			GetComponent<AudioSource>().Play();
			this.GetComponent<MeshCollider>().enabled = false;
			transform.DOScale( Vector3.one * 0.8f, 1.0f ).SetEase( Ease.OutElastic );
			// The parent must carry a TargetSensor. Its count is updated before the check below,
			// so the hit that completes the set skips the per-hit tint.
			this.transform.parent.GetComponent<TargetSensor>().HandleTargetHit( this );
			if( !this.transform.parent.GetComponent<TargetSensor>().GetAllTargetsHit() )
			{
				this.GetComponent<Renderer>().materials[ 0 ].DOColor( targetHitColor, "_Color", 0.5f );
				this.GetComponent<Renderer>().materials[ 1 ].DOColor( targetHitColor, "_TintColor", 0.5f );
				this.GetComponent<Renderer>().materials[ 2 ].DOColor( targetHitColor, "_TintColor", 0.5f );
			}
		}
	}

	Vector3 baseScale = Vector3.zero;
	Quaternion baseRot = Quaternion.identity;
	private bool _hidden = false;

	public void Init()
	{
		this.GetComponent<Renderer>().materials[ 0 ].SetColor( "_Color", baseColor );
		this.GetComponent<Renderer>().materials[ 1 ].SetColor( "_TintColor", electricBaseColor );
		this.GetComponent<Renderer>().materials[ 2 ].SetColor( "_TintColor", emissionBaseColor );

		gotHit = false;
		_hidden = true;
		// Identity and zero serve as "not yet recorded", so only the first Init captures the pose
		// and scale. Later Inits reuse them, even after tweens have changed the transform.
		if( baseRot == Quaternion.identity )
		{
			baseRot = this.transform.localRotation;
		}
		if( baseScale == Vector3.zero )
		{
			baseScale = this.transform.localScale;
		}
		this.transform.localScale = Vector3.zero;
		this.transform.localRotation = baseRot;
		this.GetComponent<MeshCollider>().enabled = true;
	}

	Vector3 tpos;

	float CalcRand()
	{
		return UnityEngine.Random.Range( -180, 180 );
	}

	public void DoCoolDestroyThing()
	{
		GetComponent<Renderer>().materials[ 0 ].DOColor( allHitColor, "_Color", 0.5f );
		GetComponent<Renderer>().materials[ 1 ].DOColor( allHitColor, "_TintColor", 0.5f );
		GetComponent<Renderer>().materials[ 2 ].DOColor( allHitColor, "_TintColor", 0.5f );
	}

	bool gotHit;
	float showDuration = 0.7f;
	float hideDuration = 0.2f;

	public void Show()
	{
		_hidden = false;
		Vector3 newRot = baseRot.eulerAngles;
		newRot.z += 360;
		transform.DOLocalRotate( newRot, showDuration * 0.75f, RotateMode.FastBeyond360 ).SetEase( Ease.OutExpo );
		transform.DOScale( baseScale, showDuration ).SetEase( Ease.OutBack );
	}

	public void Hide()
	{
		_hidden = true;
		transform.DOKill( false );
		transform.DOScale( Vector3.zero, hideDuration ).SetEase( Ease.InBack );
	}
}
