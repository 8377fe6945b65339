/*
 * Switches collisions on the three assigned pendulums by scene phase: Start, Init and Stop turn
 * them off for all three, and Play turns them on, so they can only collide while the scene plays.
 */
using UnityEngine;

public class SceneBridgeController : MonoBehaviour, ISceneController
{
	public Pendulum pendulum1;
	public Pendulum pendulum2;
	public Pendulum pendulum3;

	void Start()
	{
		pendulum1.SetCollidable( false );
		pendulum2.SetCollidable( false );
		pendulum3.SetCollidable( false );
	}

	void Update()
	{
	}

	public void Init()
	{
		pendulum1.SetCollidable( false );
		pendulum2.SetCollidable( false );
		pendulum3.SetCollidable( false );
	}

	public void Play()
	{
		pendulum1.SetCollidable( true );
		pendulum2.SetCollidable( true );
		pendulum3.SetCollidable( true );
	}

	public void Stop()
	{
		pendulum1.SetCollidable( false );
		pendulum2.SetCollidable( false );
		pendulum3.SetCollidable( false );
	}
}
