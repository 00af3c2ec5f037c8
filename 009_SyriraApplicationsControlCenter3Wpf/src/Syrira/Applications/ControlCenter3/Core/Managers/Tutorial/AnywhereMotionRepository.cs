using System.Windows;
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The elements and motions of the Anywhere stage of the tutorial, handed to
    /// <see cref="Anywhere_Tutorial_Manager"/>.
    /// </summary>
    public class AnywhereMotionRepository
    {
        /// <summary>
        /// The window whose Alt+click on the prompt activates the demonstration.
        /// </summary>
        public Window ListenerWindow { get; set; }

        public SentenceMotionRunner NativeApps_Sentence { get; set; }
        public WrapPanel NativeApps_WrapPanel { get; set; }

        /// <summary>
        /// An invisible text block whose fade serves as the timer between the parts of the stage.
        /// </summary>
        public TextBlock DelayBlock { get; set; }

        public Border Anywhere_EntireBottomBorderBox { get; set; }
        public SentenceMotionRunner Anywhere_Sentence { get; set; }
        public Border Anywhere_AltClickPromptBorder { get; set; }
        public Canvas Anywhere_AltClickWrappingCanvas { get; set; }

        /// <summary>
        /// The demonstration input field: the Alt+click must land on it (the prompt lies inside it).
        /// </summary>
        public Border Anywhere_PredictiveTypingBorder { get; set; }
        public SingleTextMotionManager PredictiveTypingMotion { get; set; }
    }
}
