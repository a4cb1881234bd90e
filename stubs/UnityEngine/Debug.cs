// Stand-in for Unity's UnityEngine.Debug and Gizmos: log lines go to Engine.Log and the console; drawing does nothing.
namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Engine.Write(Text(message)); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Engine.Write("Error: " + Text(message)); }
        /// <summary>
        /// This does nothing here, and neither does any Gizmos call below; Unity draws these lines
        /// in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
