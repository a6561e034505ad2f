/*
 * Action that fires on entering or leaving a scene; CanTrigger matches the requested direction
 * against executionType, and CalledByOtherAction never matches.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public class ActionScene : ActionMain
    {
        public ExecutionSceneType executionType;

        public ActionScene()
        {
            // The label comes from whatever executionType holds at construction.
            this.actionName = GetDefaultName();
        }

        public override string GetDefaultName()
        {
            return executionType == ExecutionSceneType.CalledByOtherAction ? "Called by other action" :
                (executionType == ExecutionSceneType.OnSceneEnter ? "On scene enter" :
                "On scene exit");
        }

        public bool CanTrigger(bool isEnter)
        {
            if (executionType == ExecutionSceneType.OnSceneEnter && isEnter == true || executionType == ExecutionSceneType.OnSceneExit && isEnter == false)
            {
                return true;
            }

            return false;
        }
    }
}
