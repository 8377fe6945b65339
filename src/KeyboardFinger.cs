/*
 * A fingertip trigger that keeps track of one hovered keyboard key. Entering a "Letter" collider
 * activates that key, deactivates the previous one and sends a haptic pulse. Leaving the key
 * clears it again. While a key is hovered, a trigger touch-down on the tracked controller commits
 * that key.
 */
using UnityEngine;

public class KeyboardFinger : MonoBehaviour
{
    private KeyboardButtonController activeButton;
    public SteamVR_TrackedObject trackedObj;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Polls only while a key is hovered and the tracked controller object is active.
        if (activeButton != null && trackedObj != null && trackedObj.gameObject.active)
        {
            var device = SteamVR_Controller.Input((int)trackedObj.index);
            // GetTouchDown is true only on the frame the touch begins, so holding the trigger
            // commits one letter, not one per frame.
            if (device.GetTouchDown(SteamVR_Controller.ButtonMask.Trigger))
            {
                activeButton.CommitLetter();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Letter")
        {
            // Sliding onto a new key shrinks the old one, so only one key stays enlarged.
            if (activeButton != null && activeButton.gameObject != other.gameObject)
            {
                activeButton.DeactivateButton();
            }
            other.GetComponent<KeyboardButtonController>().ActivateButton();
            activeButton = other.GetComponent<KeyboardButtonController>();
            SteamVR_Controller.Input((int)trackedObj.index).TriggerHapticPulse(400);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Letter")
        {
            // The exited key is always shrunk, but activeButton is cleared only if it is that key.
            // Leaving an older key after entering a newer one keeps the newer one active.
            other.GetComponent<KeyboardButtonController>().DeactivateButton();
            if (activeButton != null && other.gameObject == activeButton.gameObject)
            {
                activeButton.DeactivateButton();
                activeButton = null;
            }
        }
    }
}
