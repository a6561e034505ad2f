/*
 * Waits for an action to end. It finishes at once unless objectToCall has an InteractiveObject and
 * IsAction accepts actionToCall. In that case it stays open until the end event names that action.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Actions)]
	[SubActionNoWait]
	public class SubActionWaitForActionEnd : SubAction
	{
		public UnityEngine.Object	objectToCall;
		public ActionMain			actionToCall;

		public override string GetName()
		{
			if (actionToCall == null)
				return "Wait for action...";
			return "Wait for " + objectToCall.name + "." + actionToCall.actionName;
		}

		protected override void OnStart()
		{
			// Starting as finished covers every early exit; only the waiting branch clears the
			// flag.
			isEnded = true;
			if (objectToCall != null)
			{
				InteractiveObject io = InteractiveObject.GetInteractiveObject(objectToCall);
				if (io != null && MonoBehaviourSingleton<ActionSystem>.Instance.IsAction(actionToCall))
				{
					isEnded = false;
					MonoBehaviourSingleton<ActionSystem>.Instance.OnActionEnd += OnEnd;
				}
			}
		}

		void OnEnd(ActionMain action)
		{
			if (action == actionToCall)
			{
				MonoBehaviourSingleton<ActionSystem>.Instance.OnActionEnd -= OnEnd;
				isEnded = true;
			}
		}

		protected override void OnUpdate()
		{

		}
	}
}
