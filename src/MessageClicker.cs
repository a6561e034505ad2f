/*
 * Fades an Image in to its upper alpha when enabled, then pulses it between a lower and upper
 * alpha forever using DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageClicker : MonoBehaviour
{
    Image image;
    Sequence pulse;
    Tweener fadeIn;

    public float fadeInTime = 0.165f;
    public float pulseTime = 0.33f;
    public float minPulseAlpha = 0.45f;
    public float maxPulseAlpha = 0.8f;

    void OnEnable()
    {
        image = GetComponent<Image>();

        // Alpha starts at zero so each enable replays the fade-in from fully transparent.
        Color c = image.color;
        c.a = 0;
        image.color = c;

        fadeIn = image.DOFade(maxPulseAlpha, fadeInTime).OnComplete(() =>
        {
            pulse = DOTween.Sequence();
            // Each half of the pulse takes half of pulseTime, so 0.33 gives one full down-and-up
            // cycle every 0.33 seconds.
            pulse.Append(image.DOFade(minPulseAlpha, pulseTime / 2));
            pulse.Append(image.DOFade(maxPulseAlpha, pulseTime / 2));
            pulse.SetLoops(-1);
        });
    }

    // The pulse loops forever, so it is killed rather than completed.
    void OnDisable()
    {
        fadeIn.Kill();
        // The pulse exists only after the fade-in has completed, so it can still be null here.
        if (pulse != null)
            pulse.Kill();
    }
}
