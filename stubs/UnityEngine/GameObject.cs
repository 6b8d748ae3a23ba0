// Stand-in for Unity's engine: GameObject, Component, Behaviour (hierarchy, components, activation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_dontDestroy, m_registered;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponentNoAwake(t);
            Register();
            PlayerLoop.OnHierarchyActivated(this);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            SetTransform(new Transform());
            if (register) Register();
        }
        internal void Register() { m_registered = true; s_all.Add(this); }

        internal void SetTransform(Transform t)
        {
            if ((object)m_transform != null) m_components.Remove(m_transform);
            t.m_gameObject = this;
            m_components.Insert(0, t);
            m_transform = t;
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string can be set as the tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && ((object)m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!was && activeInHierarchy) PlayerLoop.OnHierarchyActivated(this);
            else if (was && !activeInHierarchy) PlayerLoop.OnHierarchyDeactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddComponentNoAwake(type);
            if (m_registered && activeInHierarchy) PlayerLoop.OnComponentAdded(c);
            return c;
        }

        internal Component AddComponentNoAwake(Type type)
        {
            // A RectTransform replaces the plain Transform (objects made for UI).
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(m_transform)) return m_transform;
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt.CopyLocal(m_transform);
                foreach (var ch in m_transform.m_children) { ch.m_parent = nt; nt.m_children.Add(ch); }
                nt.m_parent = m_transform.m_parent;
                if ((object)nt.m_parent != null) { int i = nt.m_parent.m_children.IndexOf(m_transform); nt.m_parent.m_children[i] = nt; }
                SetTransform(nt);
                return nt;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1 })
                    if (rt != null && GetComponent(rt) == null) AddComponentNoAwake(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default;
        }
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; (object)t != null; t = t.m_parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            foreach (var ch in go.m_transform.m_children.ToArray()) Collect(ch.gameObject, includeInactive, list);
        }

        // Calls the method on every MonoBehaviour of this object that has it (with the value, or without parameters).
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Components are reached even when the object is inactive in the hierarchy, unlike
            // Unity, which sends no message to an inactive object.
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject?.name ?? ""; set { if ((object)m_gameObject != null) m_gameObject.name = value; } }

        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) PlayerLoop.OnEnabledChanged(mb);
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
