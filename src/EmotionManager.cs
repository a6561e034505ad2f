/*
 * Maps an Emotion value to a SALSA RandomEyes3D custom facial shape and to a DialogueCutsceneSet,
 * and uses that set to pick dialogue animations. SetEmotion applies the shape and records the
 * emotion. TriggerAnimation takes overrideCutscenes if it is assigned, otherwise the current
 * emotion's set. It chooses a random entry from the short, medium or long list by clip length and
 * fires an overlay or cutscene trigger on the animator, with group and animation IDs. Each
 * DialogueSystem dialogue end sets the animator's "dialogueEnd" trigger.
 */
using UnityEngine;
using CrazyMinnow.SALSA;

public class EmotionManager : MonoBehaviour
{
    /// <summary>
    /// Upper bounds in the same unit as clipLength: up to 3 is short, up to 7 is medium, and
    /// anything longer is long.
    /// </summary>
    const float SHORT_MAX_LENGTH = 3.0f;
    const float MEDIUM_MAX_LENGTH = 7.0f;

    const string NORMAL_SHAPE_ID = "None";
    const string HOLDGIFT_SHAPE_ID = "Emotions.holdgift";
    const string HAPPY_SHAPE_ID = "Emotions.happy";
    const string SAD_SHAPE_ID = "Emotions.sad";
    const string SURPRISED_SHAPE_ID = "Emotions.supprised";
    const string ANGRY_SHAPE_ID = "Emotions.angry";

    const string DISAGREEMENT_SHAPE_ID = "Emotions.disagreement";
    const string EMBARASSED_SHAPE_ID = "Emotions.embarassed";
    const string EXCITEMENT_SHAPE_ID = "Emotions.excitement";
    const string LAUGH_SHAPE_ID = "Emotions.laugh";
    const string YES_SHAPE_ID = "Emotions.yes";
    const string SIT_LEG_WIDE_SHAPE_ID = "Emotions.sitLegWide";

    RandomEyes3D customShapes;

    public DialogueCutsceneSet normalCutsceneSet;
    public DialogueCutsceneSet happyCutsceneSet;
    public DialogueCutsceneSet sadCutsceneSet;
    public DialogueCutsceneSet surprisedCutsceneSet;
    public DialogueCutsceneSet angryCutsceneSet;

    public DialogueCutsceneSet disagreementCutsceneSet;
    public DialogueCutsceneSet embarassedCutsceneSet;
    public DialogueCutsceneSet excitementCutsceneSet;
    public DialogueCutsceneSet laughCutsceneSet;
    public DialogueCutsceneSet yesCutsceneSet;
    public DialogueCutsceneSet holdGiftCutsceneSet;
    public DialogueCutsceneSet sitLegWideCutsceneSet;

    /// <summary>
    /// When assigned, this set replaces every per-emotion set in GetEmotionSet.
    /// </summary>
    public DialogueCutsceneSet overrideCutscenes;

    Emotion currentEmotion;

    Animator animator;
    CutsceneStateBehaviour cutscene;
    /// <summary>
    /// Read only for the log message when no animation plays.
    /// </summary>
    OverlayStateBehaviour overlay;

    public void OnEnable()
    {
        customShapes = GetComponent<RandomEyes3D>();

        animator = GetComponent<Animator>();
        // Lets the component sit on a child object while driving the parent's animator.
        if (animator == null) animator = GetComponentInParent<Animator>();
        cutscene = animator.GetBehaviour<CutsceneStateBehaviour>();
        overlay = animator.GetBehaviour<OverlayStateBehaviour>();

        // Each enable resets the face and set choice to Normal, so an emotion does not carry over
        // a disable.
        SetEmotion(Emotion.Normal);

        // DialogueSystem.Instance is dereferenced here and in OnDisable, so it must exist whenever
        // this component is enabled or disabled.
        DialogueSystem.Instance.OnDialogueEnd += OnDialogueEnd;
    }

    public void OnDisable()
    {
        DialogueSystem.Instance.OnDialogueEnd -= OnDialogueEnd;
    }

    public void OnDialogueEnd()
    {
        animator.SetTrigger("dialogueEnd");
    }

