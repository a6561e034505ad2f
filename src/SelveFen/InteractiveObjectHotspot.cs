using UnityEngine;

namespace SelveFen
{
  /// <summary>
  /// Base class for all objects that could be instantiated / destroyed in the scene
  /// </summary>
  public class InteractiveObjectHotspot : InteractiveObject
  {
    public string l_name;
    /// <summary>
    /// at which transform this hotspot will be in the scene
    /// </summary>
    public Transform transform;
    /// <summary>
    /// Direction to look at after arriving to this hotspot
    /// </summary>
    public Vector3 lookAtOffset = Vector3.zero;
    /// <summary>
    /// Point to walk to at the scene if you want it to be different from the hotspot's position
    /// </summary>
    public Vector3 walkToOffset = Vector3.zero;
    /// <summary>
    /// is hotspot visible and interactive
    /// </summary>
    public bool isActive
    {
      get
      {
        return _isActive;
      }
      // Always goes through InteractiveSystem, even when the value is unchanged, so setting true
      // twice calls AddEntity twice.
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
        MonoBehaviourSingleton<InteractiveSystem>.Instance.AddEntity(this);
      }
      else
      {
        MonoBehaviourSingleton<InteractiveSystem>.Instance.RemoveEntity(this);
      }
      // Updated only after the system call, so the getter still reports the old state while the
      // system is being changed.
      _isActive = value;
    }
  }
}
