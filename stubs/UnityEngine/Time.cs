// Stand-in for the Unity engine: game time (a frame is 1/60 s of real time). Renders nothing.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        static float scale = 1f;
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            deltaTime = 0;
            frameCount = 0; scale = 1f;
        }
    }
}
