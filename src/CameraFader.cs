/*
 * Draws a full-screen colour overlay through a one-pixel texture in OnGUI and fades its alpha at a
 * constant rate. A StartAlphaFade overload sets the start colour, the target colour and a
 * per-second delta. OnGUI then steps the colour on each repaint until the remaining alpha gap is
 * smaller than one frame's step, snaps to the target and calls OnFadeFinish. The overlay is drawn
 * whenever its alpha is above zero, whether or not a fade is running.
 */
using UnityEngine;
using System;

public class CameraFader : MonoBehaviourSingleton<CameraFader>
{
    public Texture2D fadeTexture;
	public GUIStyle backgroundStyle = new GUIStyle();

	public Color currentScreenOverlayColor = new Color(0,0,0,0);
	public Color targetScreenOverlayColor = new Color(0,0,0,0);
	/// <summary>
	/// Change per second, set as (target - current) / duration and multiplied by Time.deltaTime on
	/// each repaint.
	/// </summary>
	public Color deltaColor = new Color(0,0,0,0);
	
	/// <summary>
	/// Passed to GUI.depth, where lower values draw on top of higher ones.
	/// </summary>
	public int fadeGUIDepth = -1000;

	public float fadeDelay;
	public System.Action OnFadeFinish;

	bool isFading;

	public void Awake()
	{
		// The texture is only created here, so SetScreenOverlayColor needs Awake to have run.
		fadeTexture = new Texture2D(1,1);
		backgroundStyle.normal.background = fadeTexture;
	}

	public bool IsFading()
	{
		return isFading;
	}

	void OnGUI()
	{
		// fadeDelay holds an absolute Time.time value; stepping starts only after it, once a frame.
		if(isFading && Time.time >= fadeDelay && Event.current.type == EventType.Repaint)
		{
			if(currentScreenOverlayColor.a != targetScreenOverlayColor.a)
			{
				// The fade finishes when the remaining alpha gap is smaller than one frame's step.
				if(Mathf.Abs( currentScreenOverlayColor.a-targetScreenOverlayColor.a ) < Mathf.Abs(deltaColor.a) * Time.deltaTime)
				{
					currentScreenOverlayColor = targetScreenOverlayColor;
					SetScreenOverlayColor(currentScreenOverlayColor);
					deltaColor = new Color(0,0,0,0);
					isFading = false;

					if (OnFadeFinish != null)
						OnFadeFinish();

				}
				else
				{
					// Fading alpha from 0 to 1 over 0.5 s gives a delta of 2 per second, so at 60
					// fps each repaint adds about 0.033.
					SetScreenOverlayColor(currentScreenOverlayColor + deltaColor * Time.deltaTime);
				}
			}
		}
		if(currentScreenOverlayColor.a > 0)
		{
			GUI.depth = fadeGUIDepth;
			// The rect starts 10 pixels beyond the top-left corner so no edge of the screen is
			// left uncovered.
			GUI.Label(new Rect(-10,-10, Screen.width + 10, Screen.height + 10), fadeTexture, backgroundStyle);
		}
	}
	
	/// <summary>
	/// Writes the colour into the single pixel and uploads it with Apply so the next draw shows it.
	/// </summary>
	void SetScreenOverlayColor(Color newScreenOverlayColor)
	{
		currentScreenOverlayColor = newScreenOverlayColor;
		fadeTexture.SetPixel(0,0,currentScreenOverlayColor);
		fadeTexture.Apply();
	}
	
   /// <summary>
   /// A non-positive duration applies the colour at once and stops fading. A fade-in starts at the
   /// given colour and targets the same RGB with alpha 0. A fade-out does the reverse. This
   /// overload leaves fadeDelay and OnFadeFinish at their earlier values.
   /// </summary>
   public void StartAlphaFade( Color newScreenOverlayColor, bool isFadeIn, float fadeDuration)
   {
       if(fadeDuration <= 0.0f)
       {
           SetScreenOverlayColor(newScreenOverlayColor);
           isFading = false;
       }
       else
       {
		   	if(isFadeIn)
		   	{
			   	targetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f);
		       	SetScreenOverlayColor(newScreenOverlayColor);
		   	}
		   	else
		   	{
			   	targetScreenOverlayColor = newScreenOverlayColor;
		       	SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f));
		   	}
		   	
		   	isFading = true;
       		deltaColor = (targetScreenOverlayColor - currentScreenOverlayColor)/fadeDuration;
       }
   }

    /// <summary>
    /// Same as the three-argument form, but the delay given in seconds is stored as Time.time plus
    /// that value.
    /// </summary>
    public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay)
    {
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
            isFading = false;
        }
        else
        {
            this.fadeDelay = Time.time + fadeDelay;

            if (isFadeIn)
            {
                targetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f);
                SetScreenOverlayColor(newScreenOverlayColor);
            }
            else
            {
                targetScreenOverlayColor = newScreenOverlayColor;
                SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f));
            }

            isFading = true;
            deltaColor = (targetScreenOverlayColor - currentScreenOverlayColor) / fadeDuration;
        }
    }

    /// <summary>
    /// The only overload that stores OnFadeFinish. With a non-positive duration it calls the
    /// callback at once instead of storing it.
    /// </summary>
    public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
    {
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
            isFading = false;

            if (OnFadeFinish != null)
                OnFadeFinish();
        }
        else
        {
            this.OnFadeFinish = OnFadeFinish;

            this.fadeDelay = Time.time + fadeDelay;

            if (isFadeIn)
            {
                targetScreenOverlayColor = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f);
                SetScreenOverlayColor(newScreenOverlayColor);
            }
            else
            {
                targetScreenOverlayColor = newScreenOverlayColor;
                SetScreenOverlayColor(new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f));
            }

            isFading = true;
            deltaColor = (targetScreenOverlayColor - currentScreenOverlayColor) / fadeDuration;
        }
    }

}
