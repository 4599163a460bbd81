// Stand-in for Unity's Input and KeyCode (UnityEngine): key presses fed by EngineDriver.Key; down/up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only A and D exist here, with Unity's numeric values, while Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { A = 97, D = 100 }

    public static class Input
    {
        static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        internal static void Press(KeyCode key, bool down) { (down ? s_PendingDown : s_PendingUp).Add(key); }
        internal static void BeginFrame()
        {
            s_Down = s_PendingDown; s_Up = s_PendingUp;
            s_PendingDown = new HashSet<KeyCode>(); s_PendingUp = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            s_PendingDown.Clear(); s_PendingUp.Clear(); s_Down.Clear(); s_Up.Clear();
        }
    }
}
