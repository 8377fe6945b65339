/*
 * Collects every TargetSensor under sensorGroup at Start, resets each one and routes its hits
 * here. Play and Stop switch their triggers on and off, and Init resets them.
 */
using UnityEngine;

public class TargetSensorController : MonoBehaviour, ISceneController
{
	public GameObject sensorGroup;
	private TargetSensor[] sensors;

	void Start()
	{
		sensors = sensorGroup.GetComponentsInChildren<TargetSensor>();
		foreach( TargetSensor s in sensors )
		{
			s.Reset();
			s.OnTargetHit = OnTargetHit;
		}
	}

	void OnTargetHit( TargetSensor sensor, Targethit target )
	{
		// Points grow with the hits on that sensor, since its count is raised before this call:
		// the third hit scores 3 × 250 = 750.
		LevelController.instance.AddPoints( sensor.numShot * Targethit.POINTS, target.transform.position, target.transform.parent, string.Empty );
	}

	void Update()
	{
	}

	public void Play()
	{
		foreach( TargetSensor s in sensors )
		{
			s.Activate();
		}
	}

	public void Init()
	{
		foreach( TargetSensor s in sensors )
		{
			s.Reset();
		}
	}

	public void Stop()
	{
		foreach( TargetSensor s in sensors )
		{
			s.Deactivate();
		}
	}
}
