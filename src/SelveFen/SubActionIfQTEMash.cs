/*
 * Conditional sub-action that shows a button-mash prompt through the PromptManager singleton and
 * waits for its outcome. OnStart creates the prompt at position with the duration, increment and
 * decay settings. It hooks the prompt's start and stop events to optional actions. Only the result
 * event stores success and ends the sub-action, so GetResult is meaningful once the prompt has
 * reported.
 */
using SelveFen;
using UnityEngine.Profiling;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionIfQTEMash : SubActionIf
    {
        #region Public fields
        /// <summary>
        /// Optional pair. Both the object and the action must be set, and the object must resolve
        /// to an interactive object, before the action runs on mash start.
        /// </summary>
        public UnityEngine.Object objectToCallOnStartMash;
        public ActionMain actionToCallOnStartMash;
        /// <summary>
        /// Same rule as the start pair, applied when the mash stops.
        /// </summary>
        public UnityEngine.Object objectToCallOnStopMash;
        public ActionMain actionToCallOnStopMash;
        public bool result;

        public Vector3 position = Vector3.zero;
        public float duration = 5.0f;
        public float increment = 10.0f;
        public float decay = 30.0f;

        #endregion

        #region Public methods

        public override string GetName()
        {
            return "If QTE Mash succeeded";
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            QTEMashPrompt mashPrompt = MonoBehaviourSingleton<PromptManager>.Instance.CreateMashPrompt(position, duration, increment, decay);
            // The handlers are attached right after creation, and each run of this sub-action
            // creates its own prompt.
            mashPrompt.OnStart += OnStartMash;

            mashPrompt.OnStop += OnStopMash;

            // Both fields change in this one callback; until it fires, the sub-action stays
            // running.
            mashPrompt.OnResult += (succeeded) =>
            {
                isEnded = true;
                result = succeeded;
            };
        }

        private void OnStartMash()
        {
            if(objectToCallOnStartMash != null && actionToCallOnStartMash != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToCallOnStartMash);
                if (interactiveObject != null)
                {
                     // The resolved interactive object only gates the call; the action is
                     // triggered through the ActionSystem singleton without it.
                     MonoBehaviourSingleton<ActionSystem>.Instance.Trigger(actionToCallOnStartMash);
                }
            }
        }

        private void OnStopMash()
        {
            if (objectToCallOnStopMash != null && actionToCallOnStopMash != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToCallOnStopMash);
                if (interactiveObject != null)
                {
                    MonoBehaviourSingleton<ActionSystem>.Instance.Trigger(actionToCallOnStopMash);
                }
            }
        }


        protected override void OnUpdate()
        {
        }

        public override bool GetResult()
        {
            return result;
        }
        #endregion
    }
}
