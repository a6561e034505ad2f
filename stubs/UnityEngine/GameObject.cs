// Stand-in for the Unity engine (UnityEngine.GameObject): components, activity, tags, Find and
// SendMessage/BroadcastMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject by keeping a list of components with the Transform always in
    /// slot 0, deriving hierarchy activity from parents, and finding objects, components and
    /// message receivers by walking the engine's registered objects or the Transform tree.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal Scene sceneValue;
        string tagValue = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            sceneValue = Engine.CurrentScene;
            Engine.Register(this);
            components.Add(new Transform { gameObjectValue = this });
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        /// <summary>
        /// Any int is stored here, while Unity limits layers to 0 through 31.
        /// </summary>
        public int layer { get; set; }
        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Scene scene { get { return sceneValue; } }

        internal void SetSceneDeep(Scene s)
        {
            sceneValue = s;
            foreach (Transform c in transform.children) c.gameObject.SetSceneDeep(s);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActivityChanged(this, wasActive);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            // One Rigidbody an object, as in Unity: a second is refused with an error.
            if (typeof(Rigidbody).IsAssignableFrom(type) && GetComponent<Rigidbody>() != null)
            {
                Debug.LogError("The component " + type.Name + " can't be added because " + name + " already contains the same component.");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                Transform old = transform;
                t.gameObjectValue = this;
                t.CopyFrom(old);
                components[0] = t;
                old.destroyed = true;
                return t;
            }
            c.gameObjectValue = this;
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal IEnumerable<Component> Live(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public Component GetComponent(Type type) { return Live(type).FirstOrDefault(); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return Live(typeof(T)).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToList())
                foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(g => g.Live(type)).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.Live(typeof(T))).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour mb && !c.destroyed) any |= Engine.CallMessage(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // message, unlike Unity, which reports a missing receiver for RequireReceiver.
            foreach (var g in Tree(false).ToList()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                var starts = name.StartsWith("/") ? Engine.Roots() : Engine.AllGameObjects();
                foreach (var first in starts.Where(g => g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform t = parts.Length == 1 ? first.transform : first.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.AllGameObjects().FirstOrDefault(g => g.tagValue == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().Where(g => g.tagValue == tag && g.activeInHierarchy).ToArray(); }
    }
}
