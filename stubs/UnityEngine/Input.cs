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

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }
}
