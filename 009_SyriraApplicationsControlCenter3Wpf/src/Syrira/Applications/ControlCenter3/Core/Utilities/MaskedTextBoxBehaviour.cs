using System.Windows.Controls;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// A placeholder for a text box: the text the box holds when this is created is the mask,
    /// shown dimmed while the box is empty and unfocused, and never taken for the user's text.
    /// </summary>
    public class MaskedTextBoxBehaviour
    {
        #region Properties

        public TextBox TextBox { get; private set; }

        string MaskText { get; set; }

        Brush UnmaskedForeground { get; set; }

        bool IsMasked { get; set; }

        #endregion Properties

        #region Creation

        private MaskedTextBoxBehaviour()
        {
        }

        public static MaskedTextBoxBehaviour Create(TextBox textBox)
        {
            var behaviour = new MaskedTextBoxBehaviour
            {
                TextBox = textBox,
                MaskText = textBox.Text,
                UnmaskedForeground = textBox.Foreground
            };
            textBox.GotKeyboardFocus += (sender, args) =>
            {
                if (behaviour.IsMasked)
                {
                    behaviour.SetUnmaskedText(string.Empty);
                }
            };
            textBox.LostKeyboardFocus += (sender, args) =>
            {
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    behaviour.InitToMaskedState();
                }
            };
            behaviour.InitToMaskedState();
            return behaviour;
        }

        #endregion Creation

        #region Public interface

        public void InitToMaskedState()
        {
            IsMasked = true;
            TextBox.Foreground = Brushes.Gray;
            TextBox.Text = MaskText;
        }

        /// <summary>
        /// The user's text; empty while the mask shows.
        /// </summary>
        public string GetText()
        {
            return IsMasked ? string.Empty : TextBox.Text;
        }

        public void SetText(string text)
        {
            SetUnmaskedText(text);
        }

        #endregion Public interface

        #region Implementation

        void SetUnmaskedText(string text)
        {
            IsMasked = false;
            TextBox.Foreground = UnmaskedForeground;
            TextBox.Text = text;
        }

        #endregion Implementation
    }
}
