// Stand-in for Unity: UnityEvents, the UI components, the event system's selection and triggers, and TextMeshPro's text.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // One listener set as the inspector would: a target, its public method's name and an optional fixed argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public int mode;
        public int intArgument;
        public float floatArgument;
        public string stringArgument = "";
        public bool boolArgument;
        public Object objectArgument;

        internal object Argument => mode switch
        {
            1 => intArgument,
            2 => floatArgument,
            3 => stringArgument,
            4 => boolArgument,
            _ => objectArgument,
        };
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Host only: a listener as the inspector sets it (argument none, int, float, string, bool or an Object).
        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            PersistentCall call = new PersistentCall { target = target, methodName = method };
            switch (argument)
            {
                case null: break;
                case int i: call.mode = 1; call.intArgument = i; break;
                case float f: call.mode = 2; call.floatArgument = f; break;
                case string s: call.mode = 3; call.stringArgument = s; break;
                case bool b: call.mode = 4; call.boolArgument = b; break;
                case Object o: call.mode = 5; call.objectArgument = o; break;
                default: throw new ArgumentException("Unsupported persistent argument " + argument.GetType());
            }
            m_PersistentCalls.Add(call);
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.mode != 0 ? new[] { call.Argument } : Array.Empty<object>();
                MethodInfo m = Find(call.target.GetType(), call.methodName, args);
                if (m == null && call.mode == 0 && eventArgs.Length == 1) m = Find(call.target.GetType(), call.methodName, args = eventArgs);
                if (m == null) Debug.LogError("Invalid method " + call.methodName + " on " + call.target.name);
                else Engine.Call(m, call.target, args);
            }
        }

        private static MethodInfo Find(Type type, string name, object[] args)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || ps.Length != args.Length) continue;
                if (ps.Length == 0 || (args[0] == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(args[0]))) return m;
            }
            return null;
        }

        protected static void Guarded(Action a) => Engine.Guard(a);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (UnityAction call in calls.ToArray()) Guarded(() => call());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in calls.ToArray()) Guarded(() => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public enum EventTriggerType
    {
        PointerClick,
    }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers => m_Delegates;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual void Select() => Engine.Select(gameObject);
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>
        /// Nothing in this stub invokes onClick; Unity's Button invokes it on a pointer click or
        /// submit while it is active and interactable.
        /// </summary>
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] private float m_Value;

        public float value
        {
            get { return Mathf.Clamp(m_Value, minValue, maxValue); }
            // The value is stored unclamped and only clamped when read, and no change event fires;
            // Unity's setter clamps (and rounds for whole numbers) at once and invokes
            // onValueChanged.
            set { m_Value = value; }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public int maxVisibleCharacters = 99999;
    }
}
