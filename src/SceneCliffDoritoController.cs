/*
 * Meets the scene-controller calls, but only Init acts: it resets the assigned spawner.
 */
using UnityEngine;

public class SceneCliffDoritoController : MonoBehaviour, ISceneController
{
	public DoritoSpawner dorito;

	public void Init()
	{
		dorito.Reset();
	}

	public void Play()
	{
	}

	public void Stop()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
