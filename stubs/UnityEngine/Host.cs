// Stand-in for the Unity player loop itself (not Unity's code; the Host API exists only here): scene registration and
// loading, the frame loop, the lifecycle of scripts (Awake, OnEnable, Start, OnDisable, OnDestroy) and the calling of
// script messages by name, with a script's exceptions written to the console as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
        internal static readonly List<Component> components = new List<Component>();    // creation order
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingLoad;
        internal static bool building, inFrame, inFixedUpdate;

        public static string SceneName { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Destroys the current scene now, runs the builder, then wakes what it built in creation order.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
                throw new InvalidOperationException("Scene '" + name + "' is not registered with Host.RegisterScene.");
            // Unity's SceneManager.LoadScene finishes the load in the next frame, but this tears
            // the scene down and rebuilds it at once; RequestLoad is the deferred form, which runs
            // at the end of Frame.
            DestroyScene();
            SceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }

            var built = objects.FindAll(o => o.inert && !o.destroyed);
            var builtSet = new HashSet<GameObject>(built);
            foreach (GameObject go in built) go.inert = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !builtSet.Contains(c.gameObject) || !c.gameObject.IsLive) continue;
                c.gameObject.wasLive = true;
                Wake(c);
            }
            foreach (GameObject go in built)
                if (go.transform.parentT is null) Refresh(go);
        }

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new InvalidOperationException("Scene '" + name + "' is not registered with Host.RegisterScene.");
            pendingLoad = name;
        }

        /// <summary>
        /// Unity's frames vary in length, but here each one is a fixed 0.02 s: Run(1) steps 50
        /// frames and Run(0.03) steps 2.
        /// </summary>
        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / 0.02 - 1e-6));

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                inFrame = true;
                try { Frame(); }
                finally { inFrame = inFixedUpdate = false; }
            }
        }

        static void Frame()
        {
            // Each frame advances time by 0.02 s times timeScale and runs exactly one FixedUpdate
            // pass when timeScale is above zero, while Unity runs FixedUpdate as many times as
            // fixed steps fit into the frame, which can be zero or several.
            Time.now += 0.02 * Time.timeScale;
            RunStarts();
            if (Time.timeScale > 0f)
            {
                inFixedUpdate = true;
                CallAll("FixedUpdate");
                inFixedUpdate = false;
                Physics.Step();
            }
            CallAll("Update");
            AI.NavMeshAgent.MoveAll();
            Coroutines.Tick();
            CallAll("LateUpdate");
            FlushDestroys();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
            Time.frameCount++;
        }

        public static GameObject Prefab(string name) => new GameObject(name, asset: true, inert: false);

        public static void Reset()
        {
            DestroyScene();
            objects.Clear();
            components.Clear();
            pendingLoad = null;
            SceneName = null;
            Time.Reset();
        }

        static void RunStarts()
        {
            for (bool progress = true; progress;)
            {
                progress = false;
                foreach (MonoBehaviour mb in pendingStarts.ToArray())
                {
                    if (mb.destroyed || mb.started) { pendingStarts.Remove(mb); continue; }
                    if (!mb.enabledFlag || !mb.gameObject.IsLive) continue;
                    mb.started = true;
                    pendingStarts.Remove(mb);
                    Send(mb, "Start");
                    progress = true;
                }
            }
        }

        // One pass of a per-frame message. As in Unity's player loop, the behaviours of a pass are those running at its
        // start: one enabled during the pass waits for the next, one destroyed, disabled or deactivated is skipped.
        static void CallAll(string message)
        {
            List<MonoBehaviour> pass = components.OfType<MonoBehaviour>().Where(mb => Running(mb) && FindMessage(mb.GetType(), message, 0) != null).ToList();
            foreach (MonoBehaviour mb in pass)
                if (Running(mb))
                    Send(mb, message);
        }

        static bool Running(MonoBehaviour mb) => mb.started && mb.enabledFlag && !mb.destroyed && mb.gameObject.IsLive;

        // ---- lifecycle ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            components.Add(go.transform);
        }

        // Brings the lifecycle of go and its children in line with whether they are live now.
        internal static void Refresh(GameObject go)
        {
            bool live = go.IsLive;
            if (live != go.wasLive)
            {
                go.wasLive = live;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !ReferenceEquals(c.gameObject, go)) continue;
                    if (live) Wake(c); else Sleep(c);
                    if (go.wasLive != live) return; // a message changed it again, and that change did the rest
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                pendingStarts.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.gameObject.IsLive) SetEnabledState(mb, true);
        }

        static void Sleep(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.enableCalled) SetEnabledState(mb, false);
            Coroutines.Stop(co => ReferenceEquals(co.owner, mb));
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool on)
        {
            if (mb.enableCalled == on) return;
            mb.enableCalled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        static void FlushDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            while (pendingDestroys.Count > 0)
            {
                Object[] batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.transform.AttachRaw(null);
                DestroyTree(go);
            }
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            go.wasLive = false;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled) SetEnabledState(mb, false);
                Coroutines.Forget(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                pendingStarts.Remove(mb);
            }
            c.destroyed = true;
        }

        // Every scene object goes at once, with OnDisable and OnDestroy; assets stay.
        static void DestroyScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.transform.parentT is null) DestroyTree(go);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            pendingDestroys.Clear();
            pendingStarts.RemoveAll(mb => mb.destroyed);
            Coroutines.Clear();
            Physics.Clear();
        }

        // ---- finding ----

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                foreach (GameObject go in objects.ToArray())
                    if (go.InScene && go.activeInHierarchy) yield return go;
            foreach (Component c in components.ToArray())
                if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy)
                    yield return c;
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in objects)
            {
                if (ReferenceEquals(go.transform, t)) return i;
                if (go.transform.parentT is null && go.isAsset == t.gameObject.isAsset) i++;
            }
            return -1;
        }

        // ---- messages ----

        // The method named message on the script's own type or a base type below MonoBehaviour, private included,
        // taking no argument or argCount arguments.
        internal static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (messageCache.TryGetValue((type, message, argCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != message || (n != 0 && n != argCount)) continue;
                    if (found == null || n > found.GetParameters().Length) found = m;
                }
            messageCache[(type, message, argCount)] = found;
            return found;
        }

        // Calls a script message if the script has it; an exception is logged and the caller goes on.
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { LogException(e); return; }
            // Any message that returns an IEnumerator is run as a coroutine here, while Unity
            // reports an error for Update and the other per-frame messages written as coroutines.
            if (result is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
        }

        // Sends a message to every script on the object (disabled ones too, as Unity does for physics messages).
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, arg);
        }

        // Written like Unity's console entry: the exception and the script frames (reflection frames left out).
        internal static void LogException(Exception e) =>
            Debug.LogError(string.Join("\n", Array.FindAll(e.ToString().Split('\n'), l => !l.Contains(" System.Reflection.")))
                .TrimEnd());
    }
}
