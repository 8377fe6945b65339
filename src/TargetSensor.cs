/*
 * Pops up the child targets one by one, delay seconds apart, when a Player-tagged collider first
 * enters the sphere trigger, and hides them again on exit. Children report hits to
 * HandleTargetHit. Once the count equals the number of children, all of them take a shared colour
 * and hide, and a sound plays 0.3 s later. Every hit is passed on to OnTargetHit.
 */
using UnityEngine;
using DG.Tweening;

public class TargetSensor : MonoBehaviour
{
	public delegate void TargetHitDelegate( TargetSensor sensor, Targethit target );

	private Targethit[] targets;
	public GameObject targetPrefab;
	public TargetHitDelegate OnTargetHit;
	public float delay = 0.1f;
	private bool allTargetsHit = false;
	private int _numShot = 0;
	public int numShot {
		get { return _numShot; }
	}
	private float _triggerEnterTime;

	private void OnTriggerEnter( Collider other )
	{
		Debug.Log( "Trigger enter time: " + _triggerEnterTime );
		// Only the first entry after Reset shows the targets, because Reset sets the entry time
		// back to zero.
		if( _triggerEnterTime != 0 )
		{
			return;
		}
		if( other.gameObject.tag != "Player" )
		{
			return;
		}
		_triggerEnterTime = Time.timeSinceLevelLoad;
		for( int i = 0; i < targets.Length; i++ )
		{
			DOVirtual.DelayedCall( delay * i, targets[ i ].Show, true );
		}
	}

	private void OnTriggerExit( Collider other )
	{
		if( other.gameObject.tag != "Player" )
		{
			return;
		}
		// An exit within 1.5 s of entering is ignored; for example, entering at 10.0 and leaving
		// at 11.2 keeps the targets up.
		if( Time.timeSinceLevelLoad - this._triggerEnterTime < 1.5f )
		{
			return;
		}
		for( int i = 0; i < targets.Length; i++ )
		{
			DOVirtual.DelayedCall( delay * i, targets[ i ].Hide, true );
		}
	}

	public void Activate()
	{
		this.GetComponent<SphereCollider>().enabled = true;
	}

	public void Deactivate()
	{
		this.GetComponent<SphereCollider>().enabled = false;
	}

	void Start()
	{
		this.targets = GetComponentsInChildren<Targethit>();
		Reset();
	}

	public void HandleTargetHit( Targethit target )
	{
		this._numShot++;
		if( _numShot == targets.Length )
		{
			Invoke( "PlaySound", 0.3f );
			allTargetsHit = true;
			foreach( Targethit t in targets )
			{
				t.DoCoolDestroyThing();
				DOVirtual.DelayedCall( delay * 2, t.Hide, true );
			}
		}

		if( OnTargetHit != null )
		{
			OnTargetHit( this, target );
		}
	}

	private void PlaySound()
	{
		GetComponent<AudioSource>().PlayOneShot( GetComponent<AudioSource>().clip );
	}

	public bool GetAllTargetsHit()
	{
		return this.allTargetsHit;
	}

	public void Reset()
	{
		this._numShot = 0;
		this._triggerEnterTime = 0;
		this.allTargetsHit = false;
		this.targets = GetComponentsInChildren<Targethit>();
		foreach( Targethit target in targets )
		{
			target.Init();
		}
	}
}
