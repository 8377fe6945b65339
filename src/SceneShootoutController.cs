/*
 * Runs a timed shootout round. Play swaps in the shootout music and starts a clock of gameTime
 * seconds. Drawing the guns during a round starts a spawn loop that reschedules itself under the
 * tween id "spawn". Update ends the round when time runs out, brings back the calm music once no
 * monsters remain, and relays a PlayerPrefs detection flag to every spawner. Spawning runs at the
 * slow patrol pace until the player is spotted, then at the faster attack pace; Init and Stop kill
 * the "spawn" tweens and clean up the spawners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneShootoutController : MonoBehaviour, ISceneController
{
	public AudioSource music;
	public AudioClip shootoutMusic;
	private AudioClip calmMusic;
	public DoritoSpawner dorito;
	private float startTime;
	private float gameTime = 60f;
	public LevelController levelController;
	public MonsterSpawner[] spawners;
	public int maxPatrolling = 2;
	public int maxAttacking = 6;
	public float firstMonsterDelay = 3f;
	public float patrolSpawnDelay = 10f;
	public float attackSpawnDelay = 3f;
	public bool playerSpotted;
	private bool isPlaying;
	public Holster holster;

	void Start()
	{
		// The clip is stored before Play replaces it with shootoutMusic, so Update can switch back
		// to it later.
		calmMusic = music.clip;
		holster.OnGunsOut += OnGunsOut;
		Init ();
	}

	// Drawing the guns while the round plays starts the spawn loop after firstMonsterDelay.
	void OnGunsOut() {
		if (isPlaying)
			DOVirtual.DelayedCall (firstMonsterDelay, Spawn).SetId("spawn");
	}

	public void Init() {
		isPlaying = false;
		// Detection is shared through this PlayerPrefs flag, so each round starts with it cleared,
		// along with the flags it was relayed to.
		PlayerPrefs.SetInt("playerSpotted", 0);
		playerSpotted = false;

		DOTween.Kill("spawn");
		this.DOKill (false);

		dorito.Reset ();

		foreach (MonsterSpawner spawner in spawners) {
			spawner.autoSpawn = false;
			spawner.playerSpotted = false;
			spawner.DOKill (false);
			spawner.Cleanup ();
			// Fresh monsters, since pooled ones keep the spotted flags they were told.
			spawner.Stop ();
			spawner.Init ();
		}
	}

	public void Play() {
		if (isPlaying)
			return;
		music.clip = shootoutMusic;
		music.Play ();
		isPlaying = true;
		startTime = Time.time;
	}

	public void Stop() {
		isPlaying = false;
		PlayerPrefs.SetInt("playerSpotted", 0);

		DOTween.Kill("spawn");
		music.Stop ();

		foreach (MonsterSpawner spawner in spawners) {
			spawner.autoSpawn = false;
			spawner.DOKill (false);
			spawner.Cleanup ();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// After gameTime seconds spawning stops, but monsters already out are not cleaned up here.
		if (isPlaying && (startTime + gameTime) < Time.time) {
			Debug.Log ("Shootout stopped at: " + Time.time);
			isPlaying = false;
			PlayerPrefs.SetInt("playerSpotted", 0);

			DOTween.Kill("spawn");

			foreach (MonsterSpawner spawner in spawners) {
				spawner.autoSpawn = false;
				spawner.DOKill (false);
			}
		}

		// Checking the clip means the calm music restarts once, not on every frame.
		if (GetTotalSpawnedMonsters () == 0 && !isPlaying && music.clip == shootoutMusic) {
			music.clip = calmMusic;
			music.Play ();
		}

		// The local playerSpotted guard means the relay runs only once per round, until Init
		// clears it.
		if (!playerSpotted && PlayerPrefs.GetInt ("playerSpotted") == 1) {
			playerSpotted = true;

			foreach (MonsterSpawner spawner in spawners) {
				spawner.playerSpotted = true;
				spawner.TellAllActiveMonstersPlayerSpotted ();
			}
		}
	}

	void Spawn() {
		if (!playerSpotted) {
			// While patrolling, there are at most maxPatrolling monsters in total, each from a
			// spawner that has none yet.
			if (GetTotalSpawnedMonsters () < maxPatrolling) {
				MonsterSpawner spawner = randomFreeSpawner;
				if (spawner != null)
					spawner.Spawn ();
			}

			DOVirtual.DelayedCall (patrolSpawnDelay, Spawn).SetId("spawn");
		} else {
			if (GetTotalSpawnedMonsters () < maxAttacking) {
				// Attacking may pick any spawner, including one that already has a monster.
				randomSpawner.Spawn ();
			}

			DOVirtual.DelayedCall (attackSpawnDelay, Spawn).SetId("spawn");
		}
	}

	MonsterSpawner randomSpawner { 
		get {
			return spawners [UnityEngine.Random.Range (0, spawners.Length)];
		}
	}

	MonsterSpawner randomFreeSpawner {
		get {
			List<MonsterSpawner> freeSpawners = new List<MonsterSpawner> ();
			foreach (MonsterSpawner spawner in spawners) {
				if (spawner.TotalSpawned() == 0) {
					freeSpawners.Add (spawner);
				}
			}

			if (freeSpawners.Count == 0) {
				return null;
			}
			return freeSpawners [UnityEngine.Random.Range (0, freeSpawners.Count)];
		}
	}

	int GetTotalSpawnedMonsters() {
		int total = 0;
		foreach (MonsterSpawner spawner in spawners) {
			total += spawner.TotalSpawned();
		}
		return total;
	}
}
