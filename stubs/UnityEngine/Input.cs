// Stand-in for Unity's UnityEngine.Input, KeyCode and Touch: keys, mouse, touches and axes that the host sets, with Unity's down/up-for-one-frame flags.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pulse = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        // Stand-in API for the host: a key (or mouse button) goes down or up; GetKeyDown/GetKeyUp hold for the next frame only.
        public static void SetKey(KeyCode k, bool isDown)
        {
            if (isDown ? held.Add(k) : held.Remove(k)) (isDown ? down : up).Add(k);
        }
        public static void PressKey(KeyCode k) { SetKey(k, true); pulse.Add(k); }
        public static void SetMouseButton(int b, bool isDown) => SetKey(KeyCode.Mouse0 + b, isDown);
        public static void SetAxis(string name, float value) => axes[name] = value;

        // called by the loop at the end of each frame: ages the down/up flags and lets go of pressed keys
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in pulse) SetKey(k, false);
            pulse.Clear();
        }

        internal static void EngineReset()
        {
            held.Clear(); down.Clear(); up.Clear(); pulse.Clear(); axes.Clear();
            mousePosition = default; touches = new Touch[0];
        }
    }
}
