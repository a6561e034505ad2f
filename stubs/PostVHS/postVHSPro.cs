// Stand-in for the postVHSPro camera effect: the VHS settings src sets are kept; nothing is drawn.
// Written from its callers in src/ (CameraEffectsSystem, VHSOnGui).
using UnityEngine;

public class postVHSPro : MonoBehaviour
{
    public bool jitterHOn;
    public bool stretchOn;
    public bool twitchHOn;
    public float twitchHFreq = 1f;
    public bool twitchVOn;
    public float twitchVFreq = 1f;
    public bool lineNoiseOn;
    public float lineNoiseAmount = 1f;
    public float lineNoiseSpeed = 1f;
    public bool tapeNoiseOn;
    public float tapeNoiseTH = 0.85f;
    public float tapeNoiseSpeed = 1f;
    public bool feedbackOn;
}
