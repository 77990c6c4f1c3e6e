// Stand-in for UnityEngine.UI.InputField: holds the typed text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
