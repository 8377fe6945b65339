/*
 * Gives the player head a physics body that hazards can knock over. Start adds a rotation-limited
 * rigidbody with optional gravity, a small sphere collider that Update moves to the eye's offset,
 * and a FacePunch effect on the eye. Each hit handler pushes the body away from the contact point
 * and switches it to the playerDead layer with gravity and free rotation. Three seconds later it
 * reports the level as killed. RestorePlayer puts the alive layer, constraints and resting motion
 * back.
 */
using System;
using UnityEngine;

public class VivePlayerCollision : MonoBehaviour
{
	public AudioSource audio;
	public AudioClip[] hitSounds;
	public Transform eye;
	public bool useGravity;
	private Rigidbody rigidBody;
	private SphereCollider sphereCollider;
	private FacePunch facePunchEffect;

	void Start()
	{
		rigidBody = gameObject.AddComponent<Rigidbody>();
		// Only Y rotation is free while alive; DoHitEffect lifts all constraints so the body can
		// tumble.
		rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		rigidBody.useGravity = useGravity;
		rigidBody.mass = 1.0f;
		rigidBody.drag = 1.0f;
		rigidBody.angularDrag = 4.0f;

		sphereCollider = gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = 0.1f;
		sphereCollider.isTrigger = false;

		facePunchEffect = eye.gameObject.AddComponent<FacePunch>();
	}

	void DoHitEffect()
	{
		gameObject.layer = LayerMask.NameToLayer( "playerDead" );
		rigidBody.useGravity = true;
		facePunchEffect.HitEffect( 1f );
		rigidBody.constraints = RigidbodyConstraints.None;
	}

	Vector3 GetHitDirection( Vector3 otherPos )
	{
		Vector3 hitDirection = otherPos - eye.position;
		hitDirection.Normalize();
		// Points from the contact point toward the eye, away from whatever hit; for example, a hit
		// at (1,0,0) with the eye at the origin gives (-1,0,0).
		hitDirection *= -1.0f;
		return hitDirection;
	}

	void PlayHitSound( AudioClip[] soundList )
	{
		// Needs a non-empty hitSounds; the integer Range excludes its maximum.
		audio.PlayOneShot( soundList[ UnityEngine.Random.Range( 0, soundList.Length ) ] );
	}

	public void OnHitPunched( Vector3 otherPosition )
	{
		Vector3 hitDirection = GetHitDirection( otherPosition );
		DoHitEffect();
		// Punches only push the body, while the pendulum, wall and spear handlers also play a hit
		// sound and add an impulse torque.
		this.rigidBody.AddForceAtPosition( hitDirection * 350, otherPosition );
		Invoke( "WaitAndDie", 3.0f );
	}

	public void OnHitPendulum( Vector3 otherPosition )
	{
		PlayHitSound( hitSounds );
		Vector3 hitDirection = GetHitDirection( otherPosition );
		DoHitEffect();
		this.rigidBody.angularDrag = 2f;
		this.rigidBody.AddTorque( hitDirection * 500, ForceMode.Impulse );
		this.rigidBody.AddForceAtPosition( hitDirection * 500, otherPosition );
		Invoke( "WaitAndDie", 3.0f );
	}

	public void OnHitWall( Vector3 otherPosition )
	{
		PlayHitSound( hitSounds );
		Vector3 hitDirection = GetHitDirection( otherPosition );
		DoHitEffect();
		this.rigidBody.angularDrag = 2f;
		this.rigidBody.AddTorque( hitDirection * 500, ForceMode.Impulse );
		this.rigidBody.AddForceAtPosition( hitDirection * 500, otherPosition );
		Invoke( "WaitAndDie", 3.0f );
	}

	public void OnHitSpear( Vector3 otherPosition )
	{
		PlayHitSound( hitSounds );
		Vector3 hitDirection = GetHitDirection( otherPosition );
		// Drops the vertical part so the spear knocks the player sideways. The vector is not
		// renormalised, so a steep hit gives a weaker push.
		hitDirection.y = 0;
		DoHitEffect();
		this.rigidBody.angularDrag = 2f;
		this.rigidBody.AddTorque( hitDirection * 400, ForceMode.Impulse );
		this.rigidBody.AddForceAtPosition( hitDirection * 400, otherPosition );
		Invoke( "WaitAndDie", 3.0f );
	}

	public void OnFallSpin()
	{
		// The integer Range gives components from -90 to 89. Normalising keeps only the direction,
		// which is then applied as a continuous torque of 50.
		Vector3 spinDirection = new Vector3( UnityEngine.Random.Range( -90, 90 ), UnityEngine.Random.Range( -90, 90 ), UnityEngine.Random.Range( -90, 90 ) );
		spinDirection.Normalize();
		DoHitEffect();
		this.rigidBody.angularDrag = 2f;
		this.rigidBody.AddTorque( spinDirection * 50, ForceMode.Force );
		Invoke( "WaitAndDie", 3.0f );
	}

	public void RestorePlayer()
	{
		gameObject.layer = LayerMask.NameToLayer( "playerAlive" );
		rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		rigidBody.useGravity = false;
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		sphereCollider.enabled = true;
		facePunchEffect.Reset();
	}

	void WaitAndDie()
	{
		LevelController.instance.OnLevelKilled();
	}

	void Update()
	{
		//Update collider pos
		sphereCollider.center = eye.parent.localPosition + eye.localPosition;
	}
}
