// Stand-in for Unity's UI Text (UnityEngine.UI): the string and style; a new text raises StandIn.TextChanged.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set
            {
                // As in Unity, null is stored as the empty string.
                string newText = value ?? string.Empty;
                if (newText == m_Text)
                {
                    return;
                }
                m_Text = newText;
                StandIn.RaiseTextChanged(this, newText);
            }
        }

        public FontStyle fontStyle { get; set; } = FontStyle.Normal;
    }
}
