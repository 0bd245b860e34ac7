// Stand-in for Unity: Localization (string tables read from StringTables/<Table>.txt, localized strings with {name} variables, the string event component).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
        object GetSourceValue();
    }

    [Serializable]
    public class IntVariable : IVariable
    {
        [SerializeField] private int m_Value;

        public int Value
        {
            get { return m_Value; }
            // Setting the value raises no change notice here, so a LocalizedString holding this
            // variable is not re-sent; Unity's IntVariable raises ValueChanged, which its
            // LocalizedString uses to refresh.
            set { m_Value = value; }
        }

        public object GetSourceValue() => Value;
    }
}

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject
    {
    }

    [Serializable]
    public struct TableReference
    {
        [SerializeField] private string m_TableCollectionName;

        public string TableCollectionName => m_TableCollectionName ?? "";
        public static implicit operator TableReference(string name) => new TableReference { m_TableCollectionName = name };
        public static bool operator ==(TableReference a, string b) => string.IsNullOrEmpty(a.m_TableCollectionName) ? string.IsNullOrEmpty(b) : a.m_TableCollectionName == b;
        public static bool operator !=(TableReference a, string b) => !(a == b);
        public override bool Equals(object o) => o is TableReference t && t.TableCollectionName == TableCollectionName;
        public override int GetHashCode() => TableCollectionName.GetHashCode();
        public override string ToString() => TableCollectionName;
    }

    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField] private string m_Key;

        public string Key => m_Key ?? "";
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };
        public override string ToString() => Key;
    }

    internal static class StringTables
    {
        private static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        internal static void Clear() => tables.Clear();

        internal static string Get(string table, string key)
        {
            if (!tables.TryGetValue(table, out Dictionary<string, string> entries)) tables[table] = entries = Load(table);
            return entries != null && entries.TryGetValue(key, out string text) ? text : null;
        }

        private static Dictionary<string, string> Load(string table)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "StringTables", table + ".txt");
            if (!File.Exists(path)) return null;
            Dictionary<string, string> entries = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (line.Trim().Length == 0 || line.StartsWith("#") || eq < 0) continue;
                entries[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return entries;
        }
    }

    [Serializable]
    public class LocalizedString : IVariable
    {
        public delegate void ChangeHandler(string value);

        private static readonly Regex Placeholder = new Regex(@"\{([^{}:]+)(:[^{}]*)?\}");

        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;
        [NonSerialized] private Dictionary<string, IVariable> variables;

        /// <summary>
        /// A plain event in this stub: subscribing does not load or send the string, which happens
        /// only through RefreshString, whereas Unity's LocalizedString sends the string to a new
        /// first subscriber.
        /// </summary>
        public event ChangeHandler StringChanged;

        public LocalizedString()
        {
        }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; }
        }

        public TableEntryReference TableEntryReference
        {
            get { return m_TableEntryReference; }
            set { m_TableEntryReference = value; }
        }

        public bool IsEmpty => m_TableReference.TableCollectionName.Length == 0 || m_TableEntryReference.Key.Length == 0;
        private Dictionary<string, IVariable> Variables => variables ??= new Dictionary<string, IVariable>();

        public void Add(string name, IVariable variable) => Variables.Add(name, variable);
        public bool Remove(string name) => Variables.Remove(name);

        public IVariable this[string name]
        {
            get { return Variables[name]; }
            set { Variables[name] = value; }
        }

        public string GetLocalizedString()
        {
            if (IsEmpty) return "";
            string text = StringTables.Get(m_TableReference.TableCollectionName, m_TableEntryReference.Key);
            // A missing table or key gives an empty string here, where Unity by default returns
            // its "No translation found" message.
            if (text == null) return "";
            return Placeholder.Replace(text, m => Variables.TryGetValue(m.Groups[1].Value, out IVariable v) && v != null
                ? Convert.ToString(v.GetSourceValue(), CultureInfo.InvariantCulture)
                : m.Value);
        }

        public void RefreshString() => StringChanged?.Invoke(GetLocalizedString());
        public object GetSourceValue() => GetLocalizedString();
        public override string ToString() => TableReference + "/" + TableEntryReference;
    }
}

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static event Action<Locale> SelectedLocaleChanged;

        internal static void Reset()
        {
            SelectedLocaleChanged = null;
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();

        public LocalizedString StringReference
        {
            get { return m_StringReference; }
            set
            {
                if (m_StringReference != null) m_StringReference.StringChanged -= UpdateString;
                m_StringReference = value;
                RefreshString();
            }
        }

        public void RefreshString()
        {
            if (m_StringReference == null) return;
            m_StringReference.StringChanged -= UpdateString;
            m_StringReference.StringChanged += UpdateString;
            m_StringReference.RefreshString();
        }

        private void OnEnable() => RefreshString();

        private void OnDestroy()
        {
            if (m_StringReference != null) m_StringReference.StringChanged -= UpdateString;
        }

        /// <summary>
        /// Writes the text straight into a TextMeshProUGUI on the same object; Unity's component
        /// has no such write and instead invokes its OnUpdateString event, which this stub lacks.
        /// </summary>
        private void UpdateString(string value)
        {
            TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
            if (text != null && !m_StringReference.IsEmpty) text.text = value;
        }
    }
}
