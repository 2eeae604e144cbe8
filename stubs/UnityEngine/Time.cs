// Stand-in for Unity's UnityEngine.Time (not Unity's code): the clock that Host.Step advances. A frame is 0.02 s of real
// time; scaled time moves by 0.02 * timeScale a frame. Inside FixedUpdate, deltaTime answers fixedDeltaTime, as in Unity.
namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        static float scale = 1f;

        public static float deltaTime => Host.inFixedUpdate ? fixedDeltaTime : 0.02f * scale;
        public static float unscaledDeltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void Reset()
        {
            now = 0;
            scale = 1f;
            frameCount = 0;
        }
    }
}
