// Stand-in for Unity: the serializer's rules (which fields, never-null defaults, deep copy for Instantiate) and JsonUtility on Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// The stub stops nesting past depth 7, where Unity's serializer stops at 10 levels.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Unity's serialized fields of a type, base class fields first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) list.Add(f);
                }
            }
            return cache[type] = list.ToArray();
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (IsRef(f)) return !f.FieldType.IsValueType;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType);
        }

        internal static bool IsRef(FieldInfo f) => f.IsDefined(typeof(SerializeReference), false);

        private static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = Element(t);
            if (e != null) return Element(e) == null && CanSerialize(e);
            return IsPlain(t) || IsStruct(t);
        }

        internal static Type Element(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        private static bool IsOwn(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;

        // A [Serializable] class that is not a UnityEngine.Object: Unity stores it inline.
        internal static bool IsPlain(Type t) => t.IsClass && !t.IsArray && !t.IsAbstract && IsOwn(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

        internal static bool IsStruct(Type t) => t.IsValueType && !t.IsPrimitive && !t.IsEnum && IsOwn(t);

        internal static object Create(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object o = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            if (o is Object uo) Engine.Register(uo);
            return o;
        }

        // Unity's serializer never leaves these null: strings "", arrays and lists empty, plain classes a new instance.
        internal static void Fill(object o, int depth = 0)
        {
            if (o == null || depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (IsRef(f)) continue;
                object v = f.GetValue(o);
                if (v == null)
                {
                    v = NewValue(f.FieldType, depth + 1);
                    if (v != null) f.SetValue(o, v);
                }
                else FillInside(v, f.FieldType, depth + 1);
            }
        }

        private static void FillInside(object v, Type declared, int depth)
        {
            if (IsPlain(v.GetType()))
            {
                Fill(v, depth);
            }
            else if (v is IList list && Element(declared) is Type e && (e == typeof(string) || IsPlain(e)))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null) list[i] = NewValue(e, depth);
                    else FillInside(list[i], e, depth);
                }
            }
        }

        internal static object NewValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Element(t) != null) return Activator.CreateInstance(t);
            if (!IsPlain(t) || depth > MaxDepth) return null;
            object o = Create(t);
            Fill(o, depth);
            return o;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth + 1, IsRef(f)));
            }
        }

        // A serialized value as Instantiate copies it: Objects remapped into the clone, the rest deep-copied.
        private static object Copy(object v, Type declared, Dictionary<object, object> map, int depth, bool isRef)
        {
            if (v == null) return isRef ? null : NewValue(declared, depth);
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (v is string || t.IsPrimitive || t.IsEnum || t.IsValueType) return v;
            if (map.TryGetValue(v, out object seen) && isRef) return seen;
            if (depth > MaxDepth) return null;
            if (v is Array a)
            {
                Type e = t.GetElementType();
                Array r = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth, false), i);
                return r;
            }
            if (v is IList l && Element(t) is Type le)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in l) r.Add(Copy(x, le, map, depth, false));
                return r;
            }
            object copy = Create(t);
            map[v] = copy;
            CopyFields(v, copy, map, depth);
            return copy;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            EqualityComparer = ReferenceEqualityComparer.Instance,
            Culture = CultureInfo.InvariantCulture,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JsonSerializer serializer = JsonSerializer.Create(settings);
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
            {
                if (obj is Object)
                {
                    w.WriteStartObject();
                    foreach (FieldInfo f in Serializer.Fields(obj.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        serializer.Serialize(w, f.GetValue(obj));
                    }
                    w.WriteEndObject();
                }
                else serializer.Serialize(w, obj);
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object result = JsonSerializer.Create(settings).Deserialize(new StringReader(json), type);
            Serializer.Fill(result);
            return result;
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                bool unityObject = typeof(Object).IsAssignableFrom(t);
                JsonContract c = unityObject || Serializer.IsPlain(t) || Serializer.IsStruct(t) ? CreateObjectContract(t) : base.CreateContract(t);
                if (c is JsonObjectContract oc && unityObject) oc.Converter = new ObjectReferenceConverter();
                else if (c is JsonObjectContract nc && !t.IsAbstract && !t.IsInterface)
                {
                    nc.DefaultCreator = () => Serializer.Create(t);
                    nc.DefaultCreatorNonPublic = false;
                }
                return c;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                Dictionary<string, JsonProperty> byName = new Dictionary<string, JsonProperty>();
                foreach (FieldInfo f in Serializer.Fields(type))
                {
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = true;
                    p.Writable = true;
                    p.Ignored = false;
                    byName.Remove(p.PropertyName);
                    byName[p.PropertyName] = p;
                }
                return new List<JsonProperty>(byName.Values);
            }
        }

        // A UnityEngine.Object inside serialized data is written as {"instanceID":N} and read back to the live object.
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(((Object)value).id);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                int id = JObject.Load(reader).Value<int?>("instanceID") ?? 0;
                return Engine.registry.TryGetValue(id, out Object o) && objectType.IsInstanceOfType(o) ? o : null;
            }
        }
    }
}
