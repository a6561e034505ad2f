/*
 * Moves and rotates a list of parts between off and on local poses with DOTween, in response to
 * SetOn, SetOpen or Toggle. Those calls only set a target state. Update starts a new transition
 * only after every tween of the previous one has completed, plays the open or close clip, and
 * fires OnEnd once the tweens finish. While the object is locked, Update starts nothing and
 * requests fire OnEnd at once. Every per-part list must be at least as long as parts, because they
 * are all read by the same index.
 */
using System.Collections.Generic;
using DG.Tweening;
using SelveFen;
using UnityEngine;

public class ToggableTransform : ActionMonoBehaviour
{

    public float defaultOnDelay;
    public float defaultOffDelay;
    public bool startOpened;
    public bool isLocked;

    public AudioClip sfxOpen;
    public AudioClip sfxClose;

    private bool currentIsOn;
    private bool targetIsOn;

    //End after animation triggered
    private bool shouldEnd;

    public AudioSource source;
    
    /// <summary>
    /// These count tweens started and tweens completed; equal counts, including zero before the
    /// first transition, mean no transition is running.
    /// </summary>
    private float totalTweens;
    private float doneTweens;
    //List
    public List<Transform> parts = new List<Transform>();
    public List<Vector3> offPositions = new List<Vector3>();
    public List<Vector3> onPositions = new List<Vector3>();
    public List<Quaternion> offRotations = new List<Quaternion>();
    public List<Quaternion> onRotations = new List<Quaternion>();
    public List<Ease> onEasings = new List<Ease>();
    public List<Ease> offEasings = new List<Ease>();
    public List<float> onDelays = new List<float>();
    public List<float> offDelays = new List<float>();
    public List<float> onTimes = new List<float>();
    public List<float> offTimes = new List<float>();
    //For default settings while using toggler
    public Ease defaultOnEasing = Ease.Linear;
    public Ease defaultOffEasing = Ease.Linear;
    public float defaultOnTime = 1;
    public float defaultOffTime = 1;

    private void Set(bool isOn)
    {
        shouldEnd = true;
        // Each part adds two tweens, so with three parts a transition is done when doneTweens
        // reaches 6.
        doneTweens = totalTweens = 0;
        for (int i = 0; i < parts.Count; i++)
        {
            //Tween position and rotation
            totalTweens += 2;
            Debug.Log("Try tween part: " + parts[i].name);

            float time = isOn? onTimes[i] : offTimes[i];
            // A negative per-part time or delay, or Ease.Unset, falls back to the matching default
            // value.
            if (time < 0)
            {
                time = isOn ? defaultOnTime : defaultOffTime;
            }

            float delay = isOn ? onDelays[i] : offDelays[i];
            if (delay < 0)
            {
                delay = isOn ? defaultOnDelay : defaultOffDelay;
            }

            Ease easing = isOn ? onEasings[i] : offEasings[i];
            if (easing == Ease.Unset)
            {
                easing = isOn ? defaultOnEasing : defaultOffEasing;
            }

            Vector3 pos = isOn ? onPositions[i] : offPositions[i];
            parts[i].DOLocalMove(pos, time).SetEase(easing).SetDelay(delay).OnComplete(() => { doneTweens++; });

            Quaternion rot = isOn ? onRotations[i] : offRotations[i];
            parts[i].DOLocalRotateQuaternion(rot, time).SetEase(easing).SetDelay(delay).OnComplete(() => { doneTweens++; });
        }
    }
    
    //Lock transform. Actions will be skipped if locked.
    public void SetLocked(bool value)
    {
        isLocked = value;
        OnEnd?.Invoke();
    }

    //Act as a button
    public void Toggle()
    {
        // targetIsOn still changes while locked, so unlocking later lets Update carry out the
        // pending request.
        targetIsOn = !targetIsOn;
        // There is nothing to animate when locked or already in the wanted state, so OnEnd fires
        // now; otherwise Update fires it after the tweens finish.
        if (isLocked || targetIsOn == currentIsOn)
            OnEnd?.Invoke();
    }
    //Toggles with bool
    public void SetOpen (bool value)
    {
        SetOn(value);
    }

    //Toggles with bool
    public void SetOn(bool value)
    {
        targetIsOn = value;
        if (isLocked || targetIsOn == currentIsOn)
            OnEnd?.Invoke();
    }

    private void Awake()
    {
    }

    //Setting starts and ends
    private void Start ()
    {
        // Parts snap to the starting pose without tweening, and the current and target states
        // agree, so Update starts no transition.
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].localPosition = startOpened ? onPositions[i] : offPositions[i];
            parts[i].localRotation = startOpened ? onRotations[i] : offRotations[i];
        }
        currentIsOn = targetIsOn = startOpened;
    }

    //Checking if anything changed
    private void Update()
    {
        if (!isLocked)
        {
            // A request that arrives mid-transition waits until all tweens finish and then runs
            // from currentIsOn; a request reverted before then runs nothing.
            if (targetIsOn != currentIsOn && totalTweens <= doneTweens)
            {
                currentIsOn = targetIsOn;
                Set(currentIsOn);
                if (targetIsOn && sfxOpen != null)
                {
                    source.PlayOneShot(sfxOpen);
                }
                else if (!targetIsOn && sfxClose != null)
                {
                    source.PlayOneShot(sfxClose);
                }
            }
            else if (shouldEnd && totalTweens <= doneTweens)
            {
                // shouldEnd makes OnEnd fire once per transition, on a later frame when all its
                // tweens are done, or on the next frame if parts is empty.
                shouldEnd = false;
                OnEnd?.Invoke();
            }
        }
    }
}
