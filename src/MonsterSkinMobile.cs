using UnityEngine;
using DG.Tweening;

public class MonsterSkinMobile : MonoBehaviour
{
	public SkinnedMeshRenderer bodyRenderer;



	public Material innerMaterial;
	public Material skinMaterial;
	Material deathMaterial;

	// Use this for initialization
	void Start ()
	{
		// Subscribed in Start, which runs once, so the handler is added only one time per
		// component.
		GetComponent<MonsterBrain>().OnDeath += AnimateDeath;
	}

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		bodyRenderer.material = skinMaterial;

	}




	public void AnimateDeath()
	{

		// One copy of the inner material per monster, made at its first death and reused, so
		// changing the cutoff does not touch other monsters sharing the asset.
		if (deathMaterial == null) deathMaterial = new Material(innerMaterial);
		bodyRenderer.material = deathMaterial;

		deathMaterial.DOFloat(0, "_Cutoff", 0);
		deathMaterial.DOFloat(1f, "_Cutoff", 2).SetDelay(0).SetEase(Ease.Linear);
	}


	// Update is called once per frame
	void Update () {

	}
}
