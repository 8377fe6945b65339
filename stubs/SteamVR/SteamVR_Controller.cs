// Stand-in for the SteamVR plugin (SteamVR_Controller): controller devices whose trigger touch and motion the host sets.
using System.Collections.Generic;
using UnityEngine;

public class SteamVR_Controller
{
    public class ButtonMask
    {
        public const ulong Trigger = 1ul << (int)Valve.VR.EVRButtonId.k_EButton_SteamVR_Trigger;
    }

    public class Device
    {
        public Vector3 velocity, angularVelocity;
        public List<ushort> pulses = new List<ushort>();

        // Frames in which the touch begins and ends, in turn; a host call takes effect in the next frame at the earliest.
        List<int> changes = new List<int>();

        void Change(bool press)
        {
            if ((changes.Count % 2 == 1) == press) return;
            int frame = Time.frameCount + 1;
            if (changes.Count > 0) frame = Mathf.Max(frame, changes[changes.Count - 1] + 1);
            changes.Add(frame);
        }

        public void HostPress() { Change(true); }
        public void HostRelease() { Change(false); }

        bool ChangesNow(int parity)
        {
            int i = changes.IndexOf(Time.frameCount);
            return i >= 0 && i % 2 == parity;
        }

        public bool GetTouchDown(ulong buttonMask)
        {
            return (buttonMask & ButtonMask.Trigger) != 0 && ChangesNow(0);
        }

        public bool GetTouch(ulong buttonMask)
        {
            return (buttonMask & ButtonMask.Trigger) != 0 && changes.FindAll(f => f <= Time.frameCount).Count % 2 == 1;
        }

        public bool GetTouchUp(ulong buttonMask)
        {
            return (buttonMask & ButtonMask.Trigger) != 0 && ChangesNow(1);
        }

        public void TriggerHapticPulse(ushort durationMicroSec = 500, Valve.VR.EVRButtonId buttonId = Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad)
        {
            pulses.Add(durationMicroSec);
        }
    }

    static Dictionary<int, Device> devices = new Dictionary<int, Device>();

    public static Device Input(int deviceIndex)
    {
        Device device;
        if (!devices.TryGetValue(deviceIndex, out device))
            devices[deviceIndex] = device = new Device();
        return device;
    }

    // Host: forgets every device, tracked camera stream and the SteamVR instance, for a fresh run.
    public static void HostReset()
    {
        devices.Clear();
        SteamVR_TrackedCamera.HostReset();
        SteamVR.HostReset();
    }
}
