using UnityEngine;

namespace SelveFen
{
  /// <summary>
  /// Any "scene"-type module
  /// you should use it for any changable background
  /// </summary>
  public class InteractiveObjectScene : InteractiveObject
  {
    /// <summary>
    /// Is this background is active?
    /// </summary>
    public bool isActive
    {
      get
      {
        return _isActive;
      }
      // Calls AddScene or RemoveScene on every set, even with the same value. The flag changes
      // only after that call.
      set
      {
        SetActive(value);
      }
    }
    bool _isActive = false;

    void SetActive(bool value)
    {
      if (value)
      {
        MonoBehaviourSingleton<InteractiveSystem>.Instance.AddScene(this);
      }
      else
      {
        MonoBehaviourSingleton<InteractiveSystem>.Instance.RemoveScene(this);
      }
      _isActive = value;
    }
  }
}
