// Stand-in for the engine's serializer rules, used by Instantiate to clone an object tree and by
// JsonUtility: which fields are serialized and how their values are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Decides which fields count as serialized and deep-copies their values for Instantiate, which
    /// clones a GameObject with its children and components and then points references inside the
    /// copy at the clones.
    /// </summary>
    internal static class Serialization
    {
        internal static readonly Assembly StandIns = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A type the engine can store in a serialized field.</summary>
        internal static bool IsSerializable(Type t, bool allowCollection = true)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == StandIns && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t);
        }

        static bool IsSystem(Type t) => t.Namespace != null && t.Namespace.StartsWith("System");

        /// <summary>Public or [SerializeField] instance fields of serializable types and [SerializeReference] fields, base classes first.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t.Assembly != StandIns && !IsSystem(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (IsReference(f)
                        || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)))
                        yield return f;
        }

        /// <summary>A [SerializeReference] field: it keeps its value's own class (any [Serializable] class), so its type may be abstract.</summary>
        internal static bool IsReference(FieldInfo f)
            => f.IsDefined(typeof(SerializeReference), false) && !f.FieldType.IsValueType && !typeof(Object).IsAssignableFrom(f.FieldType);

        /// <summary>Every field of the stand-in's own types below the given base, runtime-only ones left out.</summary>
        static IEnumerable<FieldInfo> StandInFields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                if (t.Assembly == StandIns)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        if (!f.IsNotSerialized && !f.IsLiteral) yield return f;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stopAt, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()).Concat(StandInFields(src.GetType(), stopAt)))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        internal static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null value is returned as null, so a field of a [Serializable] class type that
                // is null on the original stays null on the clone, unlike Unity, which does not
                // keep null for such fields and gives the clone a new instance with default
                // values.
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out Object c) ? c : o;
                case string _: return v;
                case Delegate d: return Retarget(d, map);
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 10) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CloneValue(e, map, depth + 1));
                return copy;
            }
            if (t.IsValueType && t.Assembly != StandIns && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            if (!t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != StandIns) return v;
            object n = t.IsValueType ? Activator.CreateInstance(t) : New(t);
            CopyFields(v, n, map, typeof(object), depth + 1);
            return n;
        }

        internal static object New(Type t)
            => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static Delegate Retarget(Delegate d, Dictionary<Object, Object> map)
        {
            if (map == null) return d;
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (part.Target is Object o && map.TryGetValue(o, out Object clone))
                    p = Delegate.CreateDelegate(part.GetType(), clone, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)Serialization.New(original.GetType());
                Serialization.CopyFields(original, copy, null, typeof(Object), 0);
                copy.name = original.name + "(Clone)";
                Engine.assets.Add(copy);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serialization.CopyFields(c, pair.Value, map, typeof(Component), 0);
                    if (c is Behaviour b) ((Behaviour)pair.Value).enabledRaw = b.enabled;
                }
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldSpace);
            else Engine.AddRoot(root, Engine.ActiveSceneForNewObjects);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Engine.WakeTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, (SceneData)null) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform srt)
            {
                go.AddComponent<RectTransform>();
                var rt = (RectTransform)go.transform;
                rt.anchoredPosition = srt.anchoredPosition;
                rt.sizeDelta = srt.sizeDelta;
            }
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            map[st] = go.transform;
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }
    }
}
