/*
 * Fades groups of objects by swapping each material's shader to a matching Fade variant and
 * animating a shared _Fade value. FadeIn and FadeOut only record the wanted state. Update compares
 * it with the actual state and starts one DOTween tween at a time, and the tween's update callback
 * pushes the current fade into every material under objectsToFade. A fade-out swaps shaders before
 * tweening down to fadeOutValue; a fade-in tweens up to 1 and swaps the original shaders back when
 * it completes. Awake looks up all ten shaders by name and, if startFadedOut is set, puts the
 * objects straight into the faded state.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// This script is for fading out the specified Object.
/// </summary>
public class MaterialFader : MonoBehaviour {

    /// <summary>
    /// Enable if you want specific shaders to be transparent.
    /// </summary>
    public bool QueueTransparent = false;

    /// <summary>
    /// The amount of time taken to fade in/out.
    /// </summary>
    public float fadeOutTime = 0.33f;

    /// <summary>
    /// The alpha value to fade out to, or to fade in from.
    /// </summary>
    public float fadeOutValue;

    /// <summary>
    /// The <c>startFadedOut</c> value which tells whether the object should be faded in or faded out.
    /// </summary>
    public bool startFadedOut = false;

    /// <summary>
    /// The array of objects that should fade out.
    /// </summary>
    public GameObject[] objectsToFade;

    public Shader suzi;

    // original shaders for materials
    private Shader standardEmissive, standard,
        standardEmissiveFade, standardFade,
        transparentTwoSided, transparentTwoSidedFade,
        transparentCutoutEmissive, transparentCutoutEmissiveFade, 
        transparentCutout, transparentCutoutFade;

    /// <summary>
    /// Wanted state, set by FadeIn and FadeOut. It may change during a tween and is acted on once
    /// that tween ends.
    /// </summary>
    private bool shouldFadeIn = true;

    /// <summary>
    /// Actual state, changed only by tween completion callbacks, or by Awake when startFadedOut is
    /// set.
    /// </summary>
    private bool isFadedIn = true;
    /// <summary>
    /// Set while a tween runs so Update starts no second tween; both completion callbacks clear it.
    /// </summary>
    private bool isFading = false;

    /// <summary>
    /// Value FadeStep writes to every material. It starts at 1, and each tween begins from whatever
    /// value is left here.
    /// </summary>
    private float fade = 1.0f;

    /// <summary>
    /// Shader lookups run before the startFadedOut check, because DoFadeOut and ResetMaterials
    /// compare materials against these references later.
    /// </summary>
    private void Awake() {
        standard = Shader.Find( "RetroAA/Standard" );
        standardEmissive = Shader.Find( "RetroAA/StandardEmissive" );
        standardFade = Shader.Find( "RetroAA/StandardFade" );
        standardEmissiveFade = Shader.Find( "RetroAA/StandardEmissiveFade" );

        transparentTwoSided = Shader.Find( "RetroAA/Transparent Two-Sided" );
        transparentTwoSidedFade = Shader.Find( "RetroAA/Transparent Two-Sided Fade" );

        transparentCutoutEmissive = Shader.Find( "RetroAA/Transparent Cutout Emissive" );
        transparentCutoutEmissiveFade = Shader.Find( "RetroAA/Transparent Cutout Emissive Fade" );

        transparentCutout = Shader.Find( "RetroAA/Transparent Cutout" );
        transparentCutoutFade = Shader.Find( "RetroAA/Transparent Cutout Fade" );

        // Starting faded out sets both state flags false and fade to 0, so Update stays idle until
        // FadeIn is called, which then tweens from 0 up to 1.
        if (startFadedOut) {

            isFadedIn = false;
            shouldFadeIn = false;
            fade = 0;

            foreach ( GameObject g in objectsToFade ) {

                // Objects are activated so they are present while faded, ready to fade in.
                g.SetActive( true );

                Renderer[] children = g.GetComponentsInChildren<Renderer>();

                foreach ( Renderer r in children ) {

                    // Each recognised shader is replaced by its Fade counterpart. Materials with
                    // any other shader keep it but still receive _Fade and the queue change.
                    for ( int i = 0; i < r.materials.Length; i++ ) {
                        if ( r.materials[i].shader == standard ) {
                            r.materials[i].shader = standardFade;
                        }
                        else if ( r.materials[i].shader == standardEmissive ) {
                            r.materials[i].shader = standardEmissiveFade;
                        }
                        else if ( r.materials[i].shader == transparentTwoSided ) {
                            r.materials[i].shader = transparentTwoSidedFade;
                        }
                        else if ( r.materials[i].shader == transparentCutoutEmissive ) {
                            r.materials[i].shader = transparentCutoutEmissiveFade;
                        }
                        else if ( r.materials[i].shader == transparentCutout ) {
                            r.materials[i].shader = transparentCutoutFade;
                        }

                        // Uses 0 rather than fadeOutValue, so _Fade starts at 0 even when
                        // fadeOutValue is higher.
                        r.materials[i].SetFloat( "_Fade", 0 );
                        if ( QueueTransparent ) {
                            // 3000 is Unity's Transparent render queue.
                            r.materials[i].renderQueue = 3000;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While a tween runs nothing happens. Otherwise a mismatch between shouldFadeIn and isFadedIn
    /// starts the matching tween, so calling FadeOut twice starts only one fade.
    /// </summary>
    private void Update() {
        if ( !isFading ) {

            if ( shouldFadeIn && !isFadedIn ) {
                DoFadeIn();
            }
            else if ( !shouldFadeIn && isFadedIn ) {
                DoFadeOut();
            }
        }
    }

    /// <summary>
    /// Starts fading out the specified Object
    /// </summary>
    public void FadeOut () {
        // Only records the request; the fade starts on the next Update that is not mid-tween.
        shouldFadeIn = false;
    }

    /// <summary>
    /// Starts fading in the specified Object 
    /// </summary>
    public void FadeIn () {
        shouldFadeIn = true;
    }

    /// <summary>
    /// Runs on each tween update and reads the renderers again every time, so renderers added under
    /// objectsToFade during a fade are faded too.
    /// </summary>
    private void FadeStep () {

        foreach ( GameObject g in objectsToFade ) {

            Renderer[] children = g.GetComponentsInChildren<Renderer>();

            foreach ( Renderer r in children ) {
                for ( int i = 0; i < r.materials.Length; i++ ) {
                    r.materials[i].SetFloat( "_Fade", fade );
                    if ( QueueTransparent ) {
                        r.materials[i].renderQueue = 3000;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps shaders before the tween so FadeStep writes _Fade onto the Fade variants.
    /// </summary>
    private void DoFadeOut () {

        print( "FADE OUT SHADERS!" );
        isFading = true;

        foreach ( GameObject g in objectsToFade ) {

            Renderer[] children = g.GetComponentsInChildren<Renderer>();

            foreach ( Renderer r in children ) {
                for ( int i = 0; i < r.materials.Length; i++ ) {
                    if ( r.materials[i].shader == standard ) {
                        r.materials[i].shader = standardFade;
                    }
                    else if ( r.materials[i].shader == standardEmissive ) {
                        r.materials[i].shader = standardEmissiveFade;
                    }
                    else if ( r.materials[i].shader == transparentTwoSided ) {
                        r.materials[i].shader = transparentTwoSidedFade;
                    }
                    else if ( r.materials[i].shader == transparentCutoutEmissive ) {
                        r.materials[i].shader = transparentCutoutEmissiveFade;
                    }
                    else if ( r.materials[i].shader == transparentCutout ) {
                        r.materials[i].shader = transparentCutoutFade;
                    }

                    // Every material is set to 1 before the tween begins, whatever the current
                    // fade value is.
                    r.materials[i].SetFloat( "_Fade", 1 );
                    if ( QueueTransparent ) {
                        r.materials[i].renderQueue = 3000;
                    }
                }
            }
        }

        // Tweens fade from its current value to fadeOutValue over fadeOutTime seconds. With
        // fadeOutValue 0.2 and the default 0.33, fade goes from 1 to 0.2 in a third of a second.
        Tweener t = DOTween.To(() => fade, x => fade = x, fadeOutValue, fadeOutTime);
        t.OnUpdate(() => { FadeStep(); });
        // isFadedIn turns false only on completion, so a FadeIn requested mid-tween starts right
        // after.
        t.OnComplete(() => { isFadedIn = false; isFading = false; });
    }

    /// <summary>
    /// Starts from the current fade value, which is fadeOutValue after a fade-out or 0 after
    /// startFadedOut, and swaps no shaders first.
    /// </summary>
    private void DoFadeIn () {

        print( "FADE IN SHADERS!" );
        isFading = true;

        Tweener t = DOTween.To(() => fade, x => fade = x, 1.0f, fadeOutTime);
        t.OnUpdate(() => { FadeStep(); });
        // Original shaders come back only after fade reaches 1, so the swap happens at full
        // visibility.
        t.OnComplete(() => { ResetMaterials(); isFadedIn = true; isFading = false; });
    }


    /// <summary>
    /// Reverses the five Fade shader swaps; other shaders and renderQueue are left as they are.
    /// </summary>
    private void ResetMaterials () {

        foreach ( GameObject g in objectsToFade ) {

            Renderer[] children = g.GetComponentsInChildren<Renderer>();

            foreach ( Renderer r in children ) {

                for ( int i = 0; i < r.materials.Length; i++ ) {
                    if ( r.materials[i].shader == standardFade ) {
                        r.materials[i].shader = standard;
                    }
                    else if ( r.materials[i].shader == standardEmissiveFade ) {
                        r.materials[i].shader = standardEmissive;
                    }
                    else if ( r.materials[i].shader == transparentTwoSidedFade ) {
                        r.materials[i].shader = transparentTwoSided;
                    }
                    else if ( r.materials[i].shader == transparentCutoutEmissiveFade ) {
                        r.materials[i].shader = transparentCutoutEmissive;
                    }
                    else if ( r.materials[i].shader == transparentCutoutFade ) {
                        r.materials[i].shader = transparentCutout;
                    }
                }

            }
        }
    }
}
