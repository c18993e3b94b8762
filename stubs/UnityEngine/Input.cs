// Stand-in for UnityEngine.Input (mouse, keys, axes and touches set by StandIn.Host), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An axis name that was never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the input manager. Values come back exactly
        /// as set, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static Touch[] touches => touchList.ToArray();

        internal static void Set<T>(HashSet<T> held, HashSet<T> down, HashSet<T> up, T which, bool pressed)
        {
            if (pressed && held.Add(which)) down.Add(which);
            if (!pressed && held.Remove(which)) up.Add(which);
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            keysUp.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                var t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            foreach (var s in new[] { buttons, buttonsDown, buttonsUp }) s.Clear();
            foreach (var s in new[] { keys, keysDown, keysUp }) s.Clear();
            axes.Clear();
            touchList.Clear();
        }
    }
}
