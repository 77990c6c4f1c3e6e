// Stand-in for DragonBones' UnityArmatureComponent; the game only imports the dragonBones namespace and calls none of its members.
using UnityEngine;

namespace dragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
    }
}
