using UnityEngine;

/// <summary>
/// Holds its level's dorito. Picking the dorito up ends the level this spawner sits under.
/// </summary>
public class DoritoSpawner : MonoBehaviour
{
    public GameObject doritoPrefab;
    GameObject dorito;

    void Start()
    {
        // A scene controller's Init may already have made one.
        if (dorito == null)
        {
            Reset();
        }
    }

    /// <summary>
    /// Replaces the current dorito with a fresh one from the prefab.
    /// </summary>
    public void Reset()
    {
        if (dorito != null)
        {
            Destroy(dorito);
        }
        dorito = Instantiate(doritoPrefab, transform.position, transform.rotation) as GameObject;
        dorito.transform.parent = transform;
        dorito.GetComponent<Dorito>().OnPickedUp = OnDoritoPickedUp;
    }

    void OnDoritoPickedUp(GameObject pickedUp)
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            LevelPoint level = t.GetComponent<LevelPoint>();
            if (level != null)
            {
                level.OnLevelEnd();
                return;
            }
        }
    }
}
