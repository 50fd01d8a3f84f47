// Stand-in for Unity's Input: answers from the state the host or a test sets before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public static class Input
    {
        static readonly HashSet<string> s_buttons = new HashSet<string>();
        static readonly HashSet<string> s_prevButtons = new HashSet<string>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_prevKeys = new HashSet<KeyCode>();

        // ---- stand-in only: the host and the tests set the state ----
        public static void SetButton(string name, bool down) { if (down) s_buttons.Add(name); else s_buttons.Remove(name); }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }

        internal static void EndFrame()
        {
            s_prevKeys.Clear(); s_prevKeys.UnionWith(s_keys);
            s_prevButtons.Clear(); s_prevButtons.UnionWith(s_buttons);
        }
        internal static void Reset() { s_buttons.Clear(); s_prevButtons.Clear(); s_axes.Clear(); s_keys.Clear(); s_prevKeys.Clear(); }

        // ---- Unity's calls ----
        public static bool GetButton(string name) { return s_buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return s_buttons.Contains(name) && !s_prevButtons.Contains(name); }
        /// <summary>
        /// An axis never set reads 0 here; Unity throws an ArgumentException for an axis name
        /// missing from its input settings.
        /// </summary>
        public static float GetAxisRaw(string name) { return s_axes.TryGetValue(name, out float v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key) && !s_prevKeys.Contains(key); }
        /// <summary>
        /// Always empty here, so no joystick ever shows as connected; Unity lists one name per
        /// connected joystick.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }
    }
}
