// Stands in for the Unity engine's Instantiate: copies a hierarchy with its serialized fields (public or
// [SerializeField]; [Serializable] classes and lists deep-copied) and points references inside the
// copied hierarchy at the copies. Private fields that Unity does not serialize keep their initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source.transform, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            foreach (var pair in map)
                if (pair.Key is Transform t)
                {
                    var c = (Transform)pair.Value;
                    c.localPosition = t.localPosition; c.rotation = t.rotation; c.localScale = t.localScale;
                }
            EngineHost.Awaken(map.Values.OfType<Component>().ToArray());
            return map[original];
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var transform = (Transform)Activator.CreateInstance(source.GetType(), true);
            var go = new GameObject(source.name, transform) { active = source.gameObject.active };
            map[source.gameObject] = go;
            map[source] = transform;
            if (parent != null) { transform.parentTransform = parent; parent.children.Add(transform); }
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddCloned(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.children) CloneTree(child, transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineState = t.Assembly == typeof(Cloner).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engineState || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object value = Copy(f.GetValue(from), map);
                    if (value != Skip) f.SetValue(to, value);
                }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            // A null field stays null here, while Unity's serialization gives a null field of a
            // [Serializable] class type a new instance in the copy.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEventBase e) return e.Copy();
            if (value is IList list && (value is Array || value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object item = Copy(list[i], map);
                    if (value is Array) copy[i] = item == Skip ? null : item; else copy.Add(item == Skip ? null : item);
                }
                return copy;
            }
            // The value's runtime type decides what is copied here, so a subclass instance stays a
            // subclass, whereas Unity serializes a plain field by its declared type and drops the
            // subclass part.
            if (!value.GetType().IsDefined(typeof(SerializableAttribute), false) || value.GetType().Assembly == typeof(object).Assembly) return Skip;
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
