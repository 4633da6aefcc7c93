// Stand-in for the Unity engine's player loop, the part the host (start/) drives: scene loading with
// Awake/OnEnable in creation order, the frame (Time, Start, Update, coroutines, end-of-frame Destroy),
// messages found by name (private ones too) and coroutines with null and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal int m_resumeFrame;
        internal double m_resumeTime;
        internal bool m_done;
    }

    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while a scene is being built: components wait for the load's end to wake.</summary>
        public static bool Loading { get; private set; }

        /// <summary>The scene's objects in creation order; prefab assets are not in the scene.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return s_objects.FindAll(go => !InPrefabAsset(go)); }
        }

        static bool InPrefabAsset(GameObject go)
        {
            return go.m_isPrefabAsset || (go.transform.parent != null && InPrefabAsset(go.transform.parent.gameObject));
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        /// <summary>
        /// Unloads every object, resets the clock and input, then builds the new scene with
        /// <paramref name="build"/> and wakes its active components in creation order.
        /// </summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                // Every root object is destroyed, with no exception for objects Unity would keep
                // under DontDestroyOnLoad.
                if (go && go.transform.parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            Time.Reset();
            Input.Reset();

            Loading = true;
            try
            {
                build();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        Activate(c);
                    }
                }
            }
        }

        /// <summary>Makes <paramref name="go"/> a prefab asset: outside the scene, only cloned.</summary>
        public static GameObject MakePrefabAsset(GameObject go)
        {
            go.m_isPrefabAsset = true;
            return go;
        }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too, and the name is matched whole with no path lookup,
            // while Unity's GameObject.Find returns only active objects and accepts paths.
            foreach (GameObject go in Objects)
            {
                if (go.name == name && !go.m_destroyed)
                {
                    return go;
                }
            }
            return null;
        }

        #region Activation

        internal static void Activate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !(c is MonoBehaviour))
            {
                if (b != null && b.m_Enabled && !b.m_live)
                {
                    b.m_live = true;
                    b.OnEngineEnable();
                }
                return;
            }
            if (!b.m_awake)
            {
                b.m_awake = true;
                Call(c, "Awake", null);
            }
            if (b.m_Enabled && !b.m_live && c.gameObject.activeInHierarchy)
            {
                b.m_live = true;
                Call(c, "OnEnable", null);
            }
        }

        internal static void Deactivate(Component c, bool stopCoroutines)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            if (b.m_live)
            {
                b.m_live = false;
                if (c is MonoBehaviour)
                {
                    Call(c, "OnDisable", null);
                }
            }
            if (stopCoroutines && c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (active != go.activeInHierarchy)
                {
                    return;
                }
                if (active)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c, true);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    HierarchyActiveChanged(child.gameObject, active);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj)
        {
            if (!s_destroyQueue.Contains(obj))
            {
                s_destroyQueue.Add(obj);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Deactivate(c, true);
                if (c is MonoBehaviour b && b.m_awake)
                {
                    Call(c, "OnDestroy", null);
                }
                c.m_destroyed = true;
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.m_children.Remove(go.transform);
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        #endregion

        #region Frame

        /// <summary>
        /// One frame: Time advances, pending Starts run, Updates run, coroutines resume, then
        /// destroyed objects go and the one-frame input is cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    {
                        live.Add(mb);
                    }
                }
            }

            foreach (MonoBehaviour mb in live)
            {
                if (!mb.m_started && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }

            // Frame sends only Start and Update, while Unity's player loop also sends FixedUpdate
            // and LateUpdate.
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_started && mb.isActiveAndEnabled)
                {
                    Call(mb, "Update", null);
                }
            }

            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && Time.frameCount >= co.m_resumeFrame && Time.timeAsDouble >= co.m_resumeTime)
                {
                    Step(co);
                }
            }
            s_coroutines.RemoveAll(co => co.m_done);

            foreach (Object obj in s_destroyQueue.ToArray())
            {
                DestroyImmediateOrIgnore(obj);
            }
            s_destroyQueue.Clear();

            Input.EndFrame();
        }

        static void DestroyImmediateOrIgnore(Object obj)
        {
            if (obj)
            {
                Object.DestroyImmediate(obj);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (co.m_owner == (object)owner)
                {
                    co.m_done = true;
                }
            }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more || co.m_done)
            {
                co.m_done = true;
                return;
            }
            co.m_resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, including a Coroutine or a nested
            // IEnumerator, only waits one frame. In Unity, the outer routine waits until such a
            // routine has finished.
            co.m_resumeTime = co.m_routine.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.m_Seconds : 0;
        }

        #endregion

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[(type, name)] = found;
            return found;
        }

        internal static bool HasMessage(Component c, string name)
        {
            return FindMethod(c.GetType(), name) != null;
        }

        /// <summary>
        /// Calls the message on the component if it has it; an exception is logged, as Unity does,
        /// and the frame goes on.
        /// </summary>
        internal static object Call(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        #endregion
    }
}
