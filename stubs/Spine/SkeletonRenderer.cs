// Stand-in for spine-unity's SkeletonRenderer: the component holding a Skeleton (nothing is drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton _skeleton;

        public Skeleton skeleton
        {
            get
            {
                if (_skeleton == null) _skeleton = new Skeleton();
                return _skeleton;
            }
        }

        // Rebuilds the skeleton from scratch.
        public virtual void Reset()
        {
            _skeleton = new Skeleton();
        }
    }
}
