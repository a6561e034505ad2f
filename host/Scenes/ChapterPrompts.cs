// The chapter's PromptManager with the prompt prefabs it instantiates: the hotspot label (an
// animator with FadeIn, Select, Deselect and FadeOut states, and its Text) and the lane arrow (an
// animator fading out or pressed by trigger). Prefabs are kept under an inactive holder, so they
// do not run until instantiated.
using UnityEngine;
using UnityEngine.UI;

static class ChapterPrompts
{
    public static PromptManager Build()
    {
        var manager = new GameObject("PromptManager").AddComponent<PromptManager>();
        var prefabs = Ui.Object("Prefabs", manager.transform, false).transform;

        var interaction = Ui.Object("InteractionPrompt", prefabs);
        var fades = new RuntimeAnimatorController { name = "InteractionPrompt" };
        fades.AddState("Hidden");
        foreach (var state in new[] { "FadeIn", "Select", "Deselect", "FadeOut" }) fades.AddState(state, 0, 0.25f);
        interaction.AddComponent<Animator>().runtimeAnimatorController = fades;
        Ui.Text("Label", interaction.transform);
        interaction.AddComponent<InteractionPrompt>();
        manager.interactionPromptPrefab = interaction;

        var arrow = Ui.Object("ArrowPrompt", prefabs);
        var arrows = new RuntimeAnimatorController { name = "ArrowPrompt" };
        arrows.AddState("Show");
        arrows.AddState("FadeOut", 0, 0.25f);
        arrows.AddState("Press", 0, 0.25f);
        arrows.AddTransition(null, "FadeOut", "fadeout");
        arrows.AddTransition(null, "Press", "press");
        arrow.AddComponent<Animator>().runtimeAnimatorController = arrows;
        arrow.AddComponent<ArrowPrompt>();
        manager.arrowPromptPrefab = arrow;
        return manager;
    }
}
