// Stand-in for the Unity engine's GameObject: name, tag, active flag, Transform and components;
// AddComponent wakes a component on an active object at once, SetActive runs Awake/OnEnable or
// OnDisable through the hierarchy, SendMessage and BroadcastMessage find methods by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        /// <summary>A prefab asset: it is never part of the scene, only cloned.</summary>
        internal bool m_isPrefabAsset;
        Transform m_transform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return !m_destroyed && !m_isPrefabAsset && m_activeSelf &&
                    (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            if (before != activeInHierarchy)
            {
                Engine.HierarchyActiveChanged(this, !before);
            }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just gives false here, and the tag field takes any string.
            // Unity reports a tag that is not defined as an error.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentUnwoken(type);
            if (activeInHierarchy && !Engine.Loading)
            {
                Engine.Activate(c);
            }
            return c;
        }

        internal Component AddComponentUnwoken(Type type)
        {
            // RequireComponent is not honoured here, so the components it names are not added,
            // unlike Unity, which adds them with the component.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            Serializer.FillEmptyFields(c);
            m_components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Depth first, this object before its children, in child order.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.m_children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Deliver(this, methodName, value, options, false);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Deliver(this, methodName, null, options, true);
        }

        static void Deliver(GameObject go, string methodName, object value, SendMessageOptions options, bool children)
        {
            int received = Send(go, methodName, value, children);
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        static int Send(GameObject go, string methodName, object value, bool children)
        {
            int received = 0;
            if (!go.activeInHierarchy)
            {
                return 0;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour && Engine.HasMessage(c, methodName))
                {
                    Engine.Call(c, methodName, value);
                    received++;
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    received += Send(child.gameObject, methodName, value, true);
                }
            }
            return received;
        }
    }
}
