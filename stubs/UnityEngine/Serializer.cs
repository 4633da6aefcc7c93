// Stand-in for the Unity engine's serializer, as far as Instantiate and AddComponent show it: serialized
// fields (public or [SerializeField], not [NonSerialized]) never hold null arrays, lists, strings or
// serializable classes, and a clone gets the original's serialized values with references inside
// the cloned hierarchy pointing at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly instance fields pass this filter, so they are serialized and cloned
                    // here, unlike Unity, which skips readonly fields.
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return s_fields[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            // Nested containers such as int[][] or List<List<int>> count as serializable through
            // these recursive checks, whereas Unity does not serialize them.
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t);
        }

        internal static void FillEmptyFields(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else
                {
                    object value = Activator.CreateInstance(f.FieldType, true);
                    if (IsPlainClass(f.FieldType))
                    {
                        // Nesting has no depth limit here, unlike Unity, which stops serializing
                        // nested plain classes at a depth of ten.
                        FillEmptyFields(value);
                    }
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Clones the hierarchy of a GameObject (or of a component's object) as Instantiate does.
        /// </summary>
        internal static Object CloneHierarchy(Object original)
        {
            // An original that is neither a GameObject nor a Component fails this cast, whereas
            // Unity's Instantiate can also clone other objects such as a ScriptableObject.
            GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject clone = CloneObjects(source, null, map);
            clone.name = source.name + "(Clone)";

            Func<Object, Object> remap = o => o != null && map.TryGetValue(o, out Object c) ? c : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, remap);
                }
            }
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;

            if (clone.activeInHierarchy && !Engine.Loading)
            {
                Engine.HierarchyActiveChanged(clone, true);
            }
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.tag = source.tag;
            map[source] = clone;
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            clone.m_activeSelf = source.m_activeSelf;
            foreach (Component c in source.m_components)
            {
                map[c] = c is Transform ? clone.transform : clone.AddComponentUnwoken(c.GetType());
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneObjects(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Func<Object, Object> remap)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, remap));
            }
        }

        static object CloneValue(object value, Type type, Func<Object, Object> remap)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return remap(obj);
            }
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), element, remap), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, element, remap));
                }
                return copy;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, remap);
            return result;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
