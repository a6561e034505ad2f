using UnityEngine;
using System.Collections.Generic;
using System;

namespace SelveFen
{
  [CreateAssetMenu(fileName = "Character", menuName = "SelveFen/Character", order = 1)]
  /// <summary>
  /// Any character in the scene
  /// </summary>
  public class InteractiveObjectCharacter : InteractiveObjectHotspot, IMovable, IFollower
  {
    public InteractiveObjectCharacter currentFollower;
    /// <summary>
    /// Sprite on the scene that is shown when the text is shown
    /// This used for "telegraph"-style dialogue boxes with sprites on the scene
    /// </summary>
    public Sprite textSprite;
    /// <summary>
    /// Color of his input speech
    /// </summary>
    public Color textColor = Color.white;
    /// <summary>
    /// Pitch of his input speech
    /// </summary>
    public float textPitch = 1.0f;
    /// <summary>
    /// Initial inventory of the character
    /// </summary>
    public List<InteractiveObjectItem> initialInventory = new List<InteractiveObjectItem>();
    [SerializeField] public GameObject furryPrefab;
    [SerializeField] public GameObject humanPrefab;
    public ConditionReference furryCheckCondition;

    public delegate void InventoryAction(InteractiveObjectItem item, InteractiveObjectCharacter character);
    /// <summary>
    /// Callback that is called when item is added to inventory
    /// </summary>
    public static event InventoryAction OnItemAddedToInventory;
    /// <summary>
    /// Callback that is called when item is removed from inventory
    /// </summary>
    public static event InventoryAction OnItemRemovedFromInventory;



    public delegate void FollowerAction(InteractiveObjectCharacter follower, InteractiveObjectCharacter character);
    public static event FollowerAction OnFollowerChanged;



    /// <summary>
    /// Inventory lives in DataStorage per character, not on this asset; a null item is never held.
    /// </summary>
    public bool HasItem(InteractiveObjectItem item)
    {
      if (item == null)
      {
        return false;
      }

      return MonoBehaviourSingleton<DataStorage>.Instance.GetItems(this).Contains(item);
    }

    public void AddItem(InteractiveObjectItem item)
    {
      if (item == null)
      {
        return;
      }

      MonoBehaviourSingleton<DataStorage>.Instance.GetItems(this).Add(item);

      // Raised after the add, so handlers already see the item in storage.
      if (OnItemAddedToInventory != null)
      {
        OnItemAddedToInventory.Invoke(item, this);
      }
    }

    public void RemoveItem(InteractiveObjectItem item)
    {
      if (item == null)
      {
        return;
      }

      MonoBehaviourSingleton<DataStorage>.Instance.GetItems(this).Remove(item);

      // Raised even when the item was not in the inventory.
      if (OnItemRemovedFromInventory != null)
      {
        OnItemRemovedFromInventory.Invoke(item, this);
      }
    }

    /// <summary>
    /// Null clears the follower; the event fires even when the follower is unchanged.
    /// </summary>
    public void SetFollower(InteractiveObjectCharacter follower)
    {
      currentFollower = follower;
      if (OnFollowerChanged != null)
      {
        OnFollowerChanged.Invoke(follower, this);
      }
    }

    // INTERFACE IMOVABLE //
    public event Action<Vector3, Action, bool, bool> OnMoveToCommand;
    public event Action<Vector3, bool, Action> OnRotateToCommand;
    public event Action<Vector3> OnTeleportToCommand;
    public event Action OnStopMove;
    public event Action OnTargetReached;
    public event Action<Transform, float, float, Action> OnFollowStartCommand;
    public event Action OnFollowEndCommand;

    /// <summary>
    /// OnStopMove is passed as it stands now, so handlers subscribed after this call are not run
    /// when the move ends. With no mover listening, nothing happens.
    /// </summary>
    public void MoveTo(Vector3 targetPosition, bool isSlowDownAtEnd, bool forceLine)
    {
      if (OnMoveToCommand != null)
      {
        OnMoveToCommand(targetPosition, OnStopMove, isSlowDownAtEnd, forceLine);
      }
    }

    public void RotateTo(Vector3 targetPosition, bool isInstant)
    {
      if (OnRotateToCommand != null)
      {
        OnRotateToCommand(targetPosition, isInstant, OnStopMove);
      }
    }

    public void TeleportTo(Vector3 targetPosition)
    {
      if (OnTeleportToCommand != null)
      {
        OnTeleportToCommand(targetPosition);
      }
    }

    public Vector3 GetPosition()
    {
      // Unity's null check also treats a destroyed transform as missing, so this returns zero.
      if (transform != null)
      {
        return transform.position;
      }

      return Vector3.zero;
    }

    // INTERFACE IFOLLOWER //
    public void StartFollow(Transform target, float startDistance, float endDistance)
    {
      // OnTargetReached is captured at call time, the same way OnStopMove is in MoveTo.
      if (OnFollowStartCommand != null)
      {
        OnFollowStartCommand(target, startDistance, endDistance, OnTargetReached);
      }
    }

    public void EndFollow()
    {
      if (OnFollowEndCommand != null)
      {
        OnFollowEndCommand();
      }
    }

    public Transform GetTransform()
    {
      return transform;
    }
  }
}
