// Stand-in for the Unity engine's Input: touches, the mouse and named buttons and axes, all set by
// the host for the next frame; a press lasts that one frame, an axis holds until set again.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly List<Touch> s_touches = new List<Touch>();
        static readonly HashSet<string> s_buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static bool s_mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return s_touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_mouseDown;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_buttonsDown.Contains(buttonName);
        }

        public static bool GetButton(string buttonName)
        {
            return s_buttonsDown.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return s_axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>Host: a finger touches the screen at pixel x, y (origin bottom left) next frame.</summary>
        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
            s_mouseDown = true;
            s_touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
        }

        /// <summary>Host: the named button is pressed for the next frame.</summary>
        public static void PressButton(string buttonName)
        {
            s_buttonsDown.Add(buttonName);
        }

        /// <summary>Host: the named axis holds this value until set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            s_axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            s_touches.Clear();
            s_buttonsDown.Clear();
            s_mouseDown = false;
        }

        internal static void Reset()
        {
            EndFrame();
            s_axes.Clear();
        }
    }
}
