// Stand-in for UnityEngine.Rigidbody, Collider and Joint (3D): no dynamics; a kinematic move sets the transform.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class Collider : Component
    {
    }

    public class Joint : Component
    {
        [SerializeField] private Vector3 m_ConnectedAnchor;

        public Vector3 connectedAnchor
        {
            get => m_ConnectedAnchor;
            set => m_ConnectedAnchor = value;
        }
    }
}
