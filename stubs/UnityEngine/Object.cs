// Stand-in for the Unity engine's UnityEngine.Object: names, Unity's null (a destroyed object equals
// null), Instantiate, Destroy, DestroyImmediate and FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the name alone, unlike Unity, which adds the object's type in parentheses
            // after the name.
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject or of a component's object; the clone of a
        /// component is that component on the cloned object.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Serializer.CloneHierarchy(original);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Engine.DestroyGameObject(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Engine.Deactivate(c, true);
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
            {
                // A Transform lands here and is marked destroyed, so it then equals null while its
                // GameObject stays; Unity instead refuses to destroy a Transform and logs an
                // error.
                obj.m_destroyed = true;
            }
        }

        /// <summary>
        /// The first component of type T on an object active in the scene.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }
    }
}
