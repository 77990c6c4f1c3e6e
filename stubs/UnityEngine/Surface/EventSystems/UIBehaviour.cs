// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        /// <summary>True once the component has been destroyed.</summary>
        public bool IsDestroyed() => this == null;
    }
}
