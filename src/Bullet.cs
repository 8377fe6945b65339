using UnityEngine;

/// <summary>
/// Flies straight along its forward. The first thing it hits gets the sparks and ends it; one that
/// hits nothing is gone after lifeTime.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 20f;
    public float lifeTime = 3f;
    public GameObject sparksPrefab;
    bool hit;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    void OnCollisionEnter(Collision col)
    {
        if (hit)
        {
            return;
        }
        hit = true;
        Instantiate(sparksPrefab, col.contacts[0].point, Quaternion.identity);
        Destroy(gameObject);
    }
}
