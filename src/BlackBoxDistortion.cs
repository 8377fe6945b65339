using UnityEngine;
using DG.Tweening;

/// <summary>
/// The black box's distortion effect: a material value tweened up when the player is switched in
/// and back down afterwards.
/// </summary>
public class BlackBoxDistortion : MonoBehaviour
{
    public string property = "_Distortion";
    public float amount = 1f;
    public float duration = 0.5f;

    public void DoDistort()
    {
        GetComponent<Renderer>().material.DOFloat(amount, property, duration);
    }

    public void UnDistort()
    {
        GetComponent<Renderer>().material.DOFloat(0, property, duration);
    }
}
