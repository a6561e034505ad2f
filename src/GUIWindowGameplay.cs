/*
 * Drives the in-game HUD while shown. It subscribes to entity-change and inventory add/remove
 * events and hides the inventory button when the player carries nothing. DOTween scale-and-flash
 * pulses play on the interact and inventory buttons. Each frame, a pending decision in
 * DecisionSystem makes it ask the GUIManager for a decision window, chosen by which decision
 * objects are active. Subscriptions are added in ShowImmediate and removed in both HideImmediate
 * and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using SelveFen;
using DG.Tweening;

public class GUIWindowGameplay : GUIWindow
{
	public GameObject pnlHotspot;
	public GameObject pnlInventory;
	public RectTransform btnInteract;
	public RectTransform btnInventory;
	public Text txtHotspotName;
    public Text txtInfoQuest;
	public Image imgInteractHighlight;
	public Image imgInventoryHighlight;
    public Image imgJournalHighlight;
    public InfoQuestManager infoQuestManager;
    public GameObject gameDecision;
    public GameObject decisionWithEq;

	private void Start()
	{

	}

	private void Update()
	{
        // Choice by activity flags: neither object active gives ShowDecision, only decisionWithEq
        // gives ShowDecisionWithEq, only gameDecision gives ShowDecisionGameplay, and both active
        // give ShowDecision.
        if (MonoBehaviourSingleton<DecisionSystem>.Instance.IsDecision())
        {
            if (!this.gameDecision.active) 
            {
                if (!this.decisionWithEq.active)
                {
                    manager.ShowDecision();
                }
                else
                {
                    manager.ShowDecisionWithEq();
                }
            }

            else
            {
                if (!this.decisionWithEq.active)
                {
                    manager.ShowDecisionGameplay();
                }
                else
                {
                    manager.ShowDecision();
                }
            }
            
        }
	}

	public override void Show()
	{

	}
	public override void Hide()
	{

	}
	public override void ShowImmediate()
	{
		base.ShowImmediate();

		// Handlers are attached before Reset, so inventory events that follow the initial button
		// check still update the button.
		InteractiveSystem.OnCurrentEntityChanged += CurrentEntityChanged;
        InteractiveObjectCharacter.OnItemAddedToInventory += ItemAdded;
        InteractiveObjectCharacter.OnItemRemovedFromInventory += ItemRemoved;
			Reset();
	}
	public override void HideImmediate()
	{
		base.HideImmediate();

		InteractiveSystem.OnCurrentEntityChanged -= CurrentEntityChanged;
        InteractiveObjectCharacter.OnItemAddedToInventory -= ItemAdded;
        InteractiveObjectCharacter.OnItemRemovedFromInventory -= ItemRemoved;
    }
    /// <summary>
    /// Unsubscribing again here keeps the static events from calling into a destroyed window if it
    /// is destroyed while shown; removing a handler that was never added leaves a C# event
    /// unchanged.
    /// </summary>
    public void OnDestroy()
    {
        InteractiveSystem.OnCurrentEntityChanged -= CurrentEntityChanged;
        InteractiveObjectCharacter.OnItemAddedToInventory -= ItemAdded;
        InteractiveObjectCharacter.OnItemRemovedFromInventory -= ItemRemoved;
    }

	/// <summary>
	/// Makes the interact highlight fully transparent and hides the inventory button when there is
	/// no player entity or no items; re-enabling the button is left to ItemAdded.
	/// </summary>
	private void Reset()
	{
		InteractiveObjectHotspot current = InteractiveSystem.GetCurrentEntity();

		imgInteractHighlight.color = new Color(1f, 1f, 1f, 0f);

		if (InteractiveSystem.playerEntity == null || MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count == 0)
		{
			btnInventory.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Two sequences run in parallel for 0.75 s in total: the button scales to 0.75 over 0.25 s and
	/// back to 0.5 over 0.5 s, while the highlight fades to white and then to transparent on the
	/// same timing.
	/// </summary>
	public void FlashInventory()
	{
		var seq = DOTween.Sequence();
		seq.Append(DOTween.To(()=>btnInventory.localScale, x=>btnInventory.localScale = x, new Vector3(0.75f, 0.75f, 0.75f), 0.25f));
		seq.Append(DOTween.To(()=>btnInventory.localScale, x=>btnInventory.localScale = x, new Vector3(0.5f, 0.5f, 0.5f), 0.5f));

		var seq2 = DOTween.Sequence();
		seq2.Append(DOTween.To(()=>imgInventoryHighlight.color, x=>imgInventoryHighlight.color = x, Color.white, 0.25f));
		seq2.Append(DOTween.To(()=>imgInventoryHighlight.color, x=>imgInventoryHighlight.color = x, new Color(1f, 1f, 1f, 0f), 0.5f));
	}

	/// <summary>
	/// Hides the inventory button once the player's item count drops to zero; playerEntity must be
	/// set when this fires.
	/// </summary>
	public void ItemRemoved(InteractiveObjectItem item, InteractiveObjectCharacter character)
	{
        if (btnInventory != null && MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count == 0)
		{
			btnInventory.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the button only if it is hidden and the player now holds items, then flashes it on
	/// every add.
	/// </summary>
	public void ItemAdded(InteractiveObjectItem item, InteractiveObjectCharacter character)
	{
		if (btnInventory != null && !btnInventory.gameObject.activeSelf && MonoBehaviourSingleton<DataStorage>.Instance.GetItems(InteractiveSystem.playerEntity.characterObject).Count > 0)
		{
			btnInventory.gameObject.SetActive(true);
		}

		FlashInventory();
	}

	/// <summary>
	/// A null entity changes nothing; any other entity pulses the interact button with the same
	/// 0.75-then-0.5 scale and white flash used by FlashInventory.
	/// </summary>
	public void CurrentEntityChanged(InteractiveObjectHotspot entity)
	{
		if (entity == null)
		{
		}
		else
		{
			var seq2 = DOTween.Sequence();
			seq2.Append(DOTween.To(() => btnInteract.localScale, x => btnInteract.localScale = x, new Vector3(0.75f, 0.75f, 0.75f), 0.25f));
			seq2.Append(DOTween.To(() => btnInteract.localScale, x => btnInteract.localScale = x, new Vector3(0.5f, 0.5f, 0.5f), 0.5f));

			var seq = DOTween.Sequence();
			seq.Append(DOTween.To(()=>imgInteractHighlight.color, x=>imgInteractHighlight.color = x, Color.white, 0.25f));
			seq.Append(DOTween.To(()=>imgInteractHighlight.color, x=>imgInteractHighlight.color = x, new Color(1f, 1f, 1f, 0f), 0.5f));
		}
	}

    /// <summary>
    /// Looks up the displayed quest text through InfoQuestManager using the given key;
    /// InfoQuestShow below empties it.
    /// </summary>
    public void InfoQuest(string infoQuestText)
    {
        this.txtInfoQuest.text = this.infoQuestManager.GetInfoQuestText(infoQuestText);
    }

    public void InfoQuestShow()
    {
        this.txtInfoQuest.text = string.Empty;
    }
}
