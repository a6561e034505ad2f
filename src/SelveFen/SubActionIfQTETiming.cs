/*
 * Conditional sub-action that creates a timing prompt at position lasting duration through the
 * PromptManager singleton. It stays running until the prompt's result event stores success in
 * result and ends it. GetResult returns that stored value.
 */
using SelveFen;
using UnityEngine.Profiling;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionIfQTETiming : SubActionIf
    {
        #region Public fields

        public bool result;

        public Vector3 position = Vector3.zero;
        public float duration = 5.0f;

        #endregion

        #region Public methods

        public override string GetName()
        {
            return "If QTE Timing succeeded";
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            QTEPressPrompt timingPrompt = MonoBehaviourSingleton<PromptManager>.Instance.CreateTimingPrompt(position, duration);

            // Only the result event is handled; no start or stop hooks are attached.
            timingPrompt.OnResult += (succeeded) =>
            {
                isEnded = true;
                result = succeeded;
            };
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
