/*
 * Passes scene-controller Init and Stop on to every MonsterSensor under sensorGroup, which Start
 * collects, so Start must run first; Play does nothing.
 */
using UnityEngine;

public class MonsterSensorController : MonoBehaviour, ISceneController {

	public GameObject sensorGroup;
    MonsterSensor[] sensors;

	// Use this for initialization
	void Start () {
        sensors = sensorGroup.GetComponentsInChildren<MonsterSensor>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init()
    {
        foreach (var s in sensors)
        {
            s.Init();
        }
    }

    public void Play() { 
	}

    public void Stop()
    {
        foreach (var s in sensors)
        {
            s.Stop();
        }
    }
}
