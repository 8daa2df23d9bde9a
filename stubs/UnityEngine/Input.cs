// Stand-in for the Unity engine (no engine here): Input as the host's hand sets it (Engine.Point,
// Press, Key): a press or key is down for the one frame it runs in.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool leftButtonDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Screen pixels; pixel (x * 100, z * 100) is over board cell (x, z).</summary>
        public static Vector3 mousePosition { get; internal set; } = Engine.OffBoard;
        public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void EndFrame()
        {
            leftButtonDown = false;
            keysDown.Clear();
        }
    }

    /// <summary>The keys the game reads.</summary>
    public enum KeyCode
    {
        Escape = 27,
    }
}
