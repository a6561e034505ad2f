/*
 * Singleton that creates the on-screen prompts: interaction labels for hotspots, quick-time-event
 * prompts and arrow prompts, all parented to the chat bubble canvas. Interaction prompts react to
 * InteractiveSystem events subscribed while enabled: entering display range fades a prompt in,
 * leaving fades it out, and a change of current entity deselects the old prompt and selects the
 * new one. Each hotspot gets at most one prompt, created on first need and kept in a dictionary so
 * later events reuse it. A single field tracks the selected prompt.
 */
using System.Collections.Generic;
using SelveFen;
using UnityEngine;
using UnityEngine.UI;

public class PromptManager : MonoBehaviourSingleton<PromptManager>
{
    public GameObject timingPromptPrefab;
    public GameObject mashPromptPrefab;
    public GameObject arrowPromptPrefab;
    public GameObject interactionPromptPrefab;

    /// <summary>
    /// Prompt of the current entity, or null when none is selected or the selected one has left
    /// display range.
    /// </summary>
    InteractionPrompt activePrompt;

    /// <summary>
    /// Cache from hotspot to its prompt; entries are removed only when a level loads and the whole
    /// cache is cleared.
    /// </summary>
    Dictionary<InteractiveObjectHotspot, InteractionPrompt> allPrompts = new Dictionary<InteractiveObjectHotspot, InteractionPrompt>();

    void OnEnable()
    {
        InteractiveSystem.OnCurrentEntityChanged += CurrentEntityChanged;
        InteractiveSystem.OnEntityEnterDisplayRange += EntityEnterDisplayRange;
        InteractiveSystem.OnEntityExitDisplayRange += EntityExitDisplayRange;
    }

    void OnDisable()
    {
        InteractiveSystem.OnCurrentEntityChanged -= CurrentEntityChanged;
        InteractiveSystem.OnEntityEnterDisplayRange -= EntityEnterDisplayRange;
        InteractiveSystem.OnEntityExitDisplayRange -= EntityExitDisplayRange;
    }

    /// <summary>
    /// Resetting on level load drops references to the previous level's prompts, so hotspots in the
    /// new level get fresh ones.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        activePrompt = null;
        allPrompts.Clear(); // Clear cache
    }

    void CurrentEntityChanged(InteractiveObjectHotspot entity)
    {
        // The old prompt is deselected before the null check, so switching to no entity still
        // clears the highlight.
        if (activePrompt != null)
        {
            activePrompt.SetState(InteractionPromptState.Deselect);
        }

        if (entity == null)
        {
            activePrompt = null;
            return;
        }

        // Reusing a cached prompt keeps Add below from receiving a duplicate key.
        if (allPrompts.ContainsKey(entity))
        {
            activePrompt = allPrompts[entity];
            allPrompts[entity].SetState(InteractionPromptState.Select);
            return;
        }

        // Spawned at the hotspot's world anchor; InteractionPrompt.Update then converts that
        // anchor to screen space every frame.
        GameObject promptGO = Instantiate(interactionPromptPrefab, entity.transform.position + entity.lookAtOffset, Quaternion.identity, GUIManager.Instance.chatBubbleCanvas.transform);
        InteractionPrompt prompt = promptGO.GetComponent<InteractionPrompt>();
        // Initialize must run before the prompt's first Update, which reads the connected hotspot.
        prompt.Initialize(entity);
        allPrompts.Add(entity, prompt);
        activePrompt = allPrompts[entity];
        allPrompts[entity].SetState(InteractionPromptState.Select);
    }

    void EntityEnterDisplayRange(InteractiveObjectHotspot entity)
    {
        if (allPrompts.ContainsKey(entity))
        {
            allPrompts[entity].SetState(InteractionPromptState.FadeIn);
            return;
        }

        GameObject promptGO = Instantiate(interactionPromptPrefab, entity.transform.position + entity.lookAtOffset, Quaternion.identity, GUIManager.Instance.chatBubbleCanvas.transform);
        InteractionPrompt prompt = promptGO.GetComponent<InteractionPrompt>();
        prompt.Initialize(entity);
        allPrompts.Add(entity, prompt);

        allPrompts[entity].SetState(InteractionPromptState.FadeIn);
    }

    void EntityExitDisplayRange(InteractiveObjectHotspot entity)
    {
        if (allPrompts.ContainsKey(entity))
        {
            allPrompts[entity].SetState(InteractionPromptState.FadeOut);
            // Clearing the active reference keeps a later selection change from deselecting a
            // prompt that has already faded out.
            if (allPrompts[entity] == activePrompt)
            {
                activePrompt = null;
            }
        }
    }

    /// <summary>
    /// Defaults: a 5 second window, each press adds 10 percent, and the fill drains 30 percent per
    /// second.
    /// </summary>
    public QTEMashPrompt CreateMashPrompt(Vector3 worldPosition, float duration = 5.0f, float increment = 10.0f, float decay = 30.0f)
    {
        GameObject prompt = Instantiate(mashPromptPrefab, worldPosition, Quaternion.identity, GUIManager.Instance.chatBubbleCanvas.transform);
        QTEMashPrompt qte = prompt.GetComponent<QTEMashPrompt>();
        qte.duration = duration;
        qte.percentIncrement = increment;
        qte.percentDecay = decay;
        return qte;
    }

    public QTEPressPrompt CreateTimingPrompt(Vector3 worldPosition, float duration = 2.0f)
    {
        GameObject prompt = Instantiate(timingPromptPrefab, worldPosition, Quaternion.identity, GUIManager.Instance.chatBubbleCanvas.transform);
        QTEPressPrompt qte = prompt.GetComponent<QTEPressPrompt>();
        qte.duration = duration;
        return qte;
    }

    public ArrowPrompt CreateArrowPrompt(bool isUp)
    {
        // The spawn position does not matter here, since ArrowPrompt sets its own position
        // relative to the player in Awake and Update.
        GameObject prompt = Instantiate(arrowPromptPrefab, Vector3.zero, Quaternion.identity, GUIManager.Instance.chatBubbleCanvas.transform);
        ArrowPrompt ap = prompt.GetComponent<ArrowPrompt>();
        // SetUp runs after Awake, so the chosen direction affects placement only from the first
        // Update.
        ap.SetUp(isUp);
        return ap;
    }
}
