// Stand-in for Unity's Debug (UnityEngine): log lines to stdout as "[log] msg" / "[warning] msg" / "[error] msg", kept in Debug.Lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity's Debug has no such list; here each logged line is also kept until
        /// EngineDriver.Reset clears it.
        /// </summary>
        public static readonly List<string> Lines = new List<string>();

        static void Write(string kind, object message)
        {
            string line = "[" + kind + "] " + (message == null ? "Null" : message.ToString());
            Lines.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("log", message); }
        public static void LogWarning(object message) { Write("warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("warning", string.Format(format, args)); }
        public static void LogError(object message) { Write("error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("error", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("error", exception); }
    }
}
