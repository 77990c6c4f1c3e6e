// Stand-in for UnityEngine.Joint2D and DistanceJoint2D: the anchor (no dynamics).
namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
    }

    public class AnchoredJoint2D : Joint2D
    {
        [SerializeField] private Vector2 m_ConnectedAnchor;

        /// <summary>The anchor point the joint hangs from (world space when nothing is connected).</summary>
        public Vector2 connectedAnchor
        {
            get => m_ConnectedAnchor;
            set => m_ConnectedAnchor = value;
        }
    }

    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
    }
}
