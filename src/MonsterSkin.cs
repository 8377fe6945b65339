/*
 * Plays the monster's death dissolve on the body renderer's material slots 0, 1 and 2 (backface,
 * inner, skin). On MonsterBrain's OnDeath, backface and skin fade out over one second while the
 * inner material fades in and its _Cutoff rises from 0 to 1 over two seconds. OnEnable resets all
 * three with zero-duration tweens, so a pooled monster reappears whole.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterSkin : MonoBehaviour
{
	public SkinnedMeshRenderer bodyRenderer;

	Material backfaceMaterial;

	Material innerMaterial;
	Material skinMaterial;

	public float HeightmapTravelX = 0.3f;

	public float fragmentHeight = 0.02f;
	public float explodeHeight = 0.08f;

	// Use this for initialization
	void Start ()
	{
		MonsterBrain brain = GetComponent<MonsterBrain>();
		brain.OnDeath += () => AnimateDeath(brain.dieTime);
	}

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		if (backfaceMaterial == null)
			backfaceMaterial = bodyRenderer.materials[0];

		if (innerMaterial == null)
			innerMaterial = bodyRenderer.materials[1];

		if (skinMaterial == null)
			skinMaterial = bodyRenderer.materials[2];

		innerMaterial.DOFloat(0, "_Cutoff", 0);
		innerMaterial.DOFade(0, 0);
		skinMaterial.DOFade(1, 0);
		innerMaterial.DOOffset(new Vector2(0,0), 0);

		backfaceMaterial.DOFade(1, 0);
	}


	public void EyesOn()
	{
	}

	public void EyesOff()
	{
	}

	public void AnimateDeath(float duration)
	{
		backfaceMaterial.DOFade(0, "_Color", 1);

		skinMaterial.DOFade(0, "_Color", 1).SetEase(Ease.InOutExpo).SetDelay(0);


		innerMaterial.DOFade(1, 0.3f).SetEase(Ease.InExpo);
		innerMaterial.DOFloat(1f, "_Cutoff", 2).SetDelay(0).SetEase(Ease.Linear);
	}

	public void Reset()
	{
	}


	
	// Update is called once per frame
	void Update () {
	
	}
}
