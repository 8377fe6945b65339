/*
 * Takes monsters from an ObjectPool, gives each this spawner's waypoint system, parents it at the
 * spawner's origin and activates it. While autoSpawn is set, each Spawn schedules the next after
 * autoSpawnMinDelay plus up to autoSpawnRandomAddedDelay seconds. These delayed calls share one
 * random id, so Stop can kill the pending one before clearing the pool.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterSpawner : MonoBehaviour
{

    public WaypointSystem waypointSystem;
    public ObjectPool pool;
    public bool autoSpawn;
    public float autoSpawnMinDelay;
    public float autoSpawnRandomAddedDelay;
    private int spawnCallId;
    public bool playerSpotted = false;
	
	void Start ()
	{
	    spawnCallId = Mathf.RoundToInt(Random.value*999999);

	    if (autoSpawn)
	    {
            DOVirtual.DelayedCall(autoSpawnMinDelay + Random.value * autoSpawnRandomAddedDelay, Spawn).SetId(spawnCallId);
	    }
	}

    public void Init()
    {
        pool.Occupy();
    }

    public void Spawn()
    {
        GameObject g = pool.GetPooledObject();
        // An empty pool spawns nothing this time, but the next attempt is still scheduled below.
        if (g != null)
        {
            g.GetComponent<MonsterBrain>().waypointSystem = waypointSystem;

            // This must come before SetActive, because MonsterBrain's OnEnable enters startState,
            // so the monster charges at once.
            if (playerSpotted) SetPlayerSpotted(g.GetComponent<MonsterBrain>());

            g.transform.parent = transform;

            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.identity;

            g.SetActive(true);
        }

        if (autoSpawn)
        {
            DOVirtual.DelayedCall(autoSpawnMinDelay + Random.value * autoSpawnRandomAddedDelay, Spawn).SetId(spawnCallId);
        }
    }

    public void TellAllActiveMonstersPlayerSpotted()
    {

        foreach (var g in pool.GetActiveInHierarchy())
        {
            SetPlayerSpotted(g.GetComponent<MonsterBrain>());
        }
    }

    void SetPlayerSpotted(MonsterBrain brain)
    {
        brain.playerSpotted = true;
        brain.startState = MonsterBrain.MonsterState.CHARGING;

    }


    public int TotalSpawned()
    {
        return pool.GetActiveInHierarchy().Count;

    }

    public void Stop()
    {
        DOTween.Kill(spawnCallId);
        pool.Clear();
    }
	
	void Update ()
	{
	
	}

    public void Cleanup()
    {
        foreach (var g in pool.GetActiveInHierarchy())
        {
            g.SetActive(false);
        }
    }
}
