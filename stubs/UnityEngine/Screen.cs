// Stand-in for Unity's UnityEngine.Screen: the display size, 1280x720.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}
