/*
 * Tweens the "_EmissionStrength" float of this renderer's material between offEmission and
 * onEmission with DOTween. Every tween completes into OnEnd. In alarm mode, OnEnd flips _isOn and
 * starts the opposite tween, which blinks without end; otherwise it clears _isTween. SetOn leaves
 * alarm mode and tweens once to the requested state.
 */
using UnityEngine;
using DG.Tweening;

public class EmissionControl : MonoBehaviour
{
    public float onEmission = 1.0f;
    public float offEmission = 0.0f;
    public float onTime = 0.25f;
    public float offTime = 0.25f;
    public Ease onEase;
    public Ease offEase;
    public bool startOn = true;
    public bool useSharedMaterial = false;
    public bool startAtRandomValue = false;
    public float delay = 0.0f;
    public Color alternativeColor;

    [SerializeField] bool _isAlarm = false;
    public bool isAlarmMode
    {
        set
        {
            _isAlarm = value;
            // The _isTween guard keeps a running chain from being doubled; flipping _isOn first
            // makes the new tween head to the opposite state.
            if (_isAlarm && !_isTween)
            {
                _isTween = true;
                _isOn = !_isOn;
                // Starts from a random point between off and on, for example 0.5 with the defaults
                // 0 and 1 and a random value of 0.5.
                if (startAtRandomValue) material.SetFloat("_EmissionStrength", UnityEngine.Random.value * (onEmission - offEmission) + offEmission);
                material.DOFloat(!_isOn ? offEmission : onEmission, "_EmissionStrength", !_isOn ? offTime : onTime).OnComplete(OnEnd);
            }
        }
        get { return _isAlarm; }
    }

    bool _isOn = false;
    bool _isTween = false;
    Material material = null;

    private void Start()
    {
        // sharedMaterial changes every renderer that uses the asset, while material gives this
        // renderer its own instance.
        material = (useSharedMaterial) ? GetComponent<Renderer>().sharedMaterial : GetComponent<Renderer>().material;

        _isTween = true;
        _isOn = startOn;

        var tween = material.DOFloat(!_isOn ? offEmission : onEmission, "_EmissionStrength", !_isOn ? offTime : onTime).OnComplete(OnEnd);
        // The random delay falls within one on-plus-off cycle, up to 0.5 s with the default times.
        if (_isAlarm && startAtRandomValue) tween.SetDelay(UnityEngine.Random.value * (onTime + offTime));
        else if (_isAlarm) tween.SetDelay(delay);
    }

    private void OnEnd()
    {
        if(_isAlarm)
        {
            _isOn = !_isOn;
            material.DOFloat(!_isOn ? offEmission : onEmission, "_EmissionStrength", !_isOn ? offTime : onTime).OnComplete(OnEnd);
        }
        else
        {
            _isTween = false;
        }
    }

    public void SetOn(bool value)
    {
        _isAlarm = false;
        _isTween = true;

        _isOn = value;
        material.DOFloat(!_isOn ? offEmission : onEmission, "_EmissionStrength", !_isOn ? offTime : onTime).OnComplete(OnEnd);
    }

    public void ToggleColor()
    {
        // Swaps the two colors, so calling this twice restores the original.
        var newAlternative = material.color;
        material.color = alternativeColor;
        alternativeColor = newAlternative;
    }
}
