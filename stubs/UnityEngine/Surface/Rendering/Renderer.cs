// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and TrailRenderer: enabled flag, material, sprite and color (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        private Material _instance;

        /// <summary>
        /// This renderer's own material: on first use a copy of the shared one (or a new one) is made, so changing it
        /// leaves other renderers alone, as in Unity.
        /// </summary>
        public Material material
        {
            get
            {
                if (_instance == null || _instance != m_Material)
                {
                    _instance = m_Material != null
                        ? new Material(m_Material) { name = m_Material.name + " (Instance)" }
                        : new Material((Shader)null) { name = "Default-Material (Instance)" };
                    m_Material = _instance;
                }
                return _instance;
            }
            set
            {
                m_Material = value;
                _instance = value;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5f;

        /// <summary>How long a trail point lives, in seconds.</summary>
        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }
    }
}
