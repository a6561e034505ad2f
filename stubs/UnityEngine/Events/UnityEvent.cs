// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with
// persistent (scene-wired) and runtime listeners, called in order. Written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

    // One listener as the scene file stores it: target object, method name and an optional fixed
    // argument. Kept as data so that Instantiate can point the target at the copy.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke(Type[] eventTypes, object[] eventArgs)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            object arg;
            Type argType;
            switch (mode)
            {
                case PersistentListenerMode.EventDefined: Call(eventTypes, eventArgs); return;
                case PersistentListenerMode.Void: Call(Type.EmptyTypes, new object[0]); return;
                case PersistentListenerMode.Object: arg = objectArgument; argType = objectArgument != null ? objectArgument.GetType() : typeof(Object); break;
                case PersistentListenerMode.Int: arg = intArgument; argType = typeof(int); break;
                case PersistentListenerMode.Float: arg = floatArgument; argType = typeof(float); break;
                case PersistentListenerMode.String: arg = stringArgument; argType = typeof(string); break;
                default: arg = boolArgument; argType = typeof(bool); break;
            }
            Call(new[] { argType }, new[] { arg });
        }

        void Call(Type[] types, object[] args)
        {
            MethodInfo m = Find(target.GetType(), methodName, types);
            if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static MethodInfo Find(Type type, string name, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != types.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length; i++)
                        if (!ps[i].ParameterType.IsAssignableFrom(types[i])) { ok = false; break; }
                    if (ok) return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls;

        List<PersistentCall> Persistent { get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); } }
        List<Delegate> Runtime { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        protected abstract Type[] EventTypes { get; }

        public Object GetPersistentTarget(int index) { return index >= 0 && index < Persistent.Count ? Persistent[index].target : null; }

        protected void AddCall(Delegate call) { if (call != null) Runtime.Add(call); }

        // The stand-in's way of wiring a listener as a scene would (the editor's
        // UnityEventTools.AddPersistentListener): the event's own arguments are passed on when
        // the method takes them, otherwise the method is called without arguments.
        public void AddPersistentListener(Object target, string methodName)
        {
            var mode = EventTypes.Length > 0 && PersistentCall.Find(target.GetType(), methodName, EventTypes) != null
                ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
            Persistent.Add(new PersistentCall { target = target, methodName = methodName, mode = mode });
        }
        // A listener with a fixed argument (int, float, string, bool or an Object), as the inspector sets it.
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            var call = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case int i: call.mode = PersistentListenerMode.Int; call.intArgument = i; break;
                case float f: call.mode = PersistentListenerMode.Float; call.floatArgument = f; break;
                case string s: call.mode = PersistentListenerMode.String; call.stringArgument = s; break;
                case bool b: call.mode = PersistentListenerMode.Bool; call.boolArgument = b; break;
                default: call.mode = PersistentListenerMode.Object; call.objectArgument = (Object)argument; break;
            }
            Persistent.Add(call);
        }

        // Persistent listeners first, then runtime ones, each in the order added. Listeners
        // added or removed during the call take effect on the next Invoke.
        protected void InvokeAll(object[] args)
        {
            Type[] types = EventTypes;
            foreach (var p in Persistent.ToArray()) p.Invoke(types, args);
            foreach (var d in Runtime.ToArray()) InvokeDelegate(d, args);
        }
        protected abstract void InvokeDelegate(Delegate d, object[] args);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        static readonly Type[] types = new Type[0];
        protected override Type[] EventTypes { get { return types; } }
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { InvokeAll(new object[0]); }
        protected override void InvokeDelegate(Delegate d, object[] args) { ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        static readonly Type[] types = { typeof(T0) };
        protected override Type[] EventTypes { get { return types; } }
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
        protected override void InvokeDelegate(Delegate d, object[] args) { ((UnityAction<T0>)d)((T0)args[0]); }
    }
}
