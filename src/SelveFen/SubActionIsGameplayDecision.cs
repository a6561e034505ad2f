/*
 * Sub-action that turns the selected EnabledType into the public isGameplayDecision flag:
 * DialogueDecision stores false and GameplayDecision stores true. OnStart sets the flag and ends
 * at once, and the flag stays on the object afterwards.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
	public class SubActionIsGameplayDecision : SubAction
    {
        public enum EnabledType { DialogueDecision, GameplayDecision }

        public EnabledType enabledType = EnabledType.DialogueDecision;
        public GameObject chosenObject;

        public bool isGameplayDecision;

        #region Public methods

        public override string GetName()
        {
            return "DECISION IS: " + enabledType.ToString();
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            if (enabledType == EnabledType.DialogueDecision)
            {
                isGameplayDecision = false;
            }
            else
            {
                isGameplayDecision = true;
            }
            IsGameplayDecision(isGameplayDecision);
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Returns its argument as given; it neither reads nor changes the field.
        /// </summary>
        public bool IsGameplayDecision(bool isDecisionGameplay)
        {

            return isDecisionGameplay;



        }

        #endregion
    }
}
