using DG.Tweening;
using SelveFen;
using UnityEngine;

/// <summary>
/// Plays a DOTween scale to targetScale on request and raises OnEnd when it completes.
/// </summary>
public class Scaler : ActionMonoBehaviour 
{
    //Time before scaling
    public float delay;



    //Start and target scale can be set in Inspector
    public Vector3 startScale = Vector3.zero;
    public Vector3 targetScale = Vector3.one;
    public Ease easing = Ease.Linear;
    public float defaultScaleTime = 1.0f;

    //Set scale to start scale
    public void Start ()
    {
        transform.localScale = startScale;
    }
    
    //Scale
    public void Scale (float scaleTime = -1)
    {
        // A negative scaleTime, such as the default -1, falls back to defaultScaleTime. Zero is
        // kept as a real duration.
        transform.DOScale(targetScale, scaleTime >= 0? scaleTime : defaultScaleTime).SetEase(easing).SetDelay(delay).OnComplete(OnComplete);
    }

    private void OnComplete ()
    {
        OnEnd?.Invoke();
    }
}
