// Stand-in for UnityEngine.UI.Text: holds the string shown and its font size.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        /// <summary>The shown string; setting null stores "" as Unity does.</summary>
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public int fontSize
        {
            get => m_FontSize;
            set => m_FontSize = value;
        }
    }
}
