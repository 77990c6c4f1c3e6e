// Stand-in for Spine's Bone: its position in skeleton space (the stand-in never poses bones, so it stays at 0,0).
namespace Spine
{
    public class Bone
    {
        public float WorldX { get; internal set; }
        public float WorldY { get; internal set; }
    }
}
