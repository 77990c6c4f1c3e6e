// Stand-in for Spine's Skeleton: hands out its bones by name.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        // The stand-in has no skeleton data, so every bone asked for exists, at the skeleton's origin.
        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                _bones[boneName] = bone;
            }
            return bone;
        }
    }
}
