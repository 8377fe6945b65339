using UnityEngine;

/// <summary>
/// Reports a collision with a Player-tagged collider to that object, once.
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
				// One message per collision, at the first contact point with the player.
				contact.otherCollider.gameObject.SendMessage( "OnHitWall", contact.point );
				break;
			}
		}
	}
}
