// Stand-in for the SteamVR plugin (SteamVR_TrackedObject): the tracked device a controller object follows.
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
    public enum EIndex
    {
        None = -1, Hmd = 0, Device1, Device2, Device3, Device4, Device5, Device6, Device7, Device8,
        Device9, Device10, Device11, Device12, Device13, Device14, Device15
    }

    public EIndex index;
    public Transform origin;
}
