// Stand-in for Unity: the player loop (scenes, lifecycle messages, frames, coroutines, destruction) and the Host API that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            Engine.scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
            Engine.scenes.Add(new Engine.SceneEntry { name = name, index = buildIndex, build = build });
        }

        public static void Start(int buildIndex)
        {
            Engine.SceneEntry s = Engine.scenes.Find(x => x.index == buildIndex);
            if (s == null) throw new ArgumentException("No scene registered with build index " + buildIndex);
            Engine.LoadNow(s);
        }

        public static void Frame(float step = 1f / 60f) => Engine.Frame(step);
        public static void Reset() => Engine.Reset();

        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.assetRoot = true;
            return g;
        }

        public static void AddResource(string path, Object asset)
        {
            if (!Engine.resources.TryGetValue(path, out List<Object> list)) Engine.resources[path] = list = new List<Object>();
            list.Add(asset);
        }

        public static void Press(string button) => Input.pending.Add(button);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        public static void Click(GameObject go)
        {
            if (go == null) return;
            Engine.RunStarts();
            foreach (UI.Button b in go.GetComponents<UI.Button>())
            {
                if (b.interactable) b.onClick.Invoke();
            }
            foreach (EventSystems.EventTrigger t in go.GetComponents<EventSystems.EventTrigger>())
            {
                foreach (EventSystems.EventTrigger.Entry e in t.triggers.ToArray())
                {
                    if (e.eventID == EventSystems.EventTriggerType.PointerClick) e.callback.Invoke(new EventSystems.BaseEventData());
                }
            }
        }

        public static void Select(GameObject go)
        {
            if (go == null) return;
            Engine.RunStarts();
            UI.Selectable s = go.GetComponent<UI.Selectable>();
            if (s != null) s.Select();
            else Engine.Select(go);
        }


        public static void TriggerEnter(GameObject target, Collider2D other) => Engine.SendTrigger(target, "OnTriggerEnter2D", other);
        public static void TriggerExit(GameObject target, Collider2D other) => Engine.SendTrigger(target, "OnTriggerExit2D", other);

        public static IReadOnlyList<GameObject> SceneObjects()
        {
            return Engine.objects.FindAll(g => !g.destroyed && Engine.IsScene(g));
        }

        public static List<Exception> Exceptions { get; } = new List<Exception>();
    }

    internal static class Engine
    {
        internal sealed class SceneEntry
        {
            internal string name;
            internal int index;
            internal Action build;
        }

        internal sealed class AnimEvent
        {
            internal Animator animator;
            internal double due;
            internal string method;
        }

        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        internal static readonly Dictionary<int, Object> registry = new Dictionary<int, Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AnimEvent> animEvents = new List<AnimEvent>();
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        internal static SceneEntry active, pendingLoad;
        internal static int nextId, frame, loadMark = int.MaxValue;
        internal static double time;
        internal static bool loading;
        internal static GameObject selected;

        internal static void Reset()
        {
            // Objects of the run before are gone: they compare equal to null from now on.
            foreach (Object o in registry.Values) o.destroyed = true;
            scenes.Clear();
            registry.Clear();
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            animEvents.Clear();
            resources.Clear();
            active = pendingLoad = null;
            nextId = frame = 0;
            loadMark = int.MaxValue;
            time = 0;
            loading = false;
            selected = null;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.pending.Clear();
            Input.down.Clear();
            Input.axes.Clear();
            Random.InitState(Environment.TickCount);
            Application.savePath = null;
            Localization.StringTables.Clear();
            Localization.Settings.LocalizationSettings.Reset();
            Host.Exceptions.Clear();
        }

        internal static void Register(Object o)
        {
            if (o.id != 0) return;
            o.id = ++nextId;
            registry[o.id] = o;
        }

        internal static bool IsScene(GameObject g) => !g.transform.root.go.assetRoot;

        // The object and its descendants, depth first.
        internal static List<GameObject> Tree(GameObject g, List<GameObject> list = null)
        {
            list ??= new List<GameObject>();
            list.Add(g);
            foreach (Transform c in g.transform.children) Tree(c.go, list);
            return list;
        }

        internal static void Report(Exception e)
        {
            IEnumerable<string> frames = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" UnityEngine.Engine."));
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", frames));
            Host.Exceptions.Add(e);
        }

        internal static MethodInfo FindMethod(Type type, string name, Type arg)
        {
            if (methods.TryGetValue((type, name, arg), out MethodInfo m)) return m;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            }
            return methods[(type, name, arg)] = m;
        }

        internal static void Call(MethodInfo m, object target, params object[] args)
        {
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, null);
            if (m != null) Call(m, c);
        }

        internal static void SendTrigger(GameObject target, string message, Collider2D other)
        {
            if (target == null || !target.activeInHierarchy) return;
            // Unity's physics step comes after the Start of every new component.
            RunStarts();
            foreach (Component c in target.components.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), message, typeof(Collider2D));
                if (m != null && !c.destroyed) Call(m, c, other);
            }
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            components.Add(c);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (r.m_Type0 != null && !g.components.Exists(x => r.m_Type0.IsInstanceOfType(x))) AddComponent(g, r.m_Type0);
            }
            Component c = (Component)Serializer.Create(type);
            if (c is Behaviour b) b.isEnabled = true;
            Attach(g, c);
            Serializer.Fill(c);
            Activate(c);
            return c;
        }

        // Awake (once) and OnEnable for a component of a scene object that is active in hierarchy.
        internal static void Activate(Component c)
        {
            if (c.destroyed || !(c is Behaviour b) || !IsScene(c.go) || (loading && c.id > loadMark) || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (b.isEnabled && !c.enabledSent && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enabledSent) return;
            c.enabledSent = false;
            Send(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject g)
        {
            foreach (GameObject x in Tree(g))
            {
                foreach (Component c in x.components.ToArray()) Activate(c);
            }
        }

        internal static void DeactivateTree(GameObject g)
        {
            foreach (GameObject x in Tree(g))
            {
                foreach (Component c in x.components.ToArray())
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) StopAll(mb);
                }
            }
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) return;
            bool before = g.activeInHierarchy;
            g.active = value;
            if (g.activeInHierarchy == before || !IsScene(g)) return;
            if (value) ActivateTree(g);
            else DeactivateTree(g);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (value) Activate(b);
            else Deactivate(b);
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (t.parentT == p) return;
            GameObject g = t.go;
            bool before = IsScene(g) && g.activeInHierarchy;
            Vector3 world = t.position;
            SetParentRaw(t, p);
            if (worldPositionStays) t.position = world;
            bool after = IsScene(g) && g.activeInHierarchy;
            if (before && !after) DeactivateTree(g);
            else if (after && !before) ActivateTree(g);
        }

        internal static void SetParentRaw(Transform t, Transform p)
        {
            t.parentT?.children.Remove(t);
            t.parentT = p;
            p?.children.Add(t);
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !o.destroyed && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> tree = Tree(g);
                if (IsScene(g))
                {
                    if (g.activeInHierarchy) DeactivateTree(g);
                    foreach (GameObject x in tree)
                    {
                        foreach (Component c in x.components.ToArray())
                        {
                            if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.components) MarkDestroyed(c);
                    MarkDestroyed(x);
                }
                SetParentRaw(g.transform, null);
                objects.RemoveAll(x => x.destroyed);
                components.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (IsScene(c.go))
                {
                    Deactivate(c);
                    if (c.awoken) Send(c, "OnDestroy");
                }
                MarkDestroyed(c);
                c.go.components.Remove(c);
                components.Remove(c);
            }
            else
            {
                MarkDestroyed(o);
            }
        }

        private static void MarkDestroyed(Object o)
        {
            o.destroyed = true;
            registry.Remove(o.id);
            if (o is MonoBehaviour mb) StopAll(mb);
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy = (Object)Serializer.Create(original.GetType());
                map[original] = copy;
                Serializer.CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return copy;
            }
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CloneStructure(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component s, Component d) in pairs)
            {
                if (s is Behaviour sb) ((Behaviour)d).isEnabled = sb.isEnabled;
                Serializer.CopyFields(s, d, map, 0);
            }
            Vector3 world = position ?? source.transform.position;
            SetParentRaw(root.transform, parent);
            if (position.HasValue || parent == null || worldSpace) root.transform.position = world;
            foreach ((Component s, Component d) in pairs)
            {
                if (d is ISerializationCallbackReceiver r)
                {
                    try
                    {
                        r.OnAfterDeserialize();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
            ActivateTree(root);
            return (Object)map[original];
        }

        private static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.local = src.transform.local;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component d = (Component)Serializer.Create(c.GetType());
                Attach(g, d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                SetParentRaw(CloneStructure(child.go, map, pairs).transform, g.transform);
            }
            return g;
        }

        internal static void LoadNow(SceneEntry s)
        {
            pendingLoad = null;
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.transform.parentT == null && IsScene(g) && !g.keep) DestroyNow(g);
            }
            active = s;
            loadMark = nextId;
            loading = true;
            try
            {
                s.build();
            }
            finally
            {
                loading = false;
            }
            foreach (Component c in components.ToArray())
            {
                if (c.id > loadMark) Activate(c);
            }
            loadMark = int.MaxValue;
            FlushDestroys();
        }

        internal static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            Input.down.Clear();
            Input.down.UnionWith(Input.pending);
            Input.pending.Clear();
            RunStarts();
            // Only Update is sent to components each frame in this stub, unlike Unity, whose frame
            // also sends FixedUpdate and LateUpdate and runs a physics step; trigger messages
            // arrive only through the Host calls.
            foreach (Component c in components.ToArray())
            {
                if (c.started && c.enabledSent && !c.destroyed) Send(c, "Update");
            }
            RunCoroutines();
            RunAnimationEvents();
            FlushDestroys();
            if (pendingLoad != null) LoadNow(pendingLoad);
            Input.down.Clear();
        }

        // Start, once, for enabled components that have not had it yet (a freshly loaded scene's).
        internal static void RunStarts()
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.started && c.enabledSent && !c.destroyed)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds scaled time.
        private static void Step(Coroutine c)
        {
            c.resumeAt = -1;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            // Any yielded value other than WaitForSeconds waits exactly one frame here, unlike
            // Unity, which runs a yielded IEnumerator or Coroutine as a nested routine and resumes
            // only when it finishes.
            if (!more) c.done = true;
            else if (c.routine.Current is WaitForSeconds w) c.resumeAt = time + w.seconds;
            else c.yieldFrame = frame;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready = c.resumeAt >= 0 ? time + 1e-6 >= c.resumeAt : frame > c.yieldFrame;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        internal static void Schedule(Animator a, float delay, string method)
        {
            animEvents.Add(new AnimEvent { animator = a, due = time + delay, method = method });
        }

        private static void RunAnimationEvents()
        {
            foreach (AnimEvent e in animEvents.ToArray())
            {
                if (time + 1e-6 < e.due) continue;
                animEvents.Remove(e);
                Animator a = e.animator;
                if (a.destroyed || !a.isEnabled || !a.go.activeInHierarchy) continue;
                foreach (Component c in a.go.components.ToArray())
                {
                    MethodInfo m = FindMethod(c.GetType(), e.method, null);
                    if (m != null && !c.destroyed) Call(m, c);
                }
            }
        }

        internal static void Select(GameObject g)
        {
            if (ReferenceEquals(selected, g)) return;
            GameObject previous = selected;
            selected = g;
            EventSystems.BaseEventData data = new EventSystems.BaseEventData();
            if (previous != null)
            {
                foreach (UI.Selectable s in previous.GetComponents<UI.Selectable>()) Guard(() => s.OnDeselect(data));
            }
            if (g != null)
            {
                foreach (UI.Selectable s in g.GetComponents<UI.Selectable>()) Guard(() => s.OnSelect(data));
            }
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.awoken && !c.destroyed && IsScene(c.go) && c.go.activeInHierarchy) Send(c, "OnApplicationQuit");
            }
        }
    }
}
