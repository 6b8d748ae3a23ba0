// Stand-in for Unity's engine: MonoBehaviour, coroutines, Invoke, and the player loop that calls the Unity
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) PlayerLoop.Stop(routine); }
        // Stops the coroutines started with this very enumerator (a new enumerator stops nothing, as in Unity).
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in PlayerLoop.s_coroutines.Where(c => c.m_owner == this && ReferenceEquals(c.m_routine, routine)).ToArray())
                PlayerLoop.Stop(c);
        }
        public void StopAllCoroutines() => PlayerLoop.StopAll(this);

        public void Invoke(string methodName, float time) => PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation(this, methodName, Time.time + time, -1f));
        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation(this, methodName, Time.time + time, repeatRate));
        public bool IsInvoking(string methodName) => PlayerLoop.s_invokes.Any(i => i.Owner == this && i.Name == methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal Coroutine m_waitFor;
        internal Coroutine() { }
    }

    // Finds and calls methods by name (private or public, in the class or its bases); cached per type.
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        // argc: 0 or 1 parameters; -1 means either (one parameter preferred).
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_cache.TryGetValue(key, out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                m = argc < 0 ? ms.FirstOrDefault(x => x.GetParameters().Length == 1) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                             : ms.FirstOrDefault(x => x.GetParameters().Length == argc);
            }
            return s_cache[key] = m;
        }

        // Calls a Unity message; an exception is logged and the loop goes on, as in Unity.
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m != null) Invoke(mb, m, args);
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var m = Find(mb.GetType(), name, -1);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }

    static class PlayerLoop
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour Owner; public readonly string Name; public float Time; public readonly float Repeat;
            public Invocation(MonoBehaviour owner, string name, float time, float repeat) { Owner = owner; Name = name; Time = time; Repeat = repeat; }
        }

        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();
        internal static bool s_inStep;
        internal static string s_pendingScene;

        // ---- lifecycle ----
        internal static void OnComponentAdded(Component c) { if (c is MonoBehaviour mb) Wake(mb); }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                s_behaviours.Add(mb);
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnabled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        internal static void OnHierarchyActivated(GameObject go)
        {
            if (!go.m_registered || go.m_destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (var ch in go.transform.m_children.ToArray()) OnHierarchyActivated(ch.gameObject);
        }

        internal static void OnHierarchyDeactivated(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    if (mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Call(mb, "OnDisable"); }
                }
            foreach (var ch in go.transform.m_children.ToArray()) OnHierarchyDeactivated(ch.gameObject);
        }

        internal static void OnEnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_awoken || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_onEnabled) { mb.m_onEnabled = true; Messages.Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Call(mb, "OnDisable"); }
        }

        // ---- destruction ----
        internal static void DeferDestroy(Object obj, float t = 0f) => s_pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) OnHierarchyDeactivated(go);
                DestroyTree(go);
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.m_destroyed = true;
                c.gameObject?.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.m_destroyed = true;
            }
            foreach (var ch in go.transform.m_children.ToArray()) DestroyTree(ch.gameObject);
            go.m_destroyed = true;
            GameObject.s_all.Remove(go);
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            StopAll(mb);
            s_invokes.RemoveAll(i => i.Owner == mb);
            if (mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Call(mb, "OnDisable"); }
            if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
            mb.m_destroyed = true;
            s_behaviours.Remove(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.m_done) return;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.m_done) return;
            if (!more) { Finish(c); return; }
            c.m_resumeFrame = Time.frameCount + 1;
            c.m_resumeTime = 0f;
            // A yielded AsyncOperation matches no case here, so it resumes on the next frame as
            // null would. Unity waits until the operation is done.
            switch (c.m_routine.Current)
            {
                case WaitForSeconds w: c.m_resumeTime = Time.time + w.m_Seconds; break;
                case Coroutine co: if (!co.m_done) c.m_waitFor = co; break;
                case IEnumerator e:
                    var nested = StartCoroutine(c.m_owner, e);
                    if (!nested.m_done) c.m_waitFor = nested;
                    break;
            }
        }

        // A finished coroutine resumes the ones waiting for it at once.
        static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_coroutines.Remove(c);
            foreach (var w in s_coroutines.Where(x => x.m_waitFor == c).ToArray()) { w.m_waitFor = null; Advance(w); }
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_done) return;
            c.m_done = true;
            s_coroutines.Remove(c);
            foreach (var w in s_coroutines.Where(x => x.m_waitFor == c)) { w.m_waitFor = null; w.m_resumeFrame = Time.frameCount + 1; }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_coroutines.Where(c => c.m_owner == owner).ToArray()) Stop(c);
        }

        // ---- one frame ----
        // As in Unity, the continuation of an await begun on the main thread runs on the main thread, in the loop.
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> m_queue =
                new System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();
            public override void Post(SendOrPostCallback d, object state) => m_queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            internal void Run()
            {
                for (int n = m_queue.Count; n > 0 && m_queue.TryDequeue(out var work); n--)
                {
                    try { work.Key(work.Value); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
        static readonly MainThreadContext s_mainThread = new MainThreadContext();

        internal static void Step(float deltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(s_mainThread);
            Time.Advance(deltaTime);
            s_inStep = true;
            try
            {
                for (int i = 0; i < s_behaviours.Count; i++)
                {
                    var mb = s_behaviours[i];
                    if (!mb.m_started && mb.m_onEnabled && !mb.m_destroyed) { mb.m_started = true; Messages.Call(mb, "Start"); }
                }
                foreach (var mb in s_behaviours.ToArray())
                    if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed) Messages.Call(mb, "Update");

                foreach (var c in s_coroutines.ToArray())
                    if (!c.m_done && c.m_waitFor == null && Time.frameCount >= c.m_resumeFrame && Time.time >= c.m_resumeTime) Advance(c);
                s_mainThread.Run();

                foreach (var inv in s_invokes.ToArray())
                {
                    if (!s_invokes.Contains(inv) || Time.time < inv.Time) continue;
                    if (inv.Repeat < 0f) s_invokes.Remove(inv); else inv.Time += Math.Max(inv.Repeat, 1e-4f);
                    if (inv.Owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                    var m = Messages.Find(inv.Owner.GetType(), inv.Name, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
                    else Messages.Invoke(inv.Owner, m, null);
                }

                foreach (var mb in s_behaviours.ToArray())
                    if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed) Messages.Call(mb, "LateUpdate");

                var due = s_pendingDestroy.Where(p => p.time <= Time.time).ToList();
                s_pendingDestroy.RemoveAll(p => p.time <= Time.time);
                foreach (var p in due) DestroyNow(p.obj);
            }
            finally { s_inStep = false; }
            if (s_pendingScene != null) { var s = s_pendingScene; s_pendingScene = null; LoadScene(s); }
        }

        // ---- scenes ----
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();

        internal static void RequestScene(string name)
        {
            if (s_inStep) s_pendingScene = name; else LoadScene(name);
        }

        static void LoadScene(string name)
        {
            if (!s_scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in GameObject.s_all.Where(g => (object)g.transform.m_parent == null && !g.m_dontDestroy).ToArray())
                DestroyNow(go);
            build();
        }

        internal static void Reset()
        {
            foreach (var go in GameObject.s_all.Where(g => (object)g.transform.m_parent == null).ToArray()) DestroyNow(go);
            GameObject.s_all.Clear();
            s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_pendingDestroy.Clear();
            s_scenes.Clear(); s_pendingScene = null; s_inStep = false;
            SynchronizationContext.SetSynchronizationContext(s_mainThread);
        }

        internal static void SendToAll(string message, bool value)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, message, value);
        }
    }
}
