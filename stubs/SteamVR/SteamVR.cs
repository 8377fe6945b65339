// Stand-in for the SteamVR plugin (SteamVR, SteamVR_Utils): the headset's eye poses, which the host sets.
using UnityEngine;

public class SteamVR
{
    static SteamVR _instance;

    public static SteamVR instance
    {
        get { return _instance ?? (_instance = new SteamVR()); }
    }

    public SteamVR_Utils.RigidTransform[] eyes =
    {
        new SteamVR_Utils.RigidTransform { pos = new Vector3(-0.032f, 0, 0), rot = Quaternion.identity },
        new SteamVR_Utils.RigidTransform { pos = new Vector3(0.032f, 0, 0), rot = Quaternion.identity }
    };

    internal static void HostReset()
    {
        _instance = null;
    }
}

public static class SteamVR_Utils
{
    public struct RigidTransform
    {
        public Vector3 pos;
        public Quaternion rot;
    }
}
