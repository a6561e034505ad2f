/*
 * Tweens Time.timeScale with a DOTween sequence, down to 0 over 0.75 s or back to 1 over 0.25 s.
 * Starting either one completes any running sequence first.
 */
using UnityEngine;
using DG.Tweening;

public class SlowMotionManager : MonoBehaviourSingleton<SlowMotionManager>
{
    private Sequence current;

    public void TurnSlowMotionOn()
    {
        if (current != null) current.Complete(true);
        Debug.Log("Sequence on!");
        current = DOTween.Sequence();
        current.Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0f, .75f)).
            SetEase(Ease.InExpo);
		current.AppendCallback(()=>{
			current = null;
		});
    }

    public void TurnSlowMotionOff()
    {
        if (current != null) current.Complete(true);
        Debug.Log("Sequence off!");
        // DOTween tweens run on scaled time by default, so a tween starting at timeScale 0 would
        // not advance. Lifting it to at least 0.1 lets the ramp run.
        Time.timeScale = Mathf.Max(0.1f, Time.timeScale);
        current = DOTween.Sequence();
        current.Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1f, .25f)).
            SetEase(Ease.InExpo);
		current.AppendCallback(()=>{
			current = null;
		});
    }

    public void OnGUI()
    {
        if (GUILayout.Button("On"))
        {
            TurnSlowMotionOn();
        }
        if (GUILayout.Button("Off"))
        {
            TurnSlowMotionOff();

        }

    }
}
