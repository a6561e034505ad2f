// Stand-in for Unity Standard Assets' image effects (UnityStandardAssets.ImageEffects): the
// components keep their settings; nothing is drawn. Written from its callers in src/.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public int downsample = 1;
        public float blurSize = 3.0f;
        public int blurIterations = 2;
    }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount = 0.8f;
    }

    public class GlobalFog : MonoBehaviour
    {
        public float heightDensity = 2.0f;
    }
}
