using UnityEngine;
using DG.Tweening;

/// <summary>
/// The HUD score number on this object's TextMesh, set at once or counted up.
/// </summary>
public class ScoreCounterGraphic : MonoBehaviour
{
    int shownPoints;

    public void SetPoints(int points)
    {
        DOTween.Kill(this);
        ShowPoints(points);
    }

    /// <summary>
    /// Counts from the shown number; a new call stops the count still running.
    /// </summary>
    public void DOScoreCount(int toPoints, float duration)
    {
        DOTween.Kill(this);
        DOTween.To(() => shownPoints, x => shownPoints = x, toPoints, duration).OnUpdate(() => ShowPoints(shownPoints)).SetId(this);
    }

    void ShowPoints(int points)
    {
        shownPoints = points;
        GetComponent<TextMesh>().text = points.ToString();
    }
}
