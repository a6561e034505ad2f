// Stand-in for Amplify Color's camera effect: BlendTo blends towards a target LUT texture over
// time (scaled) in Update, then makes it the LUT and calls back. Nothing is drawn.
// Written from its callers in src/ (CameraEffectsSystem).
using System;
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
    public Texture LutBlendTexture;
    // 0..1 progress of the blend from LutTexture to LutBlendTexture.
    public float BlendAmount;

    bool blending;
    float blendTime;
    Action onFinishBlend;

    // A new blend replaces the running one without calling its callback.
    public void BlendTo(Texture blendTargetLUT, float blendTimeInSec, Action onFinishBlend)
    {
        LutBlendTexture = blendTargetLUT;
        BlendAmount = 0f;
        blendTime = blendTimeInSec;
        this.onFinishBlend = onFinishBlend;
        blending = true;
    }

    void Update()
    {
        if (!blending)
            return;
        BlendAmount = blendTime > 0f ? Mathf.Clamp01(BlendAmount + Time.deltaTime / blendTime) : 1f;
        if (BlendAmount < 1f)
            return;
        LutTexture = LutBlendTexture;
        LutBlendTexture = null;
        BlendAmount = 0f;
        blending = false;
        var callback = onFinishBlend;
        onFinishBlend = null;
        if (callback != null)
            callback();
    }
}
