// Stand-in for UnityEngine.Screen: the screen size in pixels (the game's design resolution, 750 x 1334).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 750;

        public static int height => 1334;
    }
}
