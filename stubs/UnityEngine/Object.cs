// Stand-in for Unity's engine: UnityEngine.Object (identity, Unity's null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Object with its null semantics: an object whose m_destroyed flag is set
    /// compares equal to null and converts to false. Destroy hands the object to PlayerLoop, and
    /// FindObjectsOfType walks a snapshot of GameObject.s_all, skipping destroyed or inactive
    /// objects and disabled behaviours. Instantiate goes to Cloner, which rebuilds the GameObject
    /// tree while mapping each original to its copy. It then copies the non-Transform components'
    /// fields with references remapped, places the copy, registers it and reports it activated. Any
    /// other Object is given a MemberwiseClone.
    /// </summary>
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get => m_name ?? ""; set => m_name = value; }

        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && !this);
        public override int GetHashCode() => base.GetHashCode();

        // Unity's ==: a destroyed object equals null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_destroyed, yNull = (object)y == null || y.m_destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => (object)exists != null && !exists.m_destroyed;

        // Destroy is carried out at the end of the frame.
        public static void Destroy(Object obj) { if ((object)obj != null) PlayerLoop.DeferDestroy(obj); }
        public static void Destroy(Object obj, float t) { if ((object)obj != null) PlayerLoop.DeferDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if ((object)obj != null) PlayerLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        // Active objects only, as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in GameObject.s_all.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, parent, worldPositionStays);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, true);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
            => Cloner.Clone(original, parent, worldPositionStays);
    }

    // Copies a GameObject hierarchy: objects and components. A component is made new (its initialisers run) and
    // gets the fields Unity would copy: all fields of the engine's own classes, and the serialised fields (public
    // or [SerializeField]) of the game's. Values are copied shallow, except arrays and lists, which are copied;
    // references to objects inside the copied hierarchy are remapped to their copies.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneGo(go, parent, worldPositionStays);
            if (original is Component c)
            {
                var copy = CloneGo(c.gameObject, parent, worldPositionStays);
                return copy.m_components[c.gameObject.m_components.IndexOf(c)];
            }
            var o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CloneGo(GameObject src, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            Vector3 pos = src.transform.position;
            if ((object)parent != null)
            {
                copy.transform.SetParent(parent, false);
                // Only the world position is put back here; Unity's Instantiate with
                // worldPositionStays true keeps the world rotation and scale as well.
                if (worldPositionStays) copy.transform.position = pos;
            }
            Register(copy);
            PlayerLoop.OnHierarchyActivated(copy);
            return copy;
        }

        static void Register(GameObject go)
        {
            go.Register();
            foreach (var ch in go.transform.m_children) Register(ch.gameObject);
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { m_activeSelf = src.m_activeSelf, tag = src.tag };
            map[src] = go;
            foreach (var c in src.m_components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (cc is Transform nt) { nt.CopyLocal((Transform)c); go.SetTransform(nt); }
                else { cc.m_gameObject = go; go.m_components.Add(cc); }
                if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
                map[c] = cc;
            }
            foreach (var child in src.transform.m_children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.m_parent = go.transform;
                go.transform.m_children.Add(cg.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = dst.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), false)
                                    || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e) na.SetValue(Remap(e, map), i);
                return na;
            }
            if (v is System.Collections.IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }
}
