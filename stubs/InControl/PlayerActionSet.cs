// Stand-in for InControl's PlayerActionSet: creates its actions and tracks the last input type.
// Written from its callers in src/.
using System;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        internal int clearedFrame = -1;

        public event Action<BindingSourceType> OnLastInputTypeChanged;

        public BindingSourceType LastInputType { get; private set; }

        protected PlayerActionSet()
        {
            LastInputType = BindingSourceType.None;
        }

        protected PlayerAction CreatePlayerAction(string name)
        {
            // The action is not added to the set here, while InControl lists it among the set's
            // Actions.
            return new PlayerAction(name, this);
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
