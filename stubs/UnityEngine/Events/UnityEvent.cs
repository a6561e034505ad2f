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

    public enum PersistentListenerMode { Void = 1, Float = 4 }

    // One listener as the scene file stores it: target object, method name and an optional fixed
    // float argument. Kept as data so that Instantiate can point the target at the copy.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public float floatArgument;

        internal void Invoke()
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            if (mode == PersistentListenerMode.Void) Call(Type.EmptyTypes, new object[0]);
            else Call(new[] { typeof(float) }, new object[] { floatArgument });
        }

        void Call(Type[] types, object[] args)
        {
            MethodInfo m = Find(target.GetType(), methodName, types);
            if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static MethodInfo Find(Type type, string name, Type[] types)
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

        public Object GetPersistentTarget(int index) { return index >= 0 && index < Persistent.Count ? Persistent[index].target : null; }

        protected void AddCall(Delegate call) { if (call != null) Runtime.Add(call); }

        // The stand-in's way of wiring a listener as a scene would (the editor's
        // UnityEventTools.AddPersistentListener): a method without arguments.
        public void AddPersistentListener(Object target, string methodName)
        {
            Persistent.Add(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Void });
        }
        // A listener with a fixed float argument, as the inspector sets it.
        public void AddPersistentListener(Object target, string methodName, float argument)
        {
            Persistent.Add(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Float, floatArgument = argument });
        }

        // Persistent listeners first, then runtime ones, each in the order added. Listeners
        // added or removed during the call take effect on the next Invoke.
        protected void InvokeAll(object[] args)
        {
            foreach (var p in Persistent.ToArray()) p.Invoke();
            foreach (var d in Runtime.ToArray()) InvokeDelegate(d, args);
        }
        protected abstract void InvokeDelegate(Delegate d, object[] args);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { InvokeAll(new object[0]); }
        protected override void InvokeDelegate(Delegate d, object[] args) { ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
        protected override void InvokeDelegate(Delegate d, object[] args) { ((UnityAction<T0>)d)((T0)args[0]); }
    }
}
