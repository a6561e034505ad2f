using UnityEngine;

namespace SelveFen
{
  /// <summary>
  /// Has no members of its own; it only marks global content assets.
  /// </summary>
  [CreateAssetMenu(fileName = "InteractiveGlobal", menuName = "SelveFen/Global", order = 2)]
  /// <summary>
  /// Global Module (Area) that is always active
  /// Use it to set up your own classes in game discriptons
  /// </summary>
  public class InteractiveObjectGlobal : InteractiveObject
  {
  }
}
