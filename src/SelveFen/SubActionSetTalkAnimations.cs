/*
 * Assigns a dialogue cutscene set as the talk-animation override of a character's EmotionManager,
 * then ends.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Sets a talk animations for a character
    /// </summary>
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionSetTalkAnimations : SubAction
    {
        
        public InteractiveObjectCharacter character;
        public DialogueCutsceneSet animations;
        

         public override string GetName()
        {
            return (character == null ? "NULL" : character.l_name) + " talk anim (" + (animations == null ? "NULL" : animations.name) + ")";
        }
        
         protected override void OnStart()
        {

            if (character != null)
            {

                // GetComponentInChildren also checks the character's own object; a null animations
                // value is written as is, replacing any earlier override with null.
                character.transform.GetComponentInChildren<EmotionManager>().overrideCutscenes = animations;
                
            }
            isEnded = true;
        }

        protected override void OnUpdate() { }
    }
}
