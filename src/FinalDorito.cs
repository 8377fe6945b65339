/*
 * Crumbles this chip when picked up, pulling it toward the player's camera while its chunks spin
 * out and then shrink. A trigger hit from a Hand or Player tag sets a faster, larger animation,
 * fixes the target from the camera rig and camera positions, disables the sphere collider, raises
 * OnPickedUp and calls Crumble. Crumble runs once, guarded by crumbled: it shows the chunks, plays
 * a random crumble clip and starts the whirlwind, and from then on Update eases the chip toward
 * the target. The whirlwind hangs each chunk under a spinning empty parent, and after a delay
 * scaled by animationSpeedFactor EatTheChippys shrinks and recolors them.
 */
using UnityEngine;
using DG.Tweening;

public class FinalDorito : Dorito {

    /// <summary>
    /// Takes z from the camera rig but x and y from the active camera.
    /// </summary>
    Vector3 _pickupTargetPos;

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Hand" || other.tag == "Player") {
            animationSpeedFactor = 10;
            _pickupTargetPos = MainController.instance.GetActiveCameraRig().transform.position;
            _pickupTargetPos.y = MainController.instance.GetActiveCameraTransform().position.y;
            _pickupTargetPos.x = MainController.instance.GetActiveCameraTransform().position.x;
            animationScale = 3;
            // Disabling the collider stops repeat triggers from this chip.
            GetComponent<SphereCollider>().enabled = false;
            if (OnPickedUp != null) {
                OnPickedUp(this.gameObject);
            }
            Crumble();
        }
    }

    protected override void Crumble() {
        if (crumbled) {
            return;
        }

        ShowChunks();


        crumbled = true;

        // grabOffset starts as the gap from chip to target and tweens to zero over 0.5 s.
        grabOffset = _pickupTargetPos - this.transform.position;
        DOTween.To(()=>grabOffset, x => grabOffset = x, Vector3.zero, 0.5f);
    
        source.volume = 1.0f;

        // Random index: the integer Range gives 0..Length-1.
        source.PlayOneShot(crumbleClips[Random.Range(0, crumbleClips.Length)]);

        DoWhirlWind();
    }

    /// <summary>
    /// Kills tweens targeting the chunk and its spinning parent, so a picked part is no longer
    /// moved.
    /// </summary>
    void OnPartPickedUp(Transform chunk) {
        DOTween.Kill(chunk.parent);
        DOTween.Kill(chunk);
    }

    protected override void DoWhirlWind() {

        foreach (Transform chunk in chunks) {
            // The root and the big chip sit in chunks but are not flung.
            if (chunk == transform || chunk == bigDorito) {
                continue;
            }

            chunk.GetComponent<doritoFinalPart>().OnPickedUp = OnPartPickedUp;
            float rot = Random.value;
            GameObject parent = new GameObject();
            parent.transform.parent = transform;
            parent.transform.localPosition = Vector3.zero;
            parent.transform.localRotation = Quaternion.identity;
            
            // Adds a Y spin of 180 to 450 degrees plus animationSpeedFactor*10; with factor 10
            // that is 280 to 550 degrees over 9 s.
            parent.transform.DOLocalRotate(new Vector3(0.0f, Random.value * 270 + 180 + (animationSpeedFactor*10), 0.0f), 0.9f*animationSpeedFactor, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine);

            chunk.parent = parent.transform;
            // moveTime serves as the horizontal radius: with animationScale 3 it is 0.9 to 1.5, so
            // each chunk lands that far from the parent origin in a random direction, with y
            // within ±0.3.
            float moveTime = Random.value * (0.2f * animationScale) + (0.3f*animationScale);
            float angle = Random.value * 360 * Mathf.Deg2Rad;
            float moveX = Mathf.Sin(angle) * moveTime;
            float moveZ = Mathf.Cos(angle) * moveTime;
            

            Sequence s = DOTween.Sequence();
            Vector3 targetPos = new Vector3(moveX, Random.Range(-0.1f * animationScale, 0.1f * animationScale), moveZ);
            
            s.Append(chunk.DOLocalMove(targetPos, 0.4f).SetEase(Ease.InOutSine));
            s.Play();
            
        }

        // With animationSpeedFactor 10 the chunks start shrinking after 5.5 s.
        DOVirtual.DelayedCall(0.55f * animationSpeedFactor, this.EatTheChippys);
    }
    protected override void EatTheChippys() {
        // Starts at 1, leaving chunks[0] alone; each index adds 0.02 s, so chunk 10 starts 0.2 s
        // late.
        for (int i = 1; i < chunks.Length; i++) {
            chunks[i].DOScale(Vector3.zero, 2.0f).SetEase(Ease.InBack).SetDelay(i * 0.02f);
            
            Sequence s = DOTween.Sequence();
            Material mat = chunks[i].GetComponent<Renderer>().material;
            s.Append(mat.DOColor(glowColor1, "_Color", 0.3f).SetEase(Ease.Linear));
            s.Append(mat.DOColor(glowColor2, "_EmissionColor", 0.4f).SetEase(Ease.Linear));
            s.SetDelay(i*0.02f);
            s.Play();
        }
    }


    // Update is called once per frame
    void Update () {
        if (crumbled) {
            // Using deltaTime as t closes about 1/60 of the remaining gap per frame at 60 fps,
            // slowing as the chip nears the target.
            transform.position = Vector3.Slerp(transform.position, _pickupTargetPos, Time.deltaTime);
        }
	}
}
