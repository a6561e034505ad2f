/*
 * Base for one scripted step. Execute starts it, and Update drives it each frame until a subclass
 * sets isEnded. IsEnded lets the runner advance.
 */
using UnityEngine;
using System;

namespace SelveFen
{
    [Serializable]
    public abstract class SubAction : ScriptableObject
    {

        public delegate void EndedAction(SubAction action);
        public event EndedAction OnSubActionEnded;
        /// <summary>
        /// Starts true, so a step that was never executed reads as ended.
        /// </summary>
        protected bool isEnded = true;
        [HideInInspector]
        public bool waitForEnd = true;

        public void Execute()
        {
            isEnded = false;
            OnStart();
            // OnSubActionEnded fires only when OnStart or OnUpdate set isEnded. Stop, or a flag
            // set from a callback, ends the step without raising it.
            if (isEnded)
            {
                End();
            }
        }

        public void Stop()
        {
            isEnded = true;
        }

        public void Update()
        {
            if (!isEnded)
            {
                OnUpdate();
                if (isEnded)
                {
                    End();
                }
            }
        }

        private void End()
        {
            if (OnSubActionEnded != null)
            {
                OnSubActionEnded(this);
            }
        }

        public bool IsEnded()
        {
            return isEnded;
        }

        protected abstract void OnStart();
        protected abstract void OnUpdate();

        public abstract string GetName();
    }
}
