// Part of the plain stand-in for the game engine (not the engine itself): Input, fed by the
// text-mode player. A pressed button is held until released and is "down" on its first frame; a
// key is down for one frame; an axis keeps its value until set again.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        BackQuote,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        X,
        Keypad0,
        Keypad1,
        Keypad2,
        Keypad3,
        Keypad4,
        Keypad5,
        Keypad6,
        Keypad7,
        Keypad8,
        Keypad9,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        F5
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> released = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return released.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>The "Mouse ScrollWheel" axis.</summary>
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxis("Mouse ScrollWheel")); } }

        public static bool anyKey { get { return held.Count > 0 || keys.Count > 0; } }

        internal static void Press(string buttonName)
        {
            if (held.Add(buttonName))
            {
                pressed.Add(buttonName);
            }
        }

        internal static void Release(string buttonName)
        {
            if (held.Remove(buttonName))
            {
                released.Add(buttonName);
            }
        }

        internal static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
        }
    }
}
