// Stand-in for the Unity engine (UnityEngine.Input): keys and mouse buttons that the host sets for a
// frame, axes from the arrow/WASD keys; GetKeyDown/GetKeyUp only on the frame of the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, Space = 32, Comma = 44, Period = 46,
        A = 97, D = 100, E = 101, H = 104, I = 105, J = 106, K = 107, O = 111, Q = 113, S = 115, U = 117, V = 118, W = 119, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAtEnd = new HashSet<KeyCode>();

        // ---- host side ----
        /// <summary>Holds the key down from this frame on (GetKeyDown is true this frame).</summary>
        public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); releaseAtEnd.Remove(key); }
        /// <summary>Releases the key (GetKeyUp is true this frame).</summary>
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        /// <summary>Down for this frame only: released again at the next frame.</summary>
        public static void Press(KeyCode key) { Hold(key); releaseAtEnd.Add(key); }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in releaseAtEnd) if (held.Remove(k)) up.Add(k);
            releaseAtEnd.Clear();
        }
        internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); releaseAtEnd.Clear(); }

        // ---- Unity API ----
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        static float Pair(KeyCode neg, KeyCode neg2, KeyCode pos, KeyCode pos2)
        {
            return (GetKey(pos) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg) || GetKey(neg2) ? 1f : 0f);
        }
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Pair(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            }
            return 0f;
        }
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
    }
}
