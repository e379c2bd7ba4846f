// Stand-in for the game engine, written from this project's calls: the legacy Input class and the
// newer input system's keyboard, mouse and (absent) touchscreen, all reading the keys the host presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftArrow, RightArrow, G, R }

    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>The pointer's position, which the mouse reports.</summary>
        public static Vector2 pointer;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());

        /// <summary>The host presses a key (or Mouse0) by name; it is down for this frame.</summary>
        public static void Press(string key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(string key)
        {
            held.Remove(key);
            up.Add(key);
        }

        internal static bool IsHeld(string key) => held.Contains(key);
        internal static bool IsDown(string key) => down.Contains(key);
        internal static bool IsUp(string key) => up.Contains(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum Key { A, B, C, D, N, O, S, W, Enter, UpArrow, DownArrow, LeftArrow, RightArrow }

    public class ButtonControl
    {
        private readonly string key;
        internal ButtonControl(string key) => this.key = key;
        public bool isPressed => Input.IsHeld(key);
        public bool wasPressedThisFrame => Input.IsDown(key);
        public bool wasReleasedThisFrame => Input.IsUp(key);
    }

    public class Vector2Control
    {
        public Vector2 ReadValue() => Input.pointer;
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public ButtonControl this[Key key] => new ButtonControl(key.ToString());
        public ButtonControl oKey => this[Key.O];
        public ButtonControl nKey => this[Key.N];
        public ButtonControl bKey => this[Key.B];
        public ButtonControl cKey => this[Key.C];
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public ButtonControl leftButton { get; } = new ButtonControl("Mouse0");
        public Vector2Control position { get; } = new Vector2Control();
    }

    public class TouchControl
    {
        public ButtonControl press;
        public Vector2Control position;
    }

    /// <summary>There is no touchscreen here: current is always null.</summary>
    public class Touchscreen
    {
        public static Touchscreen current => null;
        public TouchControl primaryTouch;
    }
}
