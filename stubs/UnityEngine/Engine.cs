// Stand-in for the Unity engine's runtime: the object registry, Awake/OnEnable/Start/Update... messages sent by
// reflection, coroutines, Instantiate/Destroy, scene loading (scenes are built by the host) and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<GameObject> created = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();

        /// <summary>Objects made while this is above zero are assets (prefabs): outside the scene, never awake.</summary>
        public static int AssetScope;
        /// <summary>Builds the named scene's objects; set by the host. Returns false for an unknown scene.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Raised once a frame after Update and the coroutines, before LateUpdate.</summary>
        public static event Action FrameTick;
        /// <summary>Exceptions thrown by the game's scripts, logged and kept as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ActiveScene = "";
        public static bool QuitRequested;

        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
            {
                objects.Add(go);
                if (loading > 0)
                {
                    created.Add(go);
                }
            }
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        public static IEnumerable<T> FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                if (g is T self)
                {
                    yield return self;
                }
                foreach (Component c in g.components.ToList())
                {
                    if (c is T t && !c.destroyed)
                    {
                        yield return t;
                    }
                }
            }
        }

        internal static Transform TransformOf(Object o)
        {
            return o is GameObject g ? g.transform : (o as Component)?.transform;
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string message)
        {
            if (!messageCache.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message);
                }
                messageCache[(type, message)] = m;
            }
            return m;
        }

        /// <summary>Sends a Unity message to one component; exceptions are logged, as Unity does.</summary>
        public static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), message);
            if (m == null)
            {
                return null;
            }
            try
            {
                object[] actual = m.GetParameters().Length == 0 ? null : args;
                return m.Invoke(c, actual);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends a message to every live component of the object (as GameObject.SendMessage).</summary>
        public static void SendToObject(GameObject g, string message, params object[] args)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!c.destroyed && (!(c is Behaviour b) || b.enabledValue))
                {
                    Send(c, message, args);
                }
            }
        }

        // ---- lifecycle ----

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToList())
            {
                foreach (GameObject d in Subtree(child.gameObject))
                {
                    yield return d;
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading == 0 && !c.owner.isAsset && c.owner.activeInHierarchy)
            {
                Wake(new List<Component> { c });
            }
        }

        /// <summary>Awake for all, then OnEnable for the enabled ones; Start is queued for the next frame.</summary>
        static void Wake(List<Component> comps)
        {
            // Unity runs each script's OnEnable right after that script's Awake, one script at a
            // time; here every Awake in the list runs before any OnEnable, so an OnEnable can
            // already see other scripts' Awake results.
            foreach (Component c in comps)
            {
                if (!c.awoken && !c.destroyed && c.owner.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            }
            foreach (Component c in comps)
            {
                if (!c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabledValue))
                {
                    Send(c, "OnEnable");
                    if (!c.started && !pendingStart.Contains(c))
                    {
                        pendingStart.Add(c);
                    }
                }
            }
        }

        static List<Component> ActiveComponents(GameObject root)
        {
            return Subtree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeSelfValue == value || g.destroyed)
            {
                return;
            }
            bool was = g.activeInHierarchy;
            List<Component> before = was ? ActiveComponents(g) : null;
            g.activeSelfValue = value;
            if (g.isAsset || loading > 0)
            {
                return;
            }
            if (!was && g.activeInHierarchy)
            {
                Wake(ActiveComponents(g));
            }
            else if (was && !g.activeInHierarchy)
            {
                Disable(before);
            }
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (g.isAsset || loading > 0 || !g.transform.root.gameObject.activeSelfValue && !wasActive)
            {
                return;
            }
            if (!wasActive && g.activeInHierarchy)
            {
                Wake(ActiveComponents(g));
            }
            else if (wasActive && !g.activeInHierarchy)
            {
                bool keep = g.activeSelfValue;
                g.activeSelfValue = true;
                List<Component> comps = ActiveComponents(g);
                g.activeSelfValue = keep;
                Disable(comps);
            }
        }

        static void Disable(List<Component> comps)
        {
            foreach (Component c in comps)
            {
                if (c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabledValue))
                {
                    Send(c, "OnDisable");
                }
                StopCoroutines(c);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledValue == value)
            {
                return;
            }
            b.enabledValue = value;
            if (b.owner == null || b.owner.isAsset || loading > 0 || !b.owner.activeInHierarchy || b.destroyed)
            {
                return;
            }
            if (value)
            {
                Wake(new List<Component> { b });
            }
            else if (b.awoken)
            {
                Send(b, "OnDisable");
            }
        }

        /// <summary>Objects made inside are woken together when the outermost scope ends (scene loads, clones).</summary>
        public static void BeginLoad()
        {
            loading++;
        }

        public static void EndLoad()
        {
            if (--loading > 0)
            {
                return;
            }
            List<GameObject> made = created.ToList();
            created.Clear();
            Wake(made.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).ToList());
        }

        // ---- Instantiate / Destroy ----

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject)
            {
                return (T)original.ShallowCopy();
            }
            Transform source = TransformOf(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginLoad();
            GameObject copy = CloneTree(source.gameObject, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    CopyFields(pair.Key, c, map);
                }
            }
            copy.name = source.gameObject.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation.Value;
            }
            EndLoad();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelfValue = src.activeSelfValue;
            map[src] = g;
            Transform t = g.transform;
            Transform st = src.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            if (parent != null)
            {
                t.parentValue = parent;
                parent.children.Add(t);
            }
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                Component cc = (Component)c.ShallowCopy();
                cc.awoken = false;
                cc.started = false;
                g.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = to.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly)
                    {
                        // Every non-readonly instance field is copied, private and non-serialized
                        // ones included, while Unity's Instantiate copies only serialized fields
                        // and leaves the rest at their initial values.
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++)
                {
                    na.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return na;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                map[v] = copy;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(v), map));
                }
                return copy;
            }
            return v;
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null)
            {
                return;
            }
            // Destroy inside a load scope (a scene build or an Instantiate) takes effect at once,
            // whereas Unity always waits until the end of the frame.
            if (immediate || loading > 0)
            {
                DestroyNow(obj);
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject g)
            {
                List<GameObject> tree = Subtree(g).ToList();
                Disable(ActiveComponents(g));
                foreach (GameObject d in tree)
                {
                    foreach (Component c in d.components.ToList())
                    {
                        if (c.awoken)
                        {
                            Send(c, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    d.destroyed = true;
                }
                g.transform.parentValue?.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    // Destroying a Transform is silently ignored here, while Unity refuses it and
                    // logs an error.
                    return;
                }
                if (c.owner.activeInHierarchy)
                {
                    Disable(new List<Component> { c });
                }
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            if (!owner.owner.activeInHierarchy)
            {
                throw new InvalidOperationException("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner))
            {
                co.stopped = true;
            }
        }

        static bool Ready(Coroutine co, bool fixedPhase)
        {
            object w = co.waiting;
            if (w is WaitForFixedUpdate)
            {
                return fixedPhase;
            }
            if (fixedPhase)
            {
                return false;
            }
            if (w is WaitForSeconds s)
            {
                return Time.time >= co.wakeTime - 1e-5f;
            }
            if (w is Coroutine other)
            {
                return other.done;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    object cur = top.Current;
                    if (cur is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.waiting = cur;
                    if (cur is WaitForSeconds s)
                    {
                        co.wakeTime = Time.time + s.seconds;
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                co.stack.Clear();
            }
            co.done = true;
        }

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.stopped || co.done || co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, fixedPhase))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.done || c.stopped);
        }

        // ---- the player loop ----

        static List<Behaviour> Running()
        {
            return LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>())
                .Where(b => b.started && b.enabledValue && !b.destroyed).ToList();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Component c = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (c.destroyed || c.started || !c.owner.activeInHierarchy || c is Behaviour b && !b.enabledValue)
                {
                    continue;
                }
                c.started = true;
                if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Running())
            {
                if (!b.destroyed && b.enabledValue && b.owner.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>Runs one frame of dt real seconds; game time advances by dt * Time.timeScale.</summary>
        public static void Tick(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame while time runs, not at Unity's fixed
                // timestep, which may run it zero or several times in one frame.
                Broadcast("FixedUpdate");
                RunCoroutines(true);
            }
            Broadcast("Update");
            RunCoroutines(false);
            FrameTick?.Invoke();
            Broadcast("LateUpdate");
            foreach (Object o in destroyQueue.ToList())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null)
            {
                pendingOperations.Add(op);
            }
        }

        /// <summary>Destroys the scene's objects (but those kept by DontDestroyOnLoad) and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            // The current scene is torn down before the builder is asked, so an unknown name
            // leaves no scene at all; Unity logs the same error but keeps the loaded scene.
            foreach (GameObject g in LiveObjects().Where(g => g.transform.parentValue == null && !g.keepOnLoad))
            {
                DestroyNow(g);
            }
            destroyQueue.Clear();
            pendingStart.RemoveAll(c => c.destroyed);
            ActiveScene = name;
            BeginLoad();
            bool known = SceneBuilder != null && SceneBuilder(name);
            EndLoad();
            foreach (AsyncOperation op in pendingOperations)
            {
                op.isDone = true;
            }
            pendingOperations.Clear();
            if (!known)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
        }

        /// <summary>Sends OnApplicationPause / OnApplicationQuit to every active script.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Behaviour b in LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                if (b.awoken && b.enabledValue && !b.destroyed)
                {
                    Send(b, message, args);
                }
            }
        }

        /// <summary>Forgets every object, coroutine and pending work (used between tests).</summary>
        public static void Reset()
        {
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            created.Clear();
            pendingOperations.Clear();
            Errors.Clear();
            pendingScene = null;
            loading = 0;
            ActiveScene = "";
            QuitRequested = false;
            Time.Reset();
            Input.EndFrame();
            AudioSource.Played.Clear();
            Application.OpenedUrls.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float wakeTime;
        internal bool done;
        internal bool stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
