// Stand-in for UnityEngine.Screen: a portrait phone's screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 2340;
    }
}
