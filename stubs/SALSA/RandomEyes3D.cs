// Stand-in for SALSA with RandomEyes (CrazyMinnow.SALSA): RandomEyes3D keeps the custom shape
// (emotion blend shape) last set; nothing is animated. Written from its callers in src/.
using UnityEngine;

namespace CrazyMinnow.SALSA
{
    public class RandomEyes3D : MonoBehaviour
    {
        // Name of the custom shape that is on now, or null.
        public string currentCustomShape;

        public void SetCustomShape(string shapeName)
        {
            currentCustomShape = shapeName;
        }
    }
}
