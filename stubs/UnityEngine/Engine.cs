// Part of the stand-in for the Unity engine: the player loop (objects, script messages, coroutines, destruction, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();       // live scene objects, creation order
        internal static readonly List<GameObject> assets = new List<GameObject>();        // prefab assets
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // scripts of scene objects, creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<string> guiLabels = new List<string>();
        internal static readonly List<Texture> guiTextures = new List<Texture>();

        internal static bool assetMode;
        internal static int building;   // > 0 while a scene or prefab is being built: no messages
        static bool Quiet => building > 0;
        const double Epsilon = 1e-5;   // time comparisons: float steps must not miss a frame boundary

        internal static void Register(GameObject go) { if (go.isAsset) assets.Add(go); else objects.Add(go); }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The script's own parameterless message method (Awake, Update, ...), public or private, or null.</summary>
        static MethodInfo Message(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
            return messageCache[(type, name)] = m;
        }

        /// <summary>For SendMessage: a method named name taking value as its one parameter, or taking none.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        return m;
                }
            return null;
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && Object.Alive(mb) && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Debug.LogException(e, mb); }
        }

        static void Call(MonoBehaviour mb, string name)
        {
            var m = Message(mb.GetType(), name);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void Guard(Action action, Object context)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e, context); }
        }

        // ---- activation ----
        /// <summary>Awake (once) then OnEnable (if enabled) for a script whose object is active.</summary>
        internal static void WakeOne(MonoBehaviour mb)
        {
            if (Quiet || !Object.Alive(mb) || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableCalled && Object.Alive(mb) && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>Wakes the scripts of an object that is now active, and of its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (Quiet || go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) WakeOne(mb);
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>After SetActive or a new parent: wake what became active, stop what became inactive.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) { Wake(go); return; }
            // Deactivation only clears the OnEnable flag, so OnDisable is never called here, while
            // Unity calls OnDisable on each enabled script of an object that becomes inactive.
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) mb.onEnableCalled = false;
            foreach (var c in coroutines) if (c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            // Disabling a script sends no OnDisable here, unlike Unity, where setting enabled to
            // false on an active object calls OnDisable.
            if (!mb.enabled) mb.onEnableCalled = false;
            else if (mb.awoken) WakeOne(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        static void Step(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeTime = Time.timeDouble + w.seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                bool ready = fixedStep ? co.waitingFor is WaitForFixedUpdate
                    : !(co.waitingFor is WaitForFixedUpdate) && Time.frameCount > co.yieldFrame
                      && (!(co.waitingFor is WaitForSeconds) || Time.timeDouble >= co.resumeTime - Epsilon)
                      && (!(co.waitingFor is Coroutine other) || other.done);
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        internal static void Frame()
        {
            EndOfFrame();   // what the host did between frames completes as at the end of the previous frame
            Time.BeginFrame(EngineHost.FrameTime);
            RunStarts();
            while (Time.timeScale > 0 && Time.fixedTimeDouble + Time.fixedDeltaTime <= Time.timeDouble + Epsilon)
            {
                Time.BeginFixedStep();
                try
                {
                    ForEachRunning("FixedUpdate");
                    ResumeCoroutines(true);
                }
                finally { Time.EndFixedStep(); }
            }
            ForEachRunning("Update");
            ResumeCoroutines(false);
            ForEachRunning("LateUpdate");
            guiLabels.Clear();
            guiTextures.Clear();
            // OnGUI runs exactly once per frame here, while Unity can call it several times per
            // frame, once for each GUI event such as layout, repaint and input.
            ForEachRunning("OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Start, once, for each awake and enabled script on an active object, in creation order.</summary>
        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || !mb.isActiveAndEnabled || !Object.Alive(mb)) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
            }
        }

        static void ForEachRunning(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Object.Alive(mb) && mb.isActiveAndEnabled) Call(mb, message);
        }

        internal static void ForEachActive(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (Object.Alive(mb) && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.timeDouble + Math.Max(0, delay)));

        static void EndOfFrame()
        {
            ProcessDestroys();
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        static void ProcessDestroys()
        {
            double now = Time.timeDouble + Epsilon;
            var due = destroyQueue.FindAll(d => d.due <= now);
            if (due.Count == 0) return;
            destroyQueue.RemoveAll(d => d.due <= now);
            foreach (var (obj, _) in due) DestroyNow(obj);
            Compact();
        }

        /// <summary>
        /// Destruction here marks objects and components as destroyed without calling OnDisable or
        /// OnDestroy, while Unity sends both to the scripts of a destroyed object, so cleanup code
        /// in those methods never runs under this stub.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.AttachParent(null);
                foreach (var c in go.components) c.m_Destroyed = true;
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.m_Destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (var co in coroutines) if (!Object.Alive(co.owner)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        // ---- scenes ----
        internal sealed class SceneEntry { public string name; public int buildIndex; public Action build; }
        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static SceneEntry activeScene, pendingScene;

        internal static void LoadNow(SceneEntry scene)
        {
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) DestroyNow(go);
            Compact();
            activeScene = scene;
            Time.LevelLoaded();
            building++;
            try { scene.build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            foreach (var mb in behaviours.ToArray()) if (!mb.awoken) WakeOne(mb);
            SceneManager.RaiseSceneLoaded(new Scene(scene.name, scene.buildIndex));
            ProcessDestroys();
        }

        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            assetMode = true;
            building++;
            try { return build(); }
            finally { building--; assetMode = false; }
        }

        /// <summary>Everything dropped without messages; every object now equals null.</summary>
        internal static void Clear()
        {
            foreach (var go in objects) { go.m_Destroyed = true; foreach (var c in go.components) c.m_Destroyed = true; }
            foreach (var go in assets) { go.m_Destroyed = true; foreach (var c in go.components) c.m_Destroyed = true; }
            objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            guiLabels.Clear(); guiTextures.Clear();
            scenes.Clear(); prefabs.Clear();
            activeScene = pendingScene = null;
            assetMode = false;
            building = 0;
        }
    }
}
