/*
 * Drives timed camera post-effects: VHS noise, global fog, motion blur, image blur, field-of-view
 * shake and screen fades. Each timed effect uses the same pattern. Its public starter calls its
 * On...End helper, which stops any running coroutine of that kind and fires its pending callback.
 * The starter then stores the new callback and starts a coroutine. The coroutine lerps from the
 * current settings to the target, snaps to the target at the end, then fires and clears the
 * callback. Fades and flashes go to CameraFader, which calls OnFadeEnded when a fade finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.XR;

public class CameraEffectsSystem : MonoBehaviourSingleton<CameraEffectsSystem>
{
    System.Action fadeCallback;

    System.Action blurCallback;
    IEnumerator blurCoroutine;

    System.Action motionBlurCallback;
    IEnumerator motionBlurCoroutine;

    System.Action fogCallback;
    IEnumerator fogCorouitine;

    System.Action vhsCallback;
    IEnumerator vhsCoroutine;

    float flashTime;

    UnityStandardAssets.ImageEffects.BlurOptimized blur;
    UnityStandardAssets.ImageEffects.MotionBlur motionBlur;
    UnityStandardAssets.ImageEffects.GlobalFog fog;
    AmplifyColorEffect amplifyColor;
    postVHSPro vhs;

    public void Awake()
    {
        // Init runs again for every scene that loads, and once right away for the current scene.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Init(null);
        Init(null);

    }

    /// <summary>
    /// Finds the object named CameraMain and resets blur and fog to off with zero strength,
    /// including RenderSettings.fogDensity. If no such object exists, the cached components are
    /// left unchanged. MotionBlur is added with AddComponent on every call, not looked up, and
    /// MotionBlur later relies on this cached instance.
    /// </summary>
    public void Init(ES2Reader reader)
    {
        GameObject goCamera = GameObject.Find("CameraMain");

        if (goCamera == null)
            return;


        blur = goCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();     //만약 카메라에 붙어있지 않는다면?
        blur.blurIterations = 2;
        blur.blurSize = 0;
        blur.downsample = 0;
        blur.enabled = false;

        motionBlur = goCamera.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>();     //만약 카메라에 붙어있지 않는다면?
        motionBlur.blurAmount = 0;
        motionBlur.enabled = false;

        fog = goCamera.GetComponent<UnityStandardAssets.ImageEffects.GlobalFog>();
        fog.heightDensity = 0;
        RenderSettings.fogDensity = 0;
        fog.enabled = false;

    }

    /// <summary>
    /// Re-reads AmplifyColorEffect from Camera.main on each call and hands the target texture, time
    /// and callback straight to its BlendTo.
    /// </summary>
    public void SetAmplifyColorTexture(float time, Texture target, System.Action callback)
    {
        amplifyColor = Camera.main.GetComponent<AmplifyColorEffect>();
        amplifyColor.BlendTo(target, time, callback);
    }
    /// <summary>
    /// Each VHS toggle re-reads postVHSPro from Camera.main, so the flag lands on whichever camera
    /// is main at that moment.
    /// </summary>
    public void SetVHSTwitchHorizontal(bool value)
    {
        vhs = Camera.main.GetComponent<postVHSPro>();
        vhs.twitchHOn = value;
    }
    public void SetVHSTwitchVertical(bool value)
    {
        vhs = Camera.main.GetComponent<postVHSPro>();
        vhs.twitchVOn = value;
    }
    public void SetVHSStretchNoise(bool value)
    {
        vhs = Camera.main.GetComponent<postVHSPro>();
        vhs.stretchOn = value;
    }
    public void SetVHSLineNoise(bool value)
    {
        vhs = Camera.main.GetComponent<postVHSPro>();
        vhs.lineNoiseOn = value;
    }
    public void SetVHSLevel(float time, VHSLevel level, System.Action callback)
    {
        vhs = Camera.main.GetComponent<postVHSPro>();
        // Ending the previous change first fires its callback before the new one is stored, so an
        // interrupted caller still gets called back.
        OnVHSEnd();
        vhsCallback = callback;
        vhsCoroutine = VHSLevelChange(time, level);
        StartCoroutine(vhsCoroutine);
    }
    void OnVHSEnd()
    {
        if (vhsCoroutine != null)
            StopCoroutine(vhsCoroutine);

        if (vhsCallback != null)
        {
            vhsCallback();
            vhsCallback = null;
        }
    }
    /// <summary>
    /// All on/off switches are set at once from the level's integer value; only tapeNoiseTH is
    /// animated over time.
    /// </summary>
    IEnumerator VHSLevelChange(float time, VHSLevel level)
    {
        int levelNumber = (int) level;
        // When an XR device is present, horizontal jitter and line noise stay off at every level.
        bool isVR = XRDevice.isPresent;

        vhs.enabled = levelNumber > 0;

        vhs.jitterHOn = !isVR && levelNumber > 0;
        vhs.tapeNoiseOn = levelNumber > 0;
        vhs.stretchOn = levelNumber > 1;
        vhs.lineNoiseOn = !isVR && levelNumber > 1;

        // Level 3 gives lineNoiseSpeed 0.5 + 1 * 2 = 2.5. lineNoiseAmount uses integer division,
        // so level 3 gives 9 / 4 = 2 and level 1 gives 1 / 4 = 0.
        vhs.lineNoiseSpeed = 0.5f + (levelNumber - 2) * 2;
        vhs.lineNoiseAmount = (levelNumber) * (levelNumber) / 4;

        vhs.twitchHOn = levelNumber > 2;
        vhs.twitchHFreq = levelNumber == 4 ? 5 : 1;

        vhs.twitchVOn = levelNumber > 3;
        vhs.feedbackOn = levelNumber > 3;
        vhs.twitchVFreq = levelNumber == 4 ? 5 : 1;

        // The start value is whatever threshold is set now, so a change that interrupts another
        // one continues from where the earlier one stopped. The target falls as the level rises:
        // 0.85 by default, then 0.65, 0.45 and 0.25 for levels 2, 3 and 4.
        float sourceTapeNoise = vhs.tapeNoiseTH;
        float targetTapeNoise = 0.85f;

        if (levelNumber == 2)
        {
            targetTapeNoise = 0.65f;
        }

        if (levelNumber == 3)
        {
            targetTapeNoise = 0.45f;
        }

        if (levelNumber == 4)
        {
            targetTapeNoise = 0.25f;
        }

        // Level 1 gives a tape speed of 1.0 and level 4 gives 1.0 + 0.15 * 3 = 1.45.
        float targetTapeSpeed = 1.0f + 0.15f * (levelNumber - 1);

        vhs.tapeNoiseSpeed = targetTapeSpeed;

        // t counts down from time, so weight rises from 0 toward 1 by one frame's share per frame.
        // The last step usually stops short of 1, which is why the value is set to the target
        // after the loop.
        for (float t = time; t >= 0; t -= Time.deltaTime)
        {
            var weight = 1 - t / time;
            vhs.tapeNoiseTH = Mathf.Lerp(sourceTapeNoise, targetTapeNoise, weight);

            yield return null;
        }

        vhs.tapeNoiseTH = targetTapeNoise;

        if (vhsCallback != null)
        {
            vhsCallback();
            vhsCallback = null;
        }

        vhsCoroutine = null;
    }



    /// <summary>
    /// densityH drives RenderSettings.fogDensity and densityV drives GlobalFog.heightDensity. The
    /// component is re-read from Camera.main on each call.
    /// </summary>
    public void Fog(float time, Color color, float density, float densityV, System.Action callback)
    {
        fog = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.GlobalFog>();
        OnFogEnd();
        fogCallback = callback;
        fogCorouitine = FogChange(time, color, density, densityV);
        StartCoroutine(fogCorouitine);
    }

    void OnFogEnd()
    {
        if (fogCorouitine != null)
            StopCoroutine(fogCorouitine);

        if (fogCallback != null)
        {
            fogCallback();
            fogCallback = null;
        }
    }



    /// <summary>
    /// Enables the fog, then blends fog colour, density and heightDensity from their current
    /// RenderSettings and component values, so a new change picks up where an interrupted one
    /// stopped.
    /// </summary>
    IEnumerator FogChange(float time, Color color, float densityH, float densityV)
    {
        fog.enabled = true;

        Color startColor = RenderSettings.fogColor;
        float startDensityH = RenderSettings.fogDensity;
        float startDensityV = fog.heightDensity;

        for (float t = time; t >= 0; t -= Time.deltaTime)
        {
            var weight = 1 - t / time;
            RenderSettings.fogColor = Color.Lerp(startColor, color, weight);
            RenderSettings.fogDensity = Mathf.Lerp(startDensityH, densityH, weight);
            fog.heightDensity = Mathf.Lerp(startDensityV, densityV, weight);

            yield return null;
        }

        RenderSettings.fogColor = color;
        RenderSettings.fogDensity = densityH;
        fog.heightDensity = densityV;

        // The fog is switched off only when the final horizontal density is exactly zero. Any
        // other value leaves it enabled.
        if (densityH == 0)
            fog.enabled = false;

        if (fogCallback != null)
        {
            fogCallback();
            fogCallback = null;
        }

        fogCorouitine = null;
    }

    /// <summary>
    /// Unlike the other starters, this one does not re-read the component. It uses the MotionBlur
    /// that Init added, so it depends on Init having found CameraMain.
    /// </summary>
    public void MotionBlur(float time, float strength, Action callback)
    {
        OnMotionBlurEnded();

        motionBlurCallback = callback;
        motionBlurCoroutine = MotionBlurChange(time, strength);
        StartCoroutine(motionBlurCoroutine);
    }

    void OnMotionBlurEnded()
    {
        if (motionBlurCoroutine != null)
            StopCoroutine(motionBlurCoroutine);

        if (motionBlurCallback != null)
        {
            motionBlurCallback();
            motionBlurCallback = null;
        }
    }

    IEnumerator MotionBlurChange(float time, float strength)
    {
        motionBlur.enabled = true;

        float startBlur = motionBlur.blurAmount;

        for (float t = time; t >= 0; t -= Time.deltaTime)
        {
            var weight = 1 - t / time;
            motionBlur.blurAmount = Mathf.Lerp(startBlur, strength, weight);

            yield return null;
        }

        motionBlur.blurAmount = strength;

        // A strength of 0 ends with the effect disabled; any other strength leaves it enabled at
        // that amount.
        if (strength == 0)
            motionBlur.enabled = false;

        if (motionBlurCallback != null)
        {
            motionBlurCallback();
            motionBlurCallback = null;
        }

        motionBlurCoroutine = null;
    }

    /// <summary>
    /// BlurOut ramps toward heavy blur (3 iterations, size 5, downsample 2). BlurIn ramps all three
    /// to 0 and then disables the effect.
    /// </summary>
    public void BlurOut(float time, System.Action callback)
    {
        blur = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        OnBlurEnded();

        blurCallback = callback;
        blurCoroutine = BlurChange(time, false);
        StartCoroutine(blurCoroutine);
    }

    public void BlurIn(float time, System.Action callback)
    {
        blur = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        OnBlurEnded();

        blurCallback = callback;
        blurCoroutine = BlurChange(time, true);
        StartCoroutine(blurCoroutine);
    }

    void OnBlurEnded()
    {
        if (blurCoroutine != null)
            StopCoroutine(blurCoroutine);

        if (blurCallback != null)
        {
            blurCallback();
            blurCallback = null;
        }
    }

    /// <summary>
    /// Iterations and downsample are integers on the component, so they are lerped as floats and
    /// rounded each frame. For example, going out from 0, iterations step to 1, 2 and 3 near
    /// weights 0.17, 0.5 and 0.83.
    /// </summary>
    IEnumerator BlurChange(float time, bool isIn)
    {
        blur.enabled = true;

        float startIterations = blur.blurIterations;
        float startSize = blur.blurSize;
        float startDownsample = blur.downsample;

        float endIterations = isIn ? 0 : 3;
        float endSize = isIn ? 0 : 5;
        float endDownsample = isIn ? 0 : 2;

        for (float t = time; t >= 0; t -= Time.deltaTime)
        {
            var weight = 1 - t / time;
            blur.blurIterations = Mathf.RoundToInt(Mathf.Lerp(startIterations, endIterations, weight));
            blur.blurSize = Mathf.Lerp(startSize, endSize, weight);
            blur.downsample = Mathf.RoundToInt(Mathf.Lerp(startDownsample, endDownsample, weight));

            yield return null;
        }

        blur.blurIterations = (int)endIterations;
        blur.blurSize = endSize;
        blur.downsample = (int)endDownsample;

        if (isIn)
            blur.enabled = false;

        if (blurCallback != null)
        {
            blurCallback();
            blurCallback = null;
        }

        blurCoroutine = null;
    }



    /// <summary>
    /// A coroutine the caller must start itself. Every 1/frequency seconds it picks a random FOV
    /// within strength/2 of the starting value, for example 55 to 65 for FOV 60 and strength 10.
    /// Each frame it eases toward that target at rate deltaTime * frequency. The while loop
    /// consumes every interval a long frame spans, and the original FOV is restored at the end.
    /// </summary>
    public IEnumerator Shake(float strength, float frequency, float time, System.Action callback = null)
    {
        Debug.Log("Start shake");

        float interval = 1f / frequency;
        float intervalTimer = 0f;
        float originalFOV = Camera.main.fieldOfView;
        float targetFOV = UnityEngine.Random.Range(originalFOV - strength / 2f, originalFOV + strength / 2f);

        for (float t = time; t > 0; t -= Time.deltaTime)
        {
            intervalTimer += Time.deltaTime;
            while (intervalTimer > interval)
            {
                intervalTimer -= interval;
                targetFOV = UnityEngine.Random.Range(originalFOV - strength / 2f, originalFOV + strength / 2f);
            }

            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetFOV, Time.deltaTime * frequency);

            yield return null;
        }

        Debug.Log("End shake");

        Camera.main.fieldOfView = originalFOV;

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Splits the time in half: fade out to the colour over flashTime, then OnFlash fades back in
    /// over the same time. Only the second fade ends in OnFadeEnded, so the caller's callback fires
    /// once, at the very end.
    /// </summary>
    public void Flash(Color color, float time, System.Action callback)
    {
        // Firing any pending fade callback first keeps it from being lost when the stored callback
        // is replaced.
        OnFadeEnded();
        fadeCallback = callback;

        flashTime = time / 2f;

        CameraFader.Instance.StartAlphaFade(color, false, flashTime, 0, OnFlash);
    }

    public void OnFlash()
    {
        Debug.Log("Flash Fede Out End");
        CameraFader.Instance.StartAlphaFade(CameraFader.Instance.currentScreenOverlayColor, true, flashTime, 0, OnFadeEnded);
    }

    public void FadeOut(Color color, float time, System.Action callback)
    {
        OnFadeEnded();
        fadeCallback = callback;
        CameraFader.Instance.StartAlphaFade(color, false, time, 0, OnFadeEnded);
    }

    public void FadeIn(float time, System.Action callback)
    {
        OnFadeEnded();
        fadeCallback = callback;
        // Fades in from the overlay colour currently shown, so an earlier fade's colour is kept
        // while its alpha falls to 0.
        CameraFader.Instance.StartAlphaFade(CameraFader.Instance.currentScreenOverlayColor, true, time, 0, OnFadeEnded);
    }

    /// <summary>
    /// Public because CameraFader calls it back when a fade finishes. It fires the stored callback,
    /// then clears it.
    /// </summary>
    public void OnFadeEnded()
    {
        if (fadeCallback != null)
        {
            fadeCallback();
            fadeCallback = null;
        }
    }
}
