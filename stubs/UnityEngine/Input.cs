// Stand-in for Unity's Input and KeyCode (UnityEngine): key states fed by EngineDriver.Key; down/up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        internal static void Press(KeyCode key, bool down)
        {
            if (down) { s_Held.Add(key); s_PendingDown.Add(key); }
            else { s_Held.Remove(key); s_PendingUp.Add(key); }
        }
        internal static void BeginFrame()
        {
            s_Down = s_PendingDown; s_Up = s_PendingUp;
            s_PendingDown = new HashSet<KeyCode>(); s_PendingUp = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            s_Held.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear(); s_Down.Clear(); s_Up.Clear();
        }
    }
}
