// Stand-in for Unity's UnityEngine.Input, KeyCode and Touch: keys, mouse and touches that the host sets; a key is pressed for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, S = 115, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool GetKey(KeyCode k) => pressed.Contains(k);
        public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        // The Horizontal axis from the arrow keys, without Unity's smoothing; no other axis is read.
        public static float GetAxis(string name) => name == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f) : 0f;

        // Stand-in API for the host: a key (or mouse button) goes down and is held for the next frame only.
        public static void PressKey(KeyCode k) => pressed.Add(k);

        // called by the loop at the end of each frame: lets go of pressed keys
        internal static void EndFrame() => pressed.Clear();

        internal static void EngineReset()
        {
            pressed.Clear();
            mousePosition = default; touches = new Touch[0];
        }
    }
}
