using UnityEngine;

namespace SelveFen
{
  /// <summary>
  /// use it for any zone that scene can recognize
  /// </summary>
  public class InteractiveObjectRegion : InteractiveObject
  {
    /// <summary>
    /// Collider of the region
    /// </summary>
    [HideInInspector]
    public Collider region;
  }
}
