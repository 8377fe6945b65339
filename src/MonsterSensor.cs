/*
 * Starts a timed spawn wave the first time something enters its trigger sphere. It disables the
 * sphere, sets every child MonsterSpawner to auto-spawn and spawns one from each, and after
 * spawnDuration seconds turns auto-spawn off. Init re-enables the sphere and restores
 * spawnDuration, and Stop halts all child spawners.
 */
using UnityEngine;
using DG.Tweening;


public class MonsterSensor : MonoBehaviour
{
    MonsterSpawner[] spawners;

    float spawnDurationReset = 0;
    public float spawnDuration = 10;

	// Use this for initialization
	void Start ()
	{
        spawnDurationReset = spawnDuration;
        spawners = GetComponentsInChildren<MonsterSpawner>();
    }

    public MonsterSpawner[] GetSpawners()
    {
        return spawners;
    }

	void OnTriggerEnter(Collider other)
	{
        GetComponent<SphereCollider>().enabled = false;

		DOVirtual.DelayedCall(spawnDuration, EndSpawn).SetId("endSpawn");

		foreach (var s in spawners)
		{
			s.autoSpawn = true;
			s.Spawn();
		}
	}

	void EndSpawn()
	{
		foreach (var s in spawners)
		{
			s.autoSpawn = false;
		}
	}

    public void Init()
    {
        spawnDuration = spawnDurationReset;
        Debug.Log("sensor init");
        GetComponent<SphereCollider>().enabled = true;
        foreach (var s in spawners)
        {
            s.Init();
        }
    }

    public void Stop()
    {
		foreach (var s in spawners)
		{
            s.autoSpawn = false;
            s.Stop();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
