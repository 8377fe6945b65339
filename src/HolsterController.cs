/*
 * Drives the holster as a scene controller. Play draws the guns if GunsOnPlay is set and holsters
 * them if not. Stop holsters them only when RemoveGunsOnStop is set. Init does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class HolsterController : MonoBehaviour, ISceneController {
    public Holster holster;
    public bool GunsOnPlay;
	public bool RemoveGunsOnStop;

    public HolsterController() {
    }

    void Start() {
    }

    void Update() {
    }

    public void Play()
    {
        if (GunsOnPlay)
        {
            holster.GunsOut();
        }
        else
        {
            holster.GunsIn();
        }
    }

    public void Init()
    {
    }

    public void Stop()
    {
		if (RemoveGunsOnStop) 
		{
			holster.GunsIn();
		}
    }
}
