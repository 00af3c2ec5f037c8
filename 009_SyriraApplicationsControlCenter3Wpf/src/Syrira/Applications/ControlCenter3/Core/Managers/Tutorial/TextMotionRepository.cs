using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The elements of one typing screen of the tutorial, handed to its motion manager.
    /// </summary>
    public class TextMotionRepository
    {
        /// <summary>
        /// The window whose key presses accept the suggestions.
        /// </summary>
        public Window Window { get; set; }
        public Line Caret { get; set; }

        /// <summary>
        /// An invisible text block whose fade serves as the timer of every step.
        /// </summary>
        public TextBlock DelayBlock { get; set; }

        public Image HelperImage_TabKey { get; set; }

        /// <summary>
        /// Null when accepting predictions with Enter is off; Enter then accepts nothing.
        /// </summary>
        public Image HelperImage_EnterKey { get; set; }

        public TextBlock HelperText_PressTabToAccept_Predictions { get; set; }
        public TextBlock HelperText_PressTabToAccept_SpellingCorrections { get; set; }
        public TextBlock HelperText_PressTabToAccept_MultiWordPredictions { get; set; }

        public TextBlock TypeBlock1 { get; set; }
        public TextBlock TypeBlock2 { get; set; }
        public TextBlock TypeBlock3 { get; set; }

        public TextBlock SuggestBlock1 { get; set; }
        public TextBlock SuggestBlock2 { get; set; }
        public TextBlock SuggestBlock3 { get; set; }
    }
}
