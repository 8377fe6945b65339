/*
 * Chooses one of three playback setups and keeps a static instance that other scripts use to find
 * the active camera. Start first deactivates the cinema camera, the debug camera, the cinema
 * object and the level control. It then turns on what the chosen mode needs and activates that
 * mode's rig. Only VR activates levelControl, so level play runs only in that mode. The two
 * getters map the mode to a rig object and a camera transform.
 */
using UnityEngine;

public class MainController : MonoBehaviour
{
    public enum PlayBackType
    {
        VR,
        CINEMA,
        DEBUG
    }
    public GameObject camera_vr;
    public Transform camera_vr_head;
    public GameObject camera_cine;
    public GameObject camera_debug;
    public GameObject levelControl;
    public GameObject cinema;
    public PlayBackType playbackType = PlayBackType.DEBUG;
    /// <summary>
    /// Assigned before levelControl is activated, so scripts on that object can use instance in
    /// their own Start.
    /// </summary>
    static MainController _instance;
    public static MainController instance
    {
        get { return _instance; }
    }

    // Use this for initialization
    void Start()
    {
        _instance = this;
        camera_cine.SetActive(false);
        camera_debug.SetActive(false);
        cinema.SetActive(false);
        levelControl.SetActive(false);

        // In VR, camera_vr is never deactivated, and it also stays on as the active rig.
        if (playbackType == PlayBackType.VR)
        {
            levelControl.SetActive(true);
        }

        if (playbackType == PlayBackType.CINEMA)
        {
            camera_vr.SetActive(false);
            cinema.SetActive(true);
        }

        if (playbackType == PlayBackType.DEBUG)
        {
            camera_vr.SetActive(false);
        }
        // Activates whichever rig GetActiveCameraRig returns; in cinema and debug modes that is a
        // camera turned off a few lines earlier.
        GetActiveCameraRig().SetActive(true);
    }

    public GameObject GetActiveCameraRig()
    {
        switch (playbackType)
        {
            case PlayBackType.VR:
                return camera_vr;
            case PlayBackType.CINEMA:
                return camera_cine;
            case PlayBackType.DEBUG:
                return camera_debug;
            default:
                return camera_debug;
        }
    }

    /// <summary>
    /// In VR it returns the tracked head rather than the rig root; the other modes return their
    /// rig's own transform.
    /// </summary>
    public Transform GetActiveCameraTransform()
    {
        switch (playbackType)
        {
            case PlayBackType.VR:
                return camera_vr_head;
            case PlayBackType.CINEMA:
                return camera_cine.transform;
            case PlayBackType.DEBUG:
                return camera_debug.transform;
            default:
                return camera_debug.transform;

        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
