// Stand-in for Unity: the object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal int id;
        internal bool destroyed;
        private string objectName = "";

        public Object()
        {
            Engine.Register(this);
        }

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objectName; }
            set
            {
                if (this is Component c && c.go != null) c.go.name = value;
                else objectName = value;
            }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return id;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, false);
        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
        /// rotation; only the position is set here.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, true);

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g != null) g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Only components are searched in this stub, so asking for GameObject or ScriptableObject
        /// types gives an empty array, unlike Unity, which finds those objects too.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is T t && !c.destroyed && Engine.IsScene(c.go) && c.go.activeInHierarchy) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, assetRoot, keep;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Engine.Attach(this, transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (!t.go.active) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in Engine.Tree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.Tree(this))
            {
                if (includeInactive || g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
            }
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that was never defined simply matches nothing here and gives an empty array,
        /// unlike Unity, which throws an exception for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.tag == tag && Engine.IsScene(g) && g.activeInHierarchy) found.Add(g);
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledSent;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;

        internal Transform()
        {
        }

        /// <summary>
        /// World position is the parent's world position plus the local offset, with the parent's
        /// rotation and scale left out, unlike Unity, which applies both.
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? local : parentT.position + local; }
            set { local = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent
        {
            get { return parentT; }
            set { Engine.SetParent(this, value, true); }
        }

        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public void SetParent(Transform p) => Engine.SetParent(this, p, true);
        public void SetParent(Transform p, bool worldPositionStays) => Engine.SetParent(this, p, worldPositionStays);
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { Engine.SetEnabled(this, value); }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAll(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// The new instance gets no Awake or OnEnable in this stub, unlike Unity, which sends both
        /// when CreateInstance makes a ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Serializer.Create(type);
            Serializer.Fill(so);
            return so;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt = -1;
        internal int yieldFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace Unity.VisualScripting
{
    // Stand-in: src/ only names this namespace in `using` directives.
    public static class VisualScriptingStandIn
    {
    }
}
