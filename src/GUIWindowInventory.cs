/*
 * Shows the player's inventory as a horizontal row of slots that scrolls over the full item list
 * from DataStorage. currentItemIndex is the selected position in that list, and currentOffset is
 * the list index shown in the first slot. MoveLeft and MoveRight adjust both; SetOffset redraws
 * slot icons and arrows, and SetItem enlarges the selected slot, moves the strips and frame, and
 * fills the name and description. Interact tries the selected item on the current hotspot, and
 * Back or Inventory returns to gameplay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelveFen;

public class GUIWindowInventory : GUIWindow
{
	public RectTransform stripLeft;
	public RectTransform stripRight;
	public RectTransform stripSelected;
	public RectTransform frameSelected;
	public RectTransform btnUse;
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public RectTransform[] items;
	public Image iconDescription;
	public Text txtItemName;
	public Text txtHotspotName;
	public Text txtItemDescription;
    public AudioClip sfxError;

	/// <summary>
	/// Slot enlarged by the last SetItem; it is shrunk back to 0.5 before another slot is enlarged.
	/// </summary>
	private RectTransform lastItem;
	private int currentItemIndex;
	private int currentOffset;
	private bool isCombining;
	private InteractiveObjectItem currentItem;
	private InteractiveObjectItem currentCombine;
	private float moveTimer;

	private void Start()
	{
        // An empty first slot means no items are shown, so the description icon is hidden through
        // zero alpha.
        if (this.items[0].transform.GetChild(0).GetComponent<Image>().sprite == null)
        {
            this.iconDescription.color = new Color(0,0,0,0);
        }
	}

	private void Update()
	{
		// The hotspot name only shows while nobody is speaking.
		txtHotspotName.gameObject.SetActive(MonoBehaviourSingleton<ChatBubbleSystem>.Instance.GetCurrentMessage() == null);
        InteractiveObjectHotspot current = InteractiveSystem.GetCurrentEntity();
		txtHotspotName.text = (current == null)? string.Empty : Language.Get(current.l_name, "Hotspots");

        if (this.items[0].transform.GetChild(0).GetComponent<Image>().sprite == null)
        {
            this.iconDescription.color = new Color(0, 0, 0, 0);
        }


		if (isCombining)
		{
			return;
		}

        // A pending decision takes priority over closing or using, but the left/right navigation
        // below still runs in the same frame.
        if (MonoBehaviourSingleton<DecisionSystem>.Instance.IsDecision())
        {
            manager.ShowDecision();
        }
		else
		if (input.Back.WasPressed || input.Inventory.WasPressed)
		{
			manager.BackToGameplay();
			manager.VibrateButton();
		}
		else
		if (input.Interact.WasPressed)
		{
			TryUse();
		}

		// Holding Left or Right moves at once, since the timer starts at 0, then about every 0.33
		// s as frame time is subtracted (roughly 20 frames at 60 fps). Releasing both resets the
		// timer so the next press is instant.
		if (input.Left.IsPressed)
		{
			if (moveTimer <= 0f)
			{
				MoveLeft();
				moveTimer = 0.33f;
			}
			else
			{
				moveTimer -= Time.deltaTime;
			}
		}
		else
		if (input.Right.IsPressed)
		{
			if (moveTimer <= 0f)
			{
				MoveRight();
				moveTimer = 0.33f;
			}
			else
			{
				moveTimer -= Time.deltaTime;
			}
		}
		else
		{
			moveTimer = 0f;
		}
	}

	public override void Hide()
	{

	}
	public override void Show()
	{

	}

	/// <summary>
	/// Offers the selected item to each action of the current entity through
	/// ActionSystem.TryTrigger, and the first success closes the inventory. With no entity, no item
	/// or no success, the error sound plays if one is assigned.
	/// </summary>
	private void TryUse()
	{
		InteractiveObject current = InteractiveSystem.GetCurrentEntity();

		if (current != null && currentItem != null)
		{
			foreach (ActionInteract action in current.actions)
			{
				if (MonoBehaviourSingleton<ActionSystem>.Instance.TryTrigger(action, currentItem, null, current as InteractiveObjectHotspot))
				{
					manager.BackToGameplay();
					return;
				}
			}
		}

        if (sfxError != null)
        {
            MonoBehaviourSingleton<GUIManager>.Instance.audioSource.PlayOneShot(sfxError);
        }
	}

	public override void ShowImmediate()
	{
		base.ShowImmediate();

		Reset();
	}
	public override void HideImmediate()
	{
		base.HideImmediate();
	}

	private void MoveLeft()
	{
		// Scrolls only when the selection passes the first slot: with offset 3 and index moving
		// from 3 to 2, offset becomes 2.
		if (currentItemIndex > 0)
		{
			manager.VibrateButton();
			currentItemIndex--;
			
			if (currentItemIndex < currentOffset)
			{
				currentOffset = currentItemIndex;
				SetOffset();
			}
			
			SetItem();
		}
	}
	private void MoveRight()
	{
		if (currentItemIndex < MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count - 1)
		{
			manager.VibrateButton();
			currentItemIndex++;
			
			// With 4 slots, offset 0 and index moving from 3 to 4: 4 > 0+4-1, so offset becomes
			// 4-4+1 = 1 and the selection stays in the last slot.
			if (currentItemIndex > currentOffset + items.Length - 1)
			{
				currentOffset = currentItemIndex - items.Length + 1;
				SetOffset();
			}
			
			SetItem();
		}
	}

	/// <summary>
	/// Returns to the first item with offset zero and shrinks every slot. SetOffset runs before
	/// SetItem because SetItem reads the offset and the icons it draws.
	/// </summary>
	private void Reset()
	{

		InteractiveObjectHotspot current = InteractiveSystem.GetCurrentEntity();

		txtHotspotName.text = (current == null)? string.Empty : Language.Get(current.l_name, "Hotspots");
		
		currentItemIndex = 0;
		currentOffset = 0;
		
		foreach (var b in items)
		{
			b.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		
		SetOffset();
		SetItem();
	}

	private void SetOffset()
	{


		arrowLeft.SetActive(currentOffset > 0);
		// The right arrow shows while items lie beyond the last slot: with 6 items and 4 slots,
		// offsets 0 and 1 show it, offset 2 does not.
		arrowRight.SetActive(currentOffset < MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count - items.Length);
		
		for (int i = 0; i < items.Length; i++)
		{
			var img = items[i].transform.GetChild(0).GetComponent<Image>();
			
			// Slots past the item count become transparent with no sprite; iconDescription is
			// overwritten on each pass, so the last slot decides it until SetItem sets the
			// selected icon.
			if (i + currentOffset >= MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count)
			{
				img.color = new Color(1f, 1f, 1f, 0f);
				img.sprite = null;

                iconDescription.color = Color.white;
                iconDescription.sprite = null;

                if (this.items[0].transform.GetChild(0).GetComponent<Image>().sprite == null)
                {
                    this.iconDescription.color = new Color(0, 0, 0, 0);
                }
			}
			else
			{
				img.color = Color.white;
				img.sprite = MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject)[i + currentOffset].icon;

                iconDescription.color = Color.white;
                iconDescription.sprite = MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject)[i + currentOffset].icon;
			}
		}



	}

	private void SetItem()
	{
        // Position of the selection within the visible slots, clamped to be at least 0.
        int slotIndex = Mathf.Max(0, Mathf.Min(items.Length, currentItemIndex - currentOffset));

		if (lastItem != null)
		{
			lastItem.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		
		lastItem = items[slotIndex];
		lastItem.localScale = new Vector3(0.66f, 0.66f, 0.66f);
		
		Vector2 pos = items[slotIndex].anchoredPosition;

		// The side strips stop 94 units either side of the selected slot's anchored x, leaving a
		// gap around it.
		stripLeft.offsetMax = new Vector2(pos.x - 94, stripLeft.offsetMax.y);
		stripRight.offsetMin = new Vector2(pos.x + 94, stripRight.offsetMin.y);

		stripSelected.position = new Vector2(items[slotIndex].position.x, stripSelected.position.y);

		frameSelected.position = new Vector2(items[slotIndex].position.x, frameSelected.position.y);
		
		lastItem = items[slotIndex];
		
		// An empty list yields a null item, which clears the texts and currentItem, so TryUse then
		// only plays the error sound.
		var item = MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count != 0? MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject)[slotIndex + currentOffset] : null;
		
		txtItemName.text = (item == null)? string.Empty : Language.Get(item.l_name, "Inventory");
		txtItemDescription.text = (item == null)? string.Empty : Language.Get(item.l_description, "Inventory");
		
		currentItem = item;

        if (currentItem != null)
        {
            this.iconDescription.sprite = item.icon;
        }
	}
}
