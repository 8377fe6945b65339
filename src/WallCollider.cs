using UnityEngine;

/// <summary>
/// Reports each contact with a Player-tagged collider to that object.
/// </summary>
public class WallCollider : MonoBehaviour
{
	void Start()
	{

	}

	void OnCollisionEnter( Collision col )
	{
		foreach( ContactPoint contact in col.contacts )
		{
			if( contact.otherCollider.tag == "Player" )
			{
				// One message per contact point, so one collision can call OnHitWall several
				// times.
				contact.otherCollider.gameObject.SendMessage( "OnHitWall", contact.point );
			}
		}
	}
}
