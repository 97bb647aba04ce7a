// Stand-in for the Unity engine's Input: the keys, mouse and touches the host sets for one
// frame (Press/Mouse), read by the game as Unity's Input members.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int mouseState = -1; // 0 down, 1 hold, 2 up
        static Vector3 mouse, mouseDelta;

        /// <summary>Holds a key for the next frame.</summary>
        public static void Press(KeyCode key) { keys.Add(key); }
        /// <summary>Sets an axis (Horizontal, Vertical, ...) for the next frame.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>A touch or click at a screen point for the next frame: down, hold (a drag, moved
        /// by its deltaPosition since the last touch) or up.</summary>
        public static void Mouse(float x, float y, string phase)
        {
            mouseState = phase == "down" ? 0 : phase == "up" ? 2 : 1;
            mouseDelta = mouseState == 1 ? new Vector3(x, y, 0) - mouse : Vector3.zero;
            mouse = new Vector3(x, y, 0);
        }
        internal static void EndFrame() { keys.Clear(); axes.Clear(); mouseState = -1; }
        internal static void Reset() { EndFrame(); }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && keys.Contains(k); }
        public static bool GetKeyDown(string name) { return GetKey(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>The wheel's turn this frame, from the "Mouse ScrollWheel" axis.</summary>
        public static Vector2 mouseScrollDelta { get { return new Vector2(0, GetAxis("Mouse ScrollWheel")); } }
        public static bool GetMouseButton(int b) { return b == 0 && (mouseState == 0 || mouseState == 1); }
        public static bool GetMouseButtonDown(int b) { return b == 0 && mouseState == 0; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && mouseState == 2; }
        public static int touchCount { get { return mouseState >= 0 ? 1 : 0; } }
        public static Touch GetTouch(int i)
        {
            return new Touch { position = mouse, deltaPosition = mouseDelta, phase = mouseState == 0 ? TouchPhase.Began : mouseState == 2 ? TouchPhase.Ended : TouchPhase.Moved, tapCount = 1 };
        }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
