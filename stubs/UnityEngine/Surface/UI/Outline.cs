// Stand-in for UnityEngine.UI.BaseMeshEffect, Shadow and Outline: text/image effects holding their offset.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Vector2 effectDistance
        {
            get => m_EffectDistance;
            set => m_EffectDistance = value;
        }
    }

    public class Outline : Shadow
    {
    }
}
