// Stand-in for spine-unity's SkeletonUtilityBone: a component that names the bone its GameObject follows.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public string boneName;
    }
}
