// Stand-in for the SteamVR plugin (Valve.VR, the OpenVR API): the button ids and texture bounds the scripts name.
namespace Valve.VR
{
    public enum EVRButtonId
    {
        k_EButton_SteamVR_Touchpad = 32,
        k_EButton_SteamVR_Trigger = 33
    }

    public struct VRTextureBounds_t
    {
        public float uMin, vMin, uMax, vMax;
    }
}
