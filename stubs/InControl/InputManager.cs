// Stand-in for InControl's InputManager and InputDevice: no controller is ever attached, so the
// active device is the null device. Written from its callers in src/.
using System;
using UnityEngine;

namespace InControl
{
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None");

        public string Name { get; protected set; }

        public InputDevice(string name)
        {
            Name = name;
        }

        public void Vibrate(float leftMotor, float rightMotor) { }

        public void StopVibration() { }
    }

    public static class InputManager
    {
        public static event Action<InputDevice> OnActiveDeviceChanged;

        public static InputDevice ActiveDevice { get { return InputDevice.Null; } }

        // Frame on which ClearInputState was last called; every action reads as idle for the rest of it.
        internal static int clearedFrame = -1;

        public static void ClearInputState()
        {
            clearedFrame = Time.frameCount;
        }
    }
}
