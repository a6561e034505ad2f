/*
 * Plays a layered fade, shake and slide effect on three images with DOTween, scaled by a
 * ChangeSize level. Awake hides all three. Each ShowFate call resets their alpha and scale, fades
 * each to 0.66 alpha, holds, fades it out and deactivates it. Meanwhile all three shake and the
 * cyan and magenta layers slide apart horizontally. Major changes add delayed scale and position
 * punches on the main image. All tweens run in parallel as separate sequences, and the local
 * mainSeq only holds the latest one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GUIPanelFate : MonoBehaviour
{
    public enum ChangeSize{
        MinorChange,
        ModerateChange,
        MajorChange
    }
    
    [SerializeField] public Image main;
    [SerializeField] public Image cyan, magenta;

    /// <summary>
    /// Every image starts fully transparent and inactive, so nothing shows until ShowFate fades it
    /// in.
    /// </summary>
    public void Awake() {
        Color color = main.color;
        color.a = 0;
        main.color = color;
        main.gameObject.SetActive(false);

        color = cyan.color;
        color.a = 0;
        cyan.color = color;
        cyan.gameObject.SetActive(false);

        color = magenta.color;
        color.a = 0;
        magenta.color = color;
        magenta.gameObject.SetActive(false);
    }

    // Major changes are done through punches, slides and shakes from the first panel to signify that "something major happened"
    public void ShowFate(ChangeSize changeSize) {
        // Minor uses a time scale of 0.75, shake 1 and slide 6; Moderate 1, 3 and 18; Major 1.5, 9
        // and 69. For Moderate each image fades in over 0.5 s, holds 1.5 s and fades out over 0.5
        // s, 2.5 s in all.
        float shakeStrength = 1, shakeStrengthMod = 1, timeMod = 1;

        switch (changeSize) {
            case ChangeSize.MinorChange:
                timeMod = .75f;
                shakeStrength = 1;
                shakeStrengthMod = 6;
                break;
            case ChangeSize.ModerateChange:
                timeMod = 1;
                shakeStrength = 3;
                shakeStrengthMod = 18;
                break;
            case ChangeSize.MajorChange:
                timeMod = 1.5f;
                shakeStrength = 9;
                shakeStrengthMod = 69;
                break;
        }

        main.gameObject.SetActive(true);

        Color color = main.color;
        main.color = new Color(color.r, color.g, color.b, 0);
        // Each call resets the scale to half size; the Major punches below bounce around this
        // scale.
        main.rectTransform.localScale = Vector3.one / 2;
        var mainSeq = DOTween.Sequence();
        mainSeq.Append(DOTween.To(() => main.color, x => main.color = x, new Color(color.r, color.g, color.b, .66f), .5f * timeMod));
        mainSeq.AppendInterval(1.5f * timeMod);
        mainSeq.Append(DOTween.To(() => main.color, x => main.color = x, new Color(color.r, color.g, color.b, 0), .5f * timeMod));
        mainSeq.AppendCallback(() => {
            main.gameObject.SetActive(false);
        });

        // The shake lasts 3 × timeMod with a vibrato of 7 × shakeStrength, which is 7, 21 or 63
        // for Minor, Moderate and Major; 90 is the randomness and the final true fades the shake
        // out.
        main.rectTransform.DOShakePosition(3f * timeMod, shakeStrength, (int)(7 * shakeStrength), 90, false, true);

        // DOTween sequences start on their own, so each reassignment of mainSeq begins an
        // independent timer. These add scale punches at 0.5, 1 and 1.5 × timeMod, and position
        // punches left, down, right and up at 0.5, 1, 1.25 and 1.5 × timeMod, while the image is
        // visible.
        if (changeSize == ChangeSize.MajorChange) {
            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(.5f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchScale(Vector3.one / 4, .2f, 10, 1.0f));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchScale(Vector3.one / 6, .2f, 10, 1.0f));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1.5f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchScale(Vector3.one / 5, .2f, 10, 1.0f));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(.5f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchPosition(Vector3.left * 20, .05f, 10, 1.0f, false));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchPosition(Vector3.down * 30, .05f, 10, 1.0f, false));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1.25f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchPosition(Vector3.right * 25, .05f, 10, 1.0f, false));

            mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1.5f * timeMod);
            mainSeq.Append(main.rectTransform.DOPunchPosition(Vector3.up * 20, .05f, 10, 1.0f, false));
        }

        cyan.gameObject.SetActive(true);

        color = cyan.color;
        cyan.color = new Color(color.r, color.g, color.b, 0);
        cyan.rectTransform.localScale = Vector3.one / 2;
        mainSeq = DOTween.Sequence();
        mainSeq.Append(DOTween.To(() => cyan.color, x => cyan.color = x, new Color(color.r, color.g, color.b, .66f), .5f * timeMod));
        mainSeq.AppendInterval(1.5f * timeMod);
        mainSeq.Append(DOTween.To(() => cyan.color, x => cyan.color = x, new Color(color.r, color.g, color.b, 0f), .5f * timeMod));
        mainSeq.AppendCallback(() => {
            cyan.gameObject.SetActive(false);
        });

        // The colour layers shake at half the main image's strength, with the same vibrato.
        cyan.rectTransform.DOShakePosition(3f * timeMod, shakeStrength / 2, (int)(7 * shakeStrength), 90, false, true);

        mainSeq = DOTween.Sequence();
        if (changeSize != ChangeSize.MajorChange) {
            // Start positions are read when ShowFate runs, so cyan slides left by shakeStrengthMod
            // world units and returns there: for Minor, 6 units out over about 0.94 s and back
            // over the same time.
            mainSeq.Append(cyan.rectTransform.DOMoveX(cyan.rectTransform.position.x - shakeStrengthMod, 1.25f * timeMod)).SetEase(Ease.OutSine);
            mainSeq.Append(cyan.rectTransform.DOMoveX(cyan.rectTransform.position.x, 1.25f * timeMod)).SetEase(Ease.InSine);
        } else {
            // For Major cyan slides 69 units left over 3.75 s, then jumps in zero time to
            // magenta's x as read now, before magenta's own slide begins.
            mainSeq.Append(cyan.rectTransform.DOMoveX(cyan.rectTransform.position.x - shakeStrengthMod, 2.5f * timeMod)).SetEase(Ease.OutCirc);
            mainSeq.Append(cyan.rectTransform.DOMoveX(magenta.rectTransform.position.x, 0f));
        }

        magenta.gameObject.SetActive(true);

        color = magenta.color;
        magenta.color = new Color(color.r, color.g, color.b, 0);
        magenta.rectTransform.localScale = Vector3.one / 2; 
        mainSeq = DOTween.Sequence();
        mainSeq.Append(DOTween.To(() => magenta.color, x => magenta.color = x, new Color(color.r, color.g, color.b, .66f), .5f * timeMod));
        mainSeq.AppendInterval(1.5f * timeMod);
        mainSeq.Append(DOTween.To(() => magenta.color, x => magenta.color = x, new Color(color.r, color.g, color.b, 0f), .5f * timeMod));
        mainSeq.AppendCallback(() => {
            magenta.gameObject.SetActive(false);
        });

        magenta.rectTransform.DOShakePosition(3f * timeMod, shakeStrength/2, (int)(7 * shakeStrength), 90, false, true);

        mainSeq = DOTween.Sequence();
        if (changeSize != ChangeSize.MajorChange) {
            // Magenta mirrors cyan, moving right by the same amount, so the two layers spread
            // apart and meet again.
            mainSeq.Append(magenta.rectTransform.DOMoveX(magenta.rectTransform.position.x + shakeStrengthMod, 1.25f * timeMod)).SetEase(Ease.OutSine);
            mainSeq.Append(magenta.rectTransform.DOMoveX(magenta.rectTransform.position.x, 1.25f * timeMod)).SetEase(Ease.InSine);
        } else {
            // For Major, magenta snaps back to its own starting x, where cyan also ends.
            mainSeq.Append(magenta.rectTransform.DOMoveX(magenta.rectTransform.position.x + shakeStrengthMod, 2.5f * timeMod)).SetEase(Ease.OutCirc);
            mainSeq.Append(magenta.rectTransform.DOMoveX(magenta.rectTransform.position.x, 0f));
        }
    }

    // Update is called once per frame
    void Update() {
        
    }
}
