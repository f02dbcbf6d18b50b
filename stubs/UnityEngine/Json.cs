// Stand-in for UnityEngine.JsonUtility and PlayerPrefs. JsonUtility keeps the engine's rules
// (public and [SerializeField] fields of [Serializable] types, [SerializeReference] fields with
// their value's class; no properties, no dictionaries; ISerializationCallbackReceiver called) and
// hands the JSON text itself to Newtonsoft.Json.
// PlayerPrefs are kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// A top-level array or List is written here as a JSON array, unlike Unity's JsonUtility,
        /// which does not serialize a top-level array.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : Write(obj, obj.GetType(), true).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        /// <summary>
        /// For a UnityEngine.Object type, this stub returns the object found by the JSON's
        /// instanceID, or null, unlike Unity, whose FromJson throws for MonoBehaviour and
        /// ScriptableObject types.
        /// </summary>
        public static object FromJson(string json, Type type)
            => string.IsNullOrEmpty(json) ? null : Read(JToken.Parse(json), type, null);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Read(JToken.Parse(json), objectToOverwrite.GetType(), objectToOverwrite);

        static IEnumerable<FieldInfo> Fields(Type t) => t.Assembly == Serialization.StandIns
            ? t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized)
            : Serialization.SerializedFields(t);

        static bool IsList(Type t, out Type element)
        {
            element = t.IsArray ? t.GetElementType()
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return element != null;
        }

        static JToken Write(object value, Type type, bool top = false)
        {
            if (typeof(Object).IsAssignableFrom(type) && !top)
                return new JObject { ["instanceID"] = value is Object o && o ? o.GetInstanceID() : 0 };
            if (type == typeof(string)) return new JValue((string)value ?? "");
            if (type.IsEnum) return new JValue(Convert.ToInt64(value));
            if (type.IsPrimitive) return new JValue(value);
            if (IsList(type, out Type element))
                return new JArray(((IEnumerable)value ?? new object[0]).Cast<object>().Select(e => Write(e, element)));
            value ??= Serialization.New(type);
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var obj = new JObject();
            foreach (FieldInfo f in Fields(type))
                obj[f.Name] = Serialization.IsReference(f) ? WriteReference(f.GetValue(value)) : Write(f.GetValue(value), f.FieldType);
            return obj;
        }

        /// <summary>A [SerializeReference] value with its class, or null (a value whose class is not [Serializable] is not kept).</summary>
        static JToken WriteReference(object value)
        {
            Type t = value?.GetType();
            if (t == null || !Serialization.IsSerializable(t) || typeof(Object).IsAssignableFrom(t)) return JValue.CreateNull();
            return new JObject
            {
                ["type"] = new JObject { ["class"] = t.Name, ["ns"] = t.Namespace ?? "", ["asm"] = t.Assembly.GetName().Name },
                ["data"] = Write(value, t),
            };
        }

        static object ReadReference(JToken token)
        {
            if (!(token is JObject json) || !(json["type"] is JObject t)) return null;
            string ns = (string)t["ns"];
            Type type = Assembly.Load((string)t["asm"]).GetType(string.IsNullOrEmpty(ns) ? (string)t["class"] : ns + "." + t["class"]);
            return type == null ? null : Read(json["data"], type, null);
        }

        static object Read(JToken token, Type type, object target)
        {
            if (typeof(Object).IsAssignableFrom(type) && target == null)
            {
                int id = token is JObject r ? (int?)r["instanceID"] ?? 0 : 0;
                return id == 0 ? null : Object.FindByInstanceId(id);
            }
            if (type == typeof(string)) return token.Type == JTokenType.Null ? "" : (string)token;
            if (type.IsEnum) return Enum.ToObject(type, (long)token);
            if (type.IsPrimitive) return token.ToObject(type);
            if (IsList(type, out Type element))
            {
                var items = ((token as JArray) ?? new JArray()).Select(e => Read(e, element, null)).ToList();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in items) list.Add(e);
                return list;
            }
            object value = target ?? Serialization.New(type);
            if (token is JObject json)
                foreach (FieldInfo f in Fields(type))
                    if (json.TryGetValue(f.Name, out JToken t))
                        f.SetValue(value, Serialization.IsReference(f) ? ReadReference(t) : Read(t, f.FieldType, null));
            (value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return value;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> prefs;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JToken> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = File.Exists(FilePath)
                        ? JObject.Parse(File.ReadAllText(FilePath)).Properties().ToDictionary(p => p.Name, p => p.Value)
                        : new Dictionary<string, JToken>();
                }
                return prefs;
            }
        }

        /// <summary>
        /// Every SetInt, SetFloat, SetString, DeleteKey and DeleteAll rewrites the whole file at
        /// once here, unlike Unity, which writes the prefs only on Save or when the application
        /// quits.
        /// </summary>
        static void Put(string key, JToken value)
        {
            Prefs[key] = value;
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, new JObject(Prefs.Select(p => new JProperty(p.Key, p.Value))).ToString());
        }
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out JToken v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f)
            => Prefs.TryGetValue(key, out JToken v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (float)v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out JToken v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }
}
