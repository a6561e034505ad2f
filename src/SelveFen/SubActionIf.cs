/*
 * Hidden abstract base for conditional sub-actions; each subclass stores a boolean and exposes it
 * through GetResult.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Hidden)]
	public abstract class SubActionIf : SubAction
    {
        #region Public methods

        public abstract bool GetResult();

        #endregion
    }
}
