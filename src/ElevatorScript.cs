using UnityEngine;
using DG.Tweening;

/// <summary>
/// A platform that Move carries up by moveBy over duration; Reset puts it back where it started.
/// </summary>
public class ElevatorScript : MonoBehaviour
{
    public Vector3 moveBy = new Vector3(0, 10, 0);
    public float duration = 10f;
    Vector3 startPos;

    void Awake()
    {
        startPos = transform.localPosition;
    }

    public void Move()
    {
        transform.DOLocalMove(startPos + moveBy, duration).SetEase(Ease.InOutSine);
    }

    public void Reset()
    {
        transform.DOKill(false);
        transform.localPosition = startPos;
    }
}
