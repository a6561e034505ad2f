/*
 * Invokes a UnityEvent and may wait for it. When the event's first persistent target is a
 * component whose GameObject carries an ActionMonoBehaviour, the step waits for that script's
 * OnEnd; otherwise it finishes as soon as the event is invoked.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Actions)]
	public class SubActionCallFunction : SubAction
	{
		[SerializeField]
		public UnityEvent functionCall;
		
		public string customName = string.Empty;

		public override string GetName()
		{
			return ("Call function" + (customName != string.Empty ? " (" + customName + ")" : string.Empty));
		}

		protected override void OnStart()
		{
			// Only persistent listener 0 is inspected, and a target that is not a Component casts
			// to null and takes the finish-at-once branch.
			Component component = functionCall.GetPersistentTarget(0) as Component;
			if(component != null)
			{
				ActionMonoBehaviour script = component.GetComponent<ActionMonoBehaviour>();
				if(script != null)
					script.OnEnd += OnEnd;
                else
                {
					isEnded = true;
                }
			}
            else
            {
				isEnded = true;
            }
			// Invoke runs after the subscription, so an OnEnd raised inside the call is not
			// missed.
			functionCall.Invoke();
		}

		protected override void OnUpdate()
		{

		}

		protected void OnEnd()
		{
		    (functionCall.GetPersistentTarget(0) as Component).GetComponent<ActionMonoBehaviour>().OnEnd -= OnEnd;
			isEnded = true;
		}
	}
}
