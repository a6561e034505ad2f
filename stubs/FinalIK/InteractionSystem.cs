// Stand-in for Final IK's interaction system (RootMotion.FinalIK): no hand is posed; an interaction
// runs for a fixed time on its effector, fires the object's events at their times (messages to their
// recipients) and then stops. Written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector
    {
        Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot
    }

    public class InteractionObject : MonoBehaviour
    {
        [Serializable]
        public class Message
        {
            public string function;
            // No recipient: the interacting character gets it.
            public GameObject recipient;
        }

        [Serializable]
        public class InteractionEvent
        {
            public float time;
            public bool pickUp;
            public Message[] messages = new Message[0];
        }

        public InteractionEvent[] events = new InteractionEvent[0];

        // Seconds an interaction with this object lasts.
        public float length = 1f;
    }

    public class InteractionSystem : MonoBehaviour
    {
        public delegate void InteractionDelegate(FullBodyBipedEffector effectorType, InteractionObject interactionObject);

        public InteractionDelegate OnInteractionStart;
        public InteractionDelegate OnInteractionPickUp;
        public InteractionDelegate OnInteractionStop;

        public float speed = 1f;

        private class Running
        {
            public InteractionObject obj;
            public float timer;
            public int nextEvent;
        }

        private readonly Dictionary<FullBodyBipedEffector, Running> running = new Dictionary<FullBodyBipedEffector, Running>();

        public bool StartInteraction(FullBodyBipedEffector effectorType, InteractionObject interactionObject, bool interrupt)
        {
            if (interactionObject == null)
                return false;
            if (running.ContainsKey(effectorType) && !interrupt)
                return false;
            running[effectorType] = new Running { obj = interactionObject };
            OnInteractionStart?.Invoke(effectorType, interactionObject);
            return true;
        }

        public bool StopInteraction(FullBodyBipedEffector effectorType)
        {
            Running r;
            if (!running.TryGetValue(effectorType, out r))
                return false;
            running.Remove(effectorType);
            OnInteractionStop?.Invoke(effectorType, r.obj);
            return true;
        }

        void Update()
        {
            foreach (FullBodyBipedEffector effector in new List<FullBodyBipedEffector>(running.Keys))
            {
                Running r;
                if (!running.TryGetValue(effector, out r))
                    continue;
                r.timer += Time.deltaTime * speed;

                InteractionObject.InteractionEvent[] events = r.obj != null ? r.obj.events : new InteractionObject.InteractionEvent[0];
                while (r.nextEvent < events.Length && events[r.nextEvent].time <= r.timer)
                {
                    InteractionObject.InteractionEvent e = events[r.nextEvent++];
                    // A pick-up event here only fires OnInteractionPickUp, while Final IK also
                    // parents the interaction object to the effector's bone.
                    if (e.pickUp)
                        OnInteractionPickUp?.Invoke(effector, r.obj);
                    foreach (InteractionObject.Message m in e.messages)
                    {
                        if (string.IsNullOrEmpty(m.function))
                            continue;
                        GameObject recipient = m.recipient != null ? m.recipient : gameObject;
                        recipient.SendMessage(m.function, SendMessageOptions.DontRequireReceiver);
                    }
                    if (!running.ContainsKey(effector) || running[effector] != r)
                        break;
                }

                if (running.TryGetValue(effector, out Running current) && current == r && r.nextEvent >= events.Length
                    && (r.obj == null || r.timer >= r.obj.length))
                {
                    StopInteraction(effector);
                }
            }
        }
    }
}
