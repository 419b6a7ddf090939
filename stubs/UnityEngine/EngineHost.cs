// Stand-in for the Unity engine's player loop (not a Unity API): scenes registered by name, the frame loop that sends
// MonoBehaviour messages by name, steps coroutines and Invokes and runs the destroys; used by the start program and
// the tests in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Length of one frame in seconds (Time.deltaTime at timeScale 1).</summary>
        public static float FrameTime { get; set; } = 1f / 60f;

        /// <summary>Set once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every URL passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

        internal static readonly List<GameObject> objects = new List<GameObject>();        // creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();  // creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static string pendingLevel;
        static int buildDepth;
        static bool inFrame, inEndOfFrame;

        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float rate;  // < 0: once
            public bool cancelled;
        }

        // ---- registration ----

        /// <summary>Registers the builder of a scene: it creates the scene's root objects when the level loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>Registers what Resources.Load(path) gives as a prefab: the builder fills the blank placeholder
        /// (components, fields, children parented to it) instead of leaving it blank.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            prefabs[path] = build;
        }

        // ---- running frames ----

        /// <summary>One frame: Start for behaviours not yet started, FixedUpdate, the physics step, Update, Invokes due, coroutines,
        /// end-of-frame coroutines, then the destroys due and a pending level load.</summary>
        public static void RunFrame()
        {
            if (inFrame) throw new InvalidOperationException("RunFrame called inside a frame");
            inFrame = true;
            try
            {
                // The clock moves forward by exactly FrameTime each frame, so timing does not
                // depend on how long the frame's code takes; Unity measures the real time between
                // frames instead.
                Time.Advance(FrameTime);
                Input.BeginFrame();

                for (int pass = 0; pass < 16; pass++)
                {
                    bool any = false;
                    foreach (MonoBehaviour b in behaviours.ToArray())
                    {
                        if (b.destroyed || b.started || !b.enabledSent) continue;
                        b.started = true;
                        any = true;
                        MethodInfo start = FrameMethodsOf(b).start;
                        IEnumerator routine = start == null ? null : Call(b, start, null) as IEnumerator;
                        if (routine != null) StartCoroutine(b, routine, "Start");
                    }
                    if (!any) break;
                }
                // FixedUpdate and the PhysicsWorld step run exactly once per frame, whatever
                // FrameTime is; Unity runs them on their own fixed timestep, which can mean zero
                // or several times in one frame.
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && b.started && b.enabledSent && FrameMethodsOf(b).fixedUpdate != null) Call(b, FrameMethodsOf(b).fixedUpdate, null);
                PhysicsWorld.Step();
                // RunFrame sends no LateUpdate and no OnGUI, both of which Unity's frame sends;
                // Update is the last per-behaviour message of the frame here.
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && b.started && b.enabledSent && FrameMethodsOf(b).update != null) Call(b, FrameMethodsOf(b).update, null);

                RunInvokes();
                StepCoroutines(false);
                inEndOfFrame = true;
                StepCoroutines(true);
                inEndOfFrame = false;

                foreach (var d in destroys.ToArray())
                {
                    if (d.Value > Time.time) continue;
                    destroys.Remove(d);
                    Object.DestroyNow(d.Key);
                }
                if (pendingLevel != null)
                {
                    string level = pendingLevel;
                    pendingLevel = null;
                    LoadLevelNow(level);
                }
                if (asyncLoads.Count > 0)
                {
                    AsyncOperation op = asyncLoads[0];
                    if (op.createdFrame < Time.frameCount && op.allowSceneActivation)
                    {
                        asyncLoads.RemoveAt(0);
                        LoadLevelNow(op.levelName);
                        op.done = true;
                    }
                }
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                coroutines.RemoveAll(c => c.done);
                invokes.RemoveAll(i => i.cancelled);
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunSeconds(float s)
        {
            RunFrames((int)Math.Ceiling(s / FrameTime - 1e-4));
        }

        /// <summary>Runs frames until done() is true (checked before each frame); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                RunFrame();
            }
            return done();
        }

        /// <summary>Destroys every scene object (with OnDisable/OnDestroy, as an unloaded scene, so nothing stays subscribed
        /// to the game's static events) and clears the scenes and prefab builders registered, PlayerPrefs, Time, Input,
        /// pending Invokes, coroutines, destroys and loads; for tests. The assets Resources.Load gave stay loaded, as they
        /// do across scene loads, so what the game keeps of them in its statics stays valid.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && (object)g.transform.parent == null && !g.isAsset) g.DestroyTree(true);
            foreach (GameObject g in objects)
                if (!g.transform.root.gameObject.isAsset) g.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            asyncLoads.Clear();
            PhysicsWorld.Reset();
            pendingLevel = null;
            buildDepth = 0;
            inFrame = inEndOfFrame = false;
            scenes.Clear();
            sceneOrder.Clear();
            prefabs.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Application.ResetState();
            FrameTime = 1f / 60f;
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as when the app goes to the
        /// background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", true, paused);
        }

        internal static void Broadcast(string message, bool hasArg, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy)
                {
                    if (hasArg) Send(b, message, arg); else Send(b, message);
                }
        }

        // ---- levels ----

        internal static void LoadLevel(string name)
        {
            if (inFrame) pendingLevel = name;
            else LoadLevelNow(name);
        }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { levelName = name, createdFrame = Time.frameCount };
            asyncLoads.Add(op);
            return op;
        }

        static void LoadLevelNow(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && (object)g.transform.parent == null && !g.isAsset && !g.dontDestroy) g.DestroyTree(true);
            Application.loadedLevelName = name;
            BeginBuild();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            finally
            {
                EndBuild();
            }
            // The index sent is the scene's place in registration order, where Unity sends its
            // index in the build settings; the two agree only when scenes are registered in build
            // order.
            Broadcast("OnLevelWasLoaded", true, sceneOrder.IndexOf(name));
        }

        // ---- building: Awake/OnEnable wait until the whole scene, prefab or copy is made ----

        internal static void BeginBuild()
        {
            buildDepth++;
        }

        internal static void EndBuild()
        {
            if (--buildDepth > 0) return;
            buildDepth = 0;
            foreach (MonoBehaviour b in behaviours.ToArray()) Refresh(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (buildDepth > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake the first time its object is active,
        /// OnEnable/OnDisable as it becomes active and enabled or not; deactivation stops its coroutines.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (buildDepth > 0 || b.destroyed || b.awaking) return;
            bool active = b.gameObject.activeInHierarchy;
            if (!active) StopCoroutines(b, c => true);
            if (active && !b.awoken)
            {
                b.awoken = true;
                b.awaking = true;
                try
                {
                    Send(b, "Awake");
                }
                finally
                {
                    b.awaking = false;
                }
                if (b.destroyed) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool want = active && b.awoken && b.m_enabled;
            if (want && !b.enabledSent)
            {
                b.enabledSent = true;
                Send(b, "OnEnable");
            }
            else if (!want && b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void SendDestroyMessages(MonoBehaviour b)
        {
            if (b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
            if (b.awoken) Send(b, "OnDestroy");
        }

        /// <summary>Drops the coroutines and Invokes of a destroyed behaviour.</summary>
        internal static void Forget(MonoBehaviour b)
        {
            StopCoroutines(b, c => true);
            CancelInvokes(b, null);
        }

        internal static void QueueDestroy(Object obj, float due)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        // ---- messages by name ----

        sealed class FrameMethods
        {
            public MethodInfo start, fixedUpdate, update;
        }

        static readonly Dictionary<Type, FrameMethods> frameMethods = new Dictionary<Type, FrameMethods>();

        static FrameMethods FrameMethodsOf(MonoBehaviour b)
        {
            Type t = b.GetType();
            FrameMethods f;
            if (!frameMethods.TryGetValue(t, out f))
            {
                f = new FrameMethods { start = FindMethod(t, "Start", 0), fixedUpdate = FindMethod(t, "FixedUpdate", 0), update = FindMethod(t, "Update", 0) };
                frameMethods[t] = f;
            }
            return f;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>An instance method (any access) with this name and parameter count, declared on the type or a base
        /// class below MonoBehaviour; the most derived one wins.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        internal static object Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            return m == null ? null : Call(b, m, null);
        }

        internal static object Send(MonoBehaviour b, string message, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 1);
            if (m != null) return Call(b, m, new object[] { arg });
            m = FindMethod(b.GetType(), message, 0);
            return m == null ? null : Call(b, m, null);
        }

        /// <summary>Calls the method; an exception is logged with Debug.LogError, as Unity does, and null returned.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args != null)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    for (int i = 0; i < args.Length && i < ps.Length; i++) args[i] = ConvertArg(args[i], ps[i].ParameterType);
                }
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions from game code reach the log callback as LogType.Error through
                // Debug.LogError, while Unity reports uncaught script exceptions as
                // LogType.Exception, so a handler that filters on Exception sees none of them
                // here.
                Debug.LogError((e.InnerException ?? e).ToString());
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            return null;
        }

        static object ConvertArg(object arg, Type to)
        {
            if (arg == null || to.IsInstanceOfType(arg) || !(arg is IConvertible)) return arg;
            if (to.IsEnum) return Enum.ToObject(to, arg);
            if (to.IsPrimitive || to == typeof(string) || to == typeof(decimal)) return Convert.ChangeType(arg, to);
            return arg;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            if (owner.coroutines == null) owner.coroutines = new List<Coroutine>();
            owner.coroutines.RemoveAll(c => c.done);
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            if (owner.coroutines == null) return;
            foreach (Coroutine c in owner.coroutines)
                if (!c.done && which(c)) c.done = true;
            owner.coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine until its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    // A throwing coroutine ends here and is logged as LogType.Error, like the
                    // exceptions in Call, not as LogType.Exception as Unity does.
                    Debug.LogError(e.ToString());
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                IEnumerator inner = y as IEnumerator;
                if (inner != null)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.waitFor = y;
                co.waitFrame = Time.frameCount;
                co.yieldedAtEndOfFrame = inEndOfFrame;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame && (co.waitFrame < Time.frameCount || !co.yieldedAtEndOfFrame);
            if (endOfFrame || co.waitFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.waitUntil;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            // WaitForFixedUpdate has no case of its own, so it resumes like null on the next
            // frame, after Update; in Unity it resumes right after the next fixed step.
            return true;  // null, a number, anything else: the next frame
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (PendingInvoke i in invokes)
                if ((object)i.owner == owner && (methodName == null || i.methodName == methodName)) i.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (PendingInvoke i in invokes)
                if (!i.cancelled && (object)i.owner == owner && i.methodName == methodName) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.cancelled) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (Time.time < i.due) continue;
                if (i.rate < 0f) i.cancelled = true;
                else i.due = i.rate > 0f ? i.due + i.rate : Time.time;
                MethodInfo m = FindMethod(i.owner.GetType(), i.methodName, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }
    }
}
