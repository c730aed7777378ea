// The engine stand-in's runtime: what the Unity player does between the game's scripts. It keeps
// the objects, sends their messages by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, ...), runs coroutines and invokes, advances time a fixed
// frame at a time, steps 2D physics, copies objects for Instantiate and loads the scenes that the
// host registers. The player and the tests drive it; nothing here sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int DontDestroyScene = -2;

        /// <summary>Exceptions thrown by the game's messages, logged and kept as Unity keeps going.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Component> unstarted = new List<Component>();
        static readonly Dictionary<string, List<(Component, MethodInfo)>> receivers = new Dictionary<string, List<(Component, MethodInfo)>>();
        static int receiversVersion = -1;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object target, float time)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<SceneManagement.AsyncOperationLoad> pendingLoads = new List<SceneManagement.AsyncOperationLoad>();
        internal static readonly List<int> loadedScenes = new List<int>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static int deferDepth;
        static int assetDepth;
        static int? buildingScene;
        internal static bool inFixedStep;

        public static int ActiveScene { get; internal set; } = -1;
        public static bool QuitRequested { get; internal set; }

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        // ---------- host API ----------

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        internal static int SceneCount => scenes.Count;
        internal static string SceneName(int index) => scenes.TryGetValue(index, out var s) ? s.name : "";
        internal static int SceneIndex(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();

        /// <summary>Objects made inside this scope are assets (prefabs): no messages, not in the scene.</summary>
        public static IDisposable Assets()
        {
            assetDepth++;
            return new Scope(() => assetDepth--);
        }

        sealed class Scope : IDisposable
        {
            readonly Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() => end();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // What a command gave to Destroy between frames goes at the end of that frame, before the next load.
            ProcessDestroys();
            ProcessLoads();
            float dt = Time.frameStep;
            Time.unscaledDeltaTimeValue = dt;
            Time.unscaledTimeValue += dt;
            // Time.deltaTime is Time.frameStep times timeScale with no clamp, whereas Unity limits
            // Time.deltaTime to Time.maximumDeltaTime, so a large frame step or time scale runs
            // every fixed step it covers here, with no cap.
            Time.deltaTimeValue = dt * Time.timeScale;
            Time.timeValue += Time.deltaTimeValue;

            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-5f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                inFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(typeof(WaitForFixedUpdate));
                inFixedStep = false;
            }

            RunStarts();
            Broadcast("Update");
            RunCoroutines(null);
            RunInvokes();
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame with no Event. Unity calls OnGUI several times per
            // frame, at least once for layout and once for repaint, plus once more for each input
            // event.
            Broadcast("OnGUI");
            RunCoroutines(typeof(WaitForEndOfFrame));
            Input.EndFrame();
            ProcessDestroys();
            Time.frameCountValue++;
        }

        /// <summary>Runs frames until the given seconds of game time have passed (real time while time is stopped).</summary>
        public static void Wait(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.frameStep));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>Destroys everything, as a fresh start of the player would find it.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            awoken.Clear();
            started.Clear();
            unstarted.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            invokes.Clear();
            timedDestroys.Clear();
            destroyQueue.Clear();
            pendingLoads.Clear();
            loadedScenes.Clear();
            Exceptions.Clear();
            ActiveScene = -1;
            QuitRequested = false;
            Time.ResetClock();
            Input.Reset();
            PlayerPrefs.Reload();
            QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
        }

        public static void KeyDown(KeyCode key) => Input.PressKey(key);

        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void ApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        // ---------- objects ----------

        internal static void Register(GameObject go)
        {
            go.isAsset = assetDepth > 0;
            go.sceneIndex = buildingScene ?? ActiveScene;
            objects.Add(go);
            Changed();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        // What the objects are (their components, activity and scenes) changes far less often than
        // it is asked for, so the answers are kept until the next change.
        static int version;
        static int cachedVersion = -1;
        static readonly Dictionary<(Type, bool), List<Object>> found = new Dictionary<(Type, bool), List<Object>>();

        internal static void Changed() => version++;

        internal static int Version => version;

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (cachedVersion != version)
            {
                found.Clear();
                cachedVersion = version;
            }
            if (!found.TryGetValue((type, includeInactive), out List<Object> list))
            {
                list = Search(type, includeInactive).ToList();
                found[(type, includeInactive)] = list;
            }
            return list;
        }

        static IEnumerable<Object> Search(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Changed();
            if (c is MonoBehaviour || HasAnyMessage(c.GetType()))
            {
                behaviours.Add(c);
            }
            if (deferDepth > 0)
            {
                pendingAwake.Add(c);
            }
            else if (c.gameObject.activeInHierarchy)
            {
                AwakeAndEnable(c);
            }
        }

        static bool HasAnyMessage(Type t) =>
            new[] { "Awake", "OnEnable", "Update", "FixedUpdate", "LateUpdate", "Start", "OnDisable", "OnDestroy" }.Any(m => FindMethod(t, m, 0) != null);

        static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (awoken.Add(c))
            {
                unstarted.Add(c);
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.isEnabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        static void Flush()
        {
            if (deferDepth > 0)
            {
                return;
            }
            List<Component> pending = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component c in pending)
            {
                if (!awoken.Contains(c))
                {
                    AwakeAndEnable(c);
                }
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    list.Add(go);
                    foreach (Transform child in go.transform.children.ToArray())
                    {
                        Walk(child.gameObject);
                    }
                }
            }
            Walk(root);
            return list;
        }

        internal static void ActivationChanged(GameObject root, List<GameObject> before)
        {
            Changed();
            List<GameObject> after = ActiveSubtree(root);
            foreach (GameObject go in before.Except(after))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.isEnabled && awoken.Contains(c))
                    {
                        Send(c, "OnDisable");
                    }
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                    }
                    // Unity takes a deactivated body out of the simulation and brings it back at rest.
                    if (c is Rigidbody2D rb)
                    {
                        rb.velocity = Vector2.zero;
                        rb.angularVelocity = 0f;
                    }
                }
            }
            if (deferDepth > 0)
            {
                return;
            }
            foreach (GameObject go in after.Except(before))
            {
                foreach (Component c in go.components.ToArray())
                {
                    AwakeAndEnable(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy || !awoken.Contains(b))
            {
                return;
            }
            Send(b, b.isEnabled ? "OnEnable" : "OnDisable");
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methodCache.TryGetValue((type, name, parameterCount), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod);
            }
            methodCache[(type, name, parameterCount)] = found;
            return found;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            return m == null ? null : Invoke(c, m, args);
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        static void Broadcast(string message, params object[] args)
        {
            if (receiversVersion != version)
            {
                receivers.Clear();
                receiversVersion = version;
            }
            if (!receivers.TryGetValue(message, out var list))
            {
                list = behaviours.Select(c => (c, FindMethod(c.GetType(), message, args.Length))).Where(r => r.Item2 != null).ToList();
                receivers[message] = list;
            }
            bool always = message == "OnApplicationPause" || message == "OnApplicationFocus" || message == "OnApplicationQuit";
            foreach (var (c, method) in list.ToArray())
            {
                if (c.destroyed || (c is Behaviour b && !b.isActiveAndEnabled) || !c.gameObject.activeInHierarchy || (!always && !started.Contains(c)))
                {
                    continue;
                }
                Invoke(c, method, args);
            }
        }

        static void RunStarts()
        {
            foreach (Component c in unstarted.ToArray())
            {
                // As in Unity, a component given to Destroy before its first frame is not started.
                if (c.destroyed || destroyQueue.Any(o => o == c || (o is GameObject g && c.transform.IsChildOf(g.transform))))
                {
                    unstarted.Remove(c);
                }
                else if (c is not Behaviour b || b.isActiveAndEnabled)
                {
                    unstarted.Remove(c);
                    started.Add(c);
                    Send(c, "Start");
                }
            }
        }

        // ---------- coroutines and invokes ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.waiting = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.done = true;
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case CustomYieldInstruction custom:
                        c.waiting = custom;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        c.waiting = w;
                        c.waitUntil = Time.time + w.seconds;
                        return;
                    case WaitForSecondsRealtime r:
                        c.waiting = r;
                        c.waitUntil = Time.unscaledTime + r.seconds;
                        return;
                    case null:
                        c.waiting = Time.frameCount;
                        return;
                    default:
                        c.waiting = y;
                        return;
                }
            }
            c.owner.coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, Type phase)
        {
            switch (c.waiting)
            {
                case WaitForEndOfFrame _:
                    return phase == typeof(WaitForEndOfFrame);
                case WaitForFixedUpdate _:
                    return phase == typeof(WaitForFixedUpdate);
                case null:
                    return phase == null;
            }
            if (phase != null)
            {
                return false;
            }
            switch (c.waiting)
            {
                case int frame:
                    return Time.frameCount > frame;
                case WaitForSeconds _:
                    return Time.time >= c.waitUntil - 1e-5f;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTime >= c.waitUntil - 1e-5f;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    // Any other yielded value counts as ready at the next Update-phase pass. For a
                    // coroutine started during Update, that pass can come later in the same frame.
                    // Unity treats such a value like yield null and resumes it only on the next
                    // frame.
                    return true;
            }
        }

        static void RunCoroutines(Type phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    c.owner.coroutines.Remove(c);
                    continue;
                }
                if (Ready(c, phase))
                {
                    Advance(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) => invokes.Any(i => i.target == target && i.method == method);

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.target.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (Time.time + 1e-5f < entry.time)
                {
                    continue;
                }
                if (entry.repeat > 0)
                {
                    entry.time += entry.repeat;
                }
                else
                {
                    invokes.Remove(entry);
                }
                Send(entry.target, entry.method);
            }
        }

        // ---------- destroying ----------

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (t > 0)
            {
                timedDestroys.Add((obj, Time.time + t));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            foreach (var entry in timedDestroys.ToArray())
            {
                if (Time.time >= entry.time)
                {
                    timedDestroys.Remove(entry);
                    destroyQueue.Add(entry.target);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            Changed();
            if (obj is GameObject go)
            {
                List<GameObject> subtree = new List<GameObject>();
                void Walk(GameObject g)
                {
                    subtree.Add(g);
                    foreach (Transform child in g.transform.children.ToArray())
                    {
                        Walk(child.gameObject);
                    }
                }
                Walk(go);
                List<GameObject> wasActive = ActiveSubtree(go);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.isEnabled && wasActive.Contains(g) && awoken.Contains(c))
                        {
                            Send(c, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (awoken.Contains(c))
                        {
                            Send(c, "OnDestroy");
                        }
                        Forget(c);
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b && b.isEnabled && comp.gameObject.activeInHierarchy && awoken.Contains(comp))
                {
                    Send(comp, "OnDisable");
                }
                if (awoken.Contains(comp))
                {
                    Send(comp, "OnDestroy");
                }
                comp.gameObject.components.Remove(comp);
                Forget(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            behaviours.Remove(c);
            awoken.Remove(c);
            started.Remove(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
            }
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)CloneValue(original, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            deferDepth++;
            try
            {
                List<GameObject> sources = new List<GameObject>();
                void Walk(GameObject g)
                {
                    sources.Add(g);
                    foreach (Transform child in g.transform.children)
                    {
                        Walk(child.gameObject);
                    }
                }
                Walk(source);
                var copies = new List<(object from, object to)>();
                foreach (GameObject g in sources)
                {
                    GameObject ng = new GameObject(true);
                    map[g] = ng;
                    copies.Add((g, ng));
                    foreach (Component c in g.components)
                    {
                        Component nc = (Component)Activator.CreateInstance(c.GetType());
                        map[c] = nc;
                        copies.Add((c, nc));
                    }
                }
                foreach (var (from, to) in copies)
                {
                    CopyFields(from, to, map);
                }
                GameObject root = (GameObject)map[source];
                Changed();
                foreach (GameObject g in sources)
                {
                    GameObject ng = (GameObject)map[g];
                    Register(ng);
                    foreach (Component c in ng.components)
                    {
                        if (c is MonoBehaviour || HasAnyMessage(c.GetType()))
                        {
                            behaviours.Add(c);
                        }
                        pendingAwake.Add(c);
                    }
                }
                root.name = source.name + "(Clone)";
                Transform rt = root.transform;
                rt.parentTransform = null;
                if (parent == null || worldSpace)
                {
                    rt.localPos = source.transform.position;
                    rt.localRot = source.transform.rotation;
                    rt.localScl = source.transform.lossyScale;
                }
                if (parent != null)
                {
                    rt.SetParent(parent, worldSpace);
                }
                if (position.HasValue)
                {
                    rt.position = position.Value;
                    rt.rotation = rotation.Value;
                }
                return original is GameObject ? root : (Object)map[original];
            }
            finally
            {
                deferDepth--;
                Flush();
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static bool IsEngineField(FieldInfo f) => f.DeclaringType.Assembly == engineAssembly;

        static bool IsSerialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                // Arrays and lists are accepted at any nesting depth here. Unity's serializer does
                // not serialize nested collections such as int[][] or List<List<int>>.
                return IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            // Any non-generic struct counts as serializable here. Unity serializes a custom struct
            // only when it is marked [Serializable], apart from its own built-in value types such
            // as Vector3.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && !t.IsGenericType) || (!typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false));
        }

        /// <summary>
        /// Gives the serialized fields of a new component or asset what Unity's serializer gives
        /// them: empty strings, arrays and lists, and an instance of each serializable class.
        /// </summary>
        internal static void InitSerialized(object obj, int depth = 0)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsEngineField(f) || !IsSerialized(f) || f.GetValue(obj) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(obj, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(obj, Activator.CreateInstance(t));
                }
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (f.Name == nameof(Object.instanceId) || f.Name == nameof(Object.destroyed) || f.Name == nameof(MonoBehaviour.coroutines))
                {
                    continue;
                }
                if (IsEngineField(f) || IsSerialized(f))
                {
                    f.SetValue(to, CloneValue(f.GetValue(from), map, false));
                }
            }
            if (to is GameObject ng)
            {
                ng.isAsset = assetDepth > 0;
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool top)
        {
            if (v == null)
            {
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            if (v is Object && !top)
            {
                return v;
            }
            if (v is Delegate d)
            {
                Delegate[] parts = d.GetInvocationList()
                    .Select(p => p.Target != null && map.TryGetValue(p.Target, out object nt) ? Delegate.CreateDelegate(p.GetType(), nt, p.Method) : p)
                    .ToArray();
                return Delegate.Combine(parts);
            }
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, false), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    copy.Add(CloneValue(item, map, false));
                }
                return copy;
            }
            if (top || t.Assembly == engineAssembly || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // ---------- scenes ----------

        internal static void QueueLoad(SceneManagement.AsyncOperationLoad op) => pendingLoads.Add(op);

        static void ProcessLoads()
        {
            foreach (SceneManagement.AsyncOperationLoad op in pendingLoads.ToArray())
            {
                if (op.Advance())
                {
                    pendingLoads.Remove(op);
                    LoadNow(op.sceneIndex, op.additive);
                    op.Finish();
                }
            }
        }

        internal static void LoadNow(int index, bool additive)
        {
            if (!scenes.TryGetValue(index, out var scene))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && g.sceneIndex != DontDestroyScene).ToList())
                {
                    DestroyNow(go);
                }
                loadedScenes.Clear();
                ActiveScene = index;
            }
            loadedScenes.Add(index);
            buildingScene = index;
            deferDepth++;
            try
            {
                scene.build();
            }
            finally
            {
                deferDepth--;
                buildingScene = null;
                Flush();
            }
        }

        internal static void Unload(int index)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && g.sceneIndex == index).ToList())
            {
                DestroyNow(go);
            }
            loadedScenes.Remove(index);
        }
    }
}
