/*
 * Canvas label that follows an interactive hotspot on screen and shows its localized name, with
 * animator states for fading and selection. Initialize must be called before the first Update,
 * since Update and the label text both read the connected hotspot.
 */
using SelveFen;
using UnityEngine;
using UnityEngine.UI;

public class InteractionPrompt : MonoBehaviour
{
    public InteractiveObjectHotspot connectedEntity;
    RectTransform rectTransform;
    Text label;
    Animator animator;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        label = GetComponentInChildren<Text>(true);
        animator = GetComponent<Animator>();

        // Advancing the animator one frame right after creation evaluates its default state.
        animator.Update(Time.deltaTime);
    }

    public void SetState(InteractionPromptState newState)
    {
        // Each value maps to the animator state of the same name; any other value leaves the
        // current animation playing.
        if (newState == InteractionPromptState.FadeOut)
        {
            animator.Play("FadeOut");
        }
        else if (newState == InteractionPromptState.FadeIn)
        {
            animator.Play("FadeIn");
        }
        else if (newState == InteractionPromptState.Deselect)
        {
            animator.Play("Deselect");
        }
        else if(newState == InteractionPromptState.Select)
        {
            animator.Play("Select");
        }
    }

    void Update()
    {
        // lookAtOffset lifts the anchor away from the hotspot's pivot; z is zeroed because the
        // prompt is positioned in screen space.
        Vector3 position = connectedEntity.transform.position + connectedEntity.lookAtOffset;
        position = Camera.main.WorldToScreenPoint(position);
        position.z = 0;
        rectTransform.position = position;
    }

    /// <summary>
    /// The code argument is not used; the name is looked up again in the Hotspots table, which
    /// picks up the active language.
    /// </summary>
    public void ChangedLanguage(LanguageCode code)
    {
        label.text = Language.Get(connectedEntity.l_name, "Hotspots");
    }

    public void Initialize(InteractiveObjectHotspot entity)
    {
        connectedEntity = entity;
        label.text = Language.Get(connectedEntity.l_name, "Hotspots");
    }
}
