using UnityEngine;

/// <summary>
/// A piece of the final dorito; a hand touching it calls OnPickedUp, which FinalDorito sets.
/// </summary>
public class doritoFinalPart : MonoBehaviour
{
    public delegate void PickedUpDelegate(Transform part);
    public PickedUpDelegate OnPickedUp;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hand" && OnPickedUp != null)
        {
            OnPickedUp(transform);
        }
    }
}
