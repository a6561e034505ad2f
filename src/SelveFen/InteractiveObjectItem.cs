using UnityEngine;

namespace SelveFen
{
  /// <summary>
  /// Plain data asset; characters hold references to it in their DataStorage inventories.
  /// </summary>
  [CreateAssetMenu(fileName = "InventoryItem", menuName = "SelveFen/Inventory Item", order = 1)]
  /// <summary>
  /// Inventory pickable item
  /// </summary>
  public class InteractiveObjectItem : InteractiveObject
  {
    /// <summary>
    /// Inventory icon of the item
    /// </summary>
    public Sprite icon;
    public string l_name;
    /// <summary>
    /// Get description of the item
    /// </summary>
    public string l_description;
  }
}
