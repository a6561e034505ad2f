/*
 * Conditionals-group sub-action labelled "Else" that has no fields and does nothing when run:
 * OnStart only marks it ended and OnUpdate is empty.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
	public class SubActionElse : SubAction
    {
        #region Public methods

        public override string GetName()
        {
            return "Else";
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
