/*
 * Condition step that is true when the last decision recorded by DecisionSystem equals
 * resultToCheck; it ends at once.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionIfLastDecision : SubActionIf
    {
        private bool result;

        public string resultToCheck = string.Empty;

        public override string GetName()
        {
            return "If decision result " + (resultToCheck != string.Empty ? resultToCheck : "NULL");
        }

        protected override void OnStart()
        {
            // Read once at start, so GetResult keeps this value even if a later decision is made.
            result = MonoBehaviourSingleton<DecisionSystem>.Instance.GetLastDecision() == resultToCheck;
            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }

        public override bool GetResult()
        {
            return result;
        }
    }
}