    public void SetEmotion(Emotion emotion)
    {
        // An emotion with no case leaves the current shape in place but is still recorded, and
        // GetEmotionSet then falls back to the normal set.
        switch(emotion)
        {
            case Emotion.Angry:
                customShapes.SetCustomShape(ANGRY_SHAPE_ID);
                break;
            case Emotion.Happy:
                customShapes.SetCustomShape(HAPPY_SHAPE_ID);
                break;
            case Emotion.Normal:
                customShapes.SetCustomShape(NORMAL_SHAPE_ID);
                break;
            case Emotion.HoldGift:
                customShapes.SetCustomShape(HOLDGIFT_SHAPE_ID);
                break;
            case Emotion.Sad:
                customShapes.SetCustomShape(SAD_SHAPE_ID);
                break;
            case Emotion.Surprised:
                customShapes.SetCustomShape(SURPRISED_SHAPE_ID);
                break;
            case Emotion.Disagreement:
                customShapes.SetCustomShape(DISAGREEMENT_SHAPE_ID);
                break;
            case Emotion.Embarassed:
                customShapes.SetCustomShape(EMBARASSED_SHAPE_ID);
                break;
            case Emotion.Excitement:
                customShapes.SetCustomShape(EXCITEMENT_SHAPE_ID);
                break;
            case Emotion.Laugh:
                customShapes.SetCustomShape(LAUGH_SHAPE_ID);
                break;
            case Emotion.Yes:
                customShapes.SetCustomShape(YES_SHAPE_ID);
                break;
            case Emotion.SitLegWide:
                customShapes.SetCustomShape(SIT_LEG_WIDE_SHAPE_ID);
                break;
        }
        currentEmotion = emotion;
    }

    public void TriggerAnimation(float clipLength)
    {
        // get the emotion set and see if we're overlay or cutscene
        DialogueCutsceneSet emotionSet = GetEmotionSet();

        CutsceneReference selectedCutscene;

        // pick which length category of the emotion set to use
        if(clipLength <= SHORT_MAX_LENGTH) selectedCutscene = emotionSet.shortCutscenes.values[Random.Range(0, emotionSet.shortCutscenes.values.Length)];
        else if(clipLength <= MEDIUM_MAX_LENGTH) selectedCutscene = emotionSet.mediumCutscenes.values[Random.Range(0, emotionSet.mediumCutscenes.values.Length)];
        else selectedCutscene = emotionSet.longCutscenes.values[Random.Range(0, emotionSet.longCutscenes.values.Length)];

        // An entry plays only if it is allowed to override cutscenes or no cutscene is currently
        // running; isOverlay decides which trigger is fired.
        if (selectedCutscene.isOverlay && (selectedCutscene.overrideCutscenes || !cutscene.IsCutscene()))
        {
            animator.SetInteger("cutsceneGroupID", selectedCutscene.cutsceneGroupID);
            animator.SetInteger("cutsceneAnimationID", selectedCutscene.cutsceneAnimationID);
            animator.SetTrigger("playOverlayAnimation");
            // Updating with zero delta time makes the animator take up the parameters and trigger
            // now, instead of on its next regular update.
            animator.Update(0.0f);
        }
        else if(!selectedCutscene.isOverlay && (selectedCutscene.overrideCutscenes || !cutscene.IsCutscene()))
        {
            animator.SetInteger("cutsceneGroupID", selectedCutscene.cutsceneGroupID);
            animator.SetInteger("cutsceneAnimationID", selectedCutscene.cutsceneAnimationID);
            animator.SetTrigger("playCutsceneAnimation");
            animator.Update(0.0f);
        }
        else
        {
            print("Not playing dialogue animation! overlay: " + selectedCutscene.isOverlay + " override: " + selectedCutscene.overrideCutscenes + " isCutscene: " + cutscene.IsCutscene() + " overlay: " + overlay.IsOverlay());
        }
    }

    DialogueCutsceneSet GetEmotionSet()
    {
        // An assigned override wins over the current emotion entirely.
        if (overrideCutscenes != null) return overrideCutscenes;

        switch (currentEmotion)
        {
            case Emotion.Angry:
                return angryCutsceneSet;
            case Emotion.Happy:
                return happyCutsceneSet;
            case Emotion.Normal:
                return normalCutsceneSet;
            case Emotion.HoldGift:
                return holdGiftCutsceneSet;
            case Emotion.Sad:
                return sadCutsceneSet;
            case Emotion.Surprised:
                return surprisedCutsceneSet;
            case Emotion.Disagreement:
                return disagreementCutsceneSet;
            case Emotion.Embarassed:
                return embarassedCutsceneSet;
            case Emotion.Excitement:
                return excitementCutsceneSet;
            case Emotion.Laugh:
                return laughCutsceneSet;
            case Emotion.Yes:
                return yesCutsceneSet;
            case Emotion.SitLegWide:
                return sitLegWideCutsceneSet;
        }
        // Reached only for emotions without a case above.
        return normalCutsceneSet;
    }
}
