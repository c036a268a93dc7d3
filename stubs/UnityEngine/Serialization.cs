// Stand-in for the game engine's serialization, as far as the project relies on it: serialized fields
// of a new component or ScriptableObject start non-null, and Instantiate copies a hierarchy with every
// serialized field, references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates engine serialization by reflection: InitDefaults fills null serialized fields with
    /// empty values, and Clone first rebuilds the hierarchy, mapping each original GameObject,
    /// Transform and component to its copy, and only then copies component fields, so references
    /// inside the hierarchy land on the copies.
    /// </summary>
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsInitOnly && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(f.FieldType))
                        yield return f;
        }

        static bool IsSerializable(Type t)
        {
            // Any struct passes here, while the engine serializes a custom struct only when it is
            // marked Serializable.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static object NewEmpty(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) return null;
            var o = Activator.CreateInstance(t, true);
            InitDefaults(o);
            return o;
        }

        /// <summary>Fills every null serialized field of a new object, as the engine does.</summary>
        internal static void InitDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
                if (f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, NewEmpty(f.FieldType));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                var v = CopyValue(f.GetValue(from), f.FieldType, map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v == null || t == typeof(string) || t.IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                var element = t.GetGenericArguments()[0];
                foreach (var item in list) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            var obj = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, obj, map);
            return obj;
        }

        /// <summary>A live copy of the hierarchy; Awake runs on its active objects.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneObject(original, null, map);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            Engine.ActivationChanged(root, false);
            return root;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            if (src.transform is RectTransform srcRect)
            {
                var rect = (RectTransform)go.AddComponent(typeof(RectTransform));
                // Only anchors and size carry over from a RectTransform here, while the engine's
                // Instantiate copies every RectTransform property, pivot included.
                rect.anchorMin = srcRect.anchorMin; rect.anchorMax = srcRect.anchorMax; rect.sizeDelta = srcRect.sizeDelta;
            }
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (var child in src.transform.children.ToList())
                CloneObject(child.gameObject, go.transform, map);
            return go;
        }
    }
}
