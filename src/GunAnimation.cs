/*
 * Plays the gun's fire and recharge visuals: two shells that darken and drop then rise and regain
 * color, two barrel glow strips whose texture offset scrolls, and a barrel kick. Start calls Init
 * to record the shells' rest heights, which Fire and Charge use as their baseline. Fire darkens
 * and drops the shells, scrolls the glow, kicks the barrel and schedules Charge after
 * 0.4*animationTime. The right shell always trails the left by shellRightDelay.
 */
using UnityEngine;
using DG.Tweening;

public class GunAnimation : MonoBehaviour {

    public GameObject barrelGlowLeft;
    public GameObject barrelGlowRight;
    public GameObject shellLeft;
    public GameObject shellRight;
    public Color glowColor;
    public Color ShellColor;
    /// <summary>
    /// Grows by 0.5 in both Fire and Charge, so each shot scrolls the glow by 1 in total and the
    /// value keeps accumulating.
    /// </summary>
    float offset = 0.5f;

    Vector3 shellLeftBasePos;
    Vector3 shellRightBasePos;
    public float shellShotOffsetY = -0.04f;

    public Transform barrel;

    public float animationTime = 1.0f;

    float shellRightDelay = 0.04f;
    // Use this for initialization
    public void Init() {
        shellLeftBasePos = shellLeft.transform.localPosition;
        shellRightBasePos = shellRight.transform.localPosition;
    }

    public void Fire() {
        shellLeft.GetComponent<Renderer>().material.DOColor(Color.black, animationTime * 0.3f);
        shellRight.GetComponent<Renderer>().material.DOColor(Color.black, animationTime * 0.3f).SetDelay(shellRightDelay);
        // Shells drop by shellShotOffsetY from their rest height; with the default -0.04 they sink
        // 0.04 units.
        shellLeft.transform.DOLocalMoveY(shellLeftBasePos.y + shellShotOffsetY, animationTime*0.2f);
        shellRight.transform.DOLocalMoveY(shellRightBasePos.y + shellShotOffsetY, animationTime * 0.2f).SetDelay(shellRightDelay);

        offset += 0.5f;
        barrelGlowLeft.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.4f * animationTime);
        barrelGlowRight.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.4f * animationTime);

        // The barrel kicks to local y 0.1 in 0.1 s, then BarrelBack returns it to 0 over 0.5 s.
        barrel.DOLocalMoveY(0.1f, 0.1f).OnComplete(BarrelBack);
        DOVirtual.DelayedCall(0.4f * animationTime, Charge);
    }

    void BarrelBack() {
        barrel.DOLocalMoveY(0.0f, 0.5f);
    }

    public void Charge() {
        // OutBack overshoots slightly before settling the shells back at their rest height.
        shellLeft.transform.DOLocalMoveY(shellLeftBasePos.y, 0.4f * animationTime).SetEase(Ease.OutBack);
        shellRight.transform.DOLocalMoveY(shellRightBasePos.y, 0.4f * animationTime).SetEase(Ease.OutBack).SetDelay(shellRightDelay);

        shellLeft.GetComponent<Renderer>().material.DOColor(ShellColor, "_Color", 0.4f * animationTime);
        shellRight.GetComponent<Renderer>().material.DOColor(ShellColor, "_Color", 0.4f * animationTime).SetDelay(shellRightDelay);
        offset += 0.5f;
        barrelGlowLeft.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.9f * animationTime);
        barrelGlowRight.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.9f * animationTime);
    }

    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
