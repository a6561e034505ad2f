// Stand-in for InControl's PlayerActionSet: owns its actions and tracks the last input type.
// Written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> actions = new List<PlayerAction>();
        internal int clearedFrame = -1;

        public event Action<BindingSourceType> OnLastInputTypeChanged;

        public BindingSourceType LastInputType { get; private set; }

        public IList<PlayerAction> Actions { get { return actions; } }

        protected PlayerActionSet()
        {
            LastInputType = BindingSourceType.None;
        }

        protected PlayerAction CreatePlayerAction(string name)
        {
            PlayerAction action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            return new PlayerOneAxisAction(negativeAction, positiveAction);
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        public void ClearInputState()
        {
            clearedFrame = Time.frameCount;
        }

        internal void SetLastInputType(BindingSourceType type)
        {
            if (type == LastInputType)
                return;
            LastInputType = type;
            OnLastInputTypeChanged?.Invoke(type);
        }
    }
}
