// Stand-in for UnityEngine.Sprite, Texture, Texture2D and RenderTexture: blank image assets (named, no pixels).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        /// <summary>A blank sprite (what a placeholder .png/.jpg loads as).</summary>
        public Sprite() { }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>A blank texture (what a placeholder .png/.jpg loads as).</summary>
        public Texture2D() { }
    }

    public sealed class RenderTexture : Texture
    {
    }
}
