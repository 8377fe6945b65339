using UnityEngine;

/// <summary>
/// A monster's fist: its trigger collider is live only during a swing, and whatever it touches
/// then is sent OnHitPunched with the fist's position.
/// </summary>
public class MonsterFist : MonoBehaviour
{
    Collider fistCollider;

    void Awake()
    {
        fistCollider = GetComponent<Collider>();
        fistCollider.enabled = false;
    }

    public bool isColliderEnabled()
    {
        return fistCollider.enabled;
    }

    public void EnableColliderForDuration(float seconds)
    {
        fistCollider.enabled = true;
        CancelInvoke("DisableCollider");
        Invoke("DisableCollider", seconds);
    }

    void DisableCollider()
    {
        fistCollider.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        other.gameObject.SendMessage("OnHitPunched", transform.position, SendMessageOptions.DontRequireReceiver);
    }
}
