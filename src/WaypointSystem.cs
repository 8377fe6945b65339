using System;
using UnityEngine;

/// <summary>
/// Waypoints are this object's child transforms; index 0 is this object itself.
/// </summary>
public class WaypointSystem : MonoBehaviour
{
	private Transform[] waypoints;
	public Transform first;
	public string label = "waypointsystem";

	void OnEnable()
	{
		waypoints = GetComponentsInChildren<Transform>();
	}

	public int GetNextIndex( int index )
	{
		// Wraps to 1, not 0, so this object is skipped on the loop.
		++index;
		if( index >= waypoints.Length )
		{
			index = 1;
		}
		return index;
	}

	public Transform GetIndexed( int index )
	{
		return waypoints[ index ];
	}

	public Transform GetClosest( Transform from, Transform avoid = null )
	{
		Debug.Log( "requesting waypoints" );
		float d;
		// Distances are assumed to stay under 9000000; if every waypoint is skipped, index 0 is
		// returned.
		float closestDistance = 9000000;
		Transform closestWaypoint = waypoints[ 0 ];

		foreach( Transform waypoint in waypoints )
		{
			if( waypoint == avoid )
			{
				continue;
			}
			d = Vector3.Distance( from.position, waypoint.position );
			if( d < closestDistance )
			{
				closestWaypoint = waypoint;
				closestDistance = d;
			}
		}
		return closestWaypoint;
	}

	/// <summary>
	/// Picks a random child waypoint that differs from current; with a target it must also be closer
	/// to the target and within maxDist of current. Returns current if no pick passes.
	/// </summary>
	public Transform GetNext( Transform current, Transform target = null, float maxDist = 1000f )
	{
		Transform next = current;
		float targetDist;
		float oldTargetDist = 0.0f;
		float poiDist;

		if( target != null )
		{
			oldTargetDist = Vector3.Distance( current.position, target.position );
		}

		// Loops until a pick passes, for at most ten picks per waypoint, so it ends when no
		// waypoint meets the rules, or when there is only one.
		for( int picks = 0; next == current && picks < waypoints.Length * 10; picks++ )
		{
			next = waypoints[ UnityEngine.Random.Range( 1, waypoints.Length ) ];
			if( target != null )
			{
				targetDist = Vector3.Distance( next.position, target.position );
				if( targetDist >= oldTargetDist )
				{
					next = current;
				}
				poiDist = Vector3.Distance( next.position, current.position );
				if( poiDist > maxDist )
				{
					next = current;
				}
			}
		}
		return next;
	}
}
