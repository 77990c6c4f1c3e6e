// Stand-in for UnityEngine.Graphics and GL: draw calls that do nothing, since nothing is drawn.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
