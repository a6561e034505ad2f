// Stand-in for UnityEngine.XR: no XR device is ever present. Written from its callers in src/
// (CameraEffectsSystem).
namespace UnityEngine.XR
{
    public static class XRDevice
    {
        public static bool isPresent
        {
            get { return false; }
        }
    }
}
