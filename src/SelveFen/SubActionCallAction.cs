/*
 * Runs another action through the ActionSystem singleton and stays open until that system reports
 * the same action ended. When objectToCall is unset or has no InteractiveObject, it finishes at
 * once without triggering anything.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Actions)]
	public class SubActionCallAction : SubAction
	{
		public UnityEngine.Object	objectToCall;
		public ActionMain			actionToCall;

		public override string GetName()
		{
			if (actionToCall == null)
				return "Call action...";
			return "Call " + (objectToCall != null ? objectToCall.name : "NULL") + "." + actionToCall.actionName;
		}

		protected override void OnStart()
		{
			if (objectToCall != null)
			{
				InteractiveObject io = InteractiveObject.GetInteractiveObject(objectToCall);
				if (io != null)
				{
					// Subscribing before Trigger means an end event raised during Trigger itself
					// is still caught.
					MonoBehaviourSingleton<ActionSystem>.Instance.OnActionEnd += OnEnd;
					MonoBehaviourSingleton<ActionSystem>.Instance.Trigger(actionToCall);
				}
				else
				{
					isEnded = true;
				}
			}
			else
			{
				isEnded = true;
			}
		}

		void OnEnd(ActionMain action)
		{
			// The event fires for every ending action, so only the called one unsubscribes and
			// finishes this step.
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
