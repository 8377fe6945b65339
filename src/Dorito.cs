/*
 * A pickup that crumbles when touched. The first collider tagged Hand or Player to enter its
 * trigger turns off its sphere collider, is reported through OnPickedUp, and sets off Crumble.
 * Crumble hides the whole chip, shows the pieces and plays a clip, then DoWhirlWind bursts the
 * pieces outward and schedules EatTheChippys, which shrinks them and destroys the object.
 * Subclasses can override each step, and the protected factors scale the timings and burst
 * distance.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The pickup that ends a level. Touched by a hand or the player it tells OnPickedUp and crumbles:
/// the whole chip gives way to its pieces, which burst out and shrink away.
/// </summary>
public class Dorito : MonoBehaviour
{
    public delegate void PickedUpDelegate(GameObject dorito);
    public PickedUpDelegate OnPickedUp;

    public AudioSource source;
    public AudioClip[] crumbleClips;
    public Transform bigDorito;
    // This object, bigDorito, then the pieces, which start inactive.
    public Transform[] chunks;
    public Color glowColor1;
    public Color glowColor2;

    protected float animationSpeedFactor = 1;
    protected float animationScale = 1;
    protected bool crumbled;
    protected Vector3 grabOffset;

    void OnTriggerEnter(Collider other)
    {
        // Both the crumbled check and the disabled collider stop a second pickup.
        if ((other.tag == "Hand" || other.tag == "Player") && !crumbled)
        {
            GetComponent<SphereCollider>().enabled = false;
            if (OnPickedUp != null)
            {
                // The callback runs before Crumble, so listeners see the dorito still whole.
                OnPickedUp(gameObject);
            }
            Crumble();
        }
    }

    protected void ShowChunks()
    {
        bigDorito.gameObject.SetActive(false);
        foreach (Transform chunk in chunks)
        {
            if (chunk != transform && chunk != bigDorito)
            {
                chunk.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void Crumble()
    {
        if (crumbled)
        {
            return;
        }
        crumbled = true;
        ShowChunks();
        // Random.Range with ints excludes the upper bound, so any clip can be picked; an empty
        // array fails here.
        source.PlayOneShot(crumbleClips[Random.Range(0, crumbleClips.Length)]);
        DoWhirlWind();
    }

    protected virtual void DoWhirlWind()
    {
        foreach (Transform chunk in chunks)
        {
            if (chunk == transform || chunk == bigDorito)
            {
                continue;
            }
            // The burst is random on each axis, upward only on y, and scaled by 0.2. At scale 1 a
            // piece moves at most 0.2 per axis.
            Vector3 burst = new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f), Random.Range(-1f, 1f)) * 0.2f * animationScale;
            chunk.DOLocalMove(chunk.localPosition + burst, 0.4f * animationSpeedFactor).SetEase(Ease.OutQuad);
        }
        // With a factor of 1, the shrink starts 0.15 s after the 0.4 s bursts end.
        DOVirtual.DelayedCall(0.55f * animationSpeedFactor, EatTheChippys);
    }

    protected virtual void EatTheChippys()
    {
        foreach (Transform chunk in chunks)
        {
            if (chunk != transform && chunk != bigDorito)
            {
                chunk.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
            }
        }
        // The object is destroyed 2 s after the 0.5 s shrink would finish.
        Destroy(gameObject, 2.5f);
    }
}
