// Stand-in for the SteamVR plugin (SteamVR_TrackedCamera): the headset camera's video streams, whose frames the host hands in.
using System.Collections.Generic;
using UnityEngine;

public class SteamVR_TrackedCamera
{
    public class VideoStreamTexture
    {
        public bool hasCamera, hasTracking;
        public Texture2D texture;
        public Valve.VR.VRTextureBounds_t frameBounds;
        public SteamVR_Utils.RigidTransform transform = new SteamVR_Utils.RigidTransform { rot = Quaternion.identity };
        public ulong refCount { get; private set; }

        /// <summary>
        /// This only counts. Unlike SteamVR, it opens no camera stream, so texture changes only
        /// when the host sets it.
        /// </summary>
        public ulong Acquire()
        {
            return ++refCount;
        }

        public ulong Release()
        {
            if (refCount > 0) refCount--;
            return refCount;
        }
    }

    static Dictionary<bool, VideoStreamTexture> sources = new Dictionary<bool, VideoStreamTexture>();

    public static VideoStreamTexture Source(bool undistorted)
    {
        VideoStreamTexture source;
        if (!sources.TryGetValue(undistorted, out source))
            sources[undistorted] = source = new VideoStreamTexture();
        return source;
    }

    internal static void HostReset()
    {
        sources.Clear();
    }
}
