// Stand-in for UnityEngine: Input; the host or a test sets the pointer, key and axis state, the frame loop tracks presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] lastButtons = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttons[button] && !lastButtons[button];
        }

        public static float GetAxis(string axisName)
        {
            // An axis that was never set reads 0 here, while Unity throws for an axis not defined
            // in its input settings.
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        // Set by the host or a test (not part of Unity's API).
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            buttons[button] = pressed;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            buttons.CopyTo(lastButtons, 0);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Escape = 27,
        Home = 278,
        Menu = 319,
    }
}
