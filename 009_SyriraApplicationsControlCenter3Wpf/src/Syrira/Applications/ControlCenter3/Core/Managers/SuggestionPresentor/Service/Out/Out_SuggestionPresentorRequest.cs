using System.Windows;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out
{
    /// <summary>
    /// A request of the engine in the WPF types the suggestion window sets. Brushes are made when
    /// asked for, so on the window's thread, which owns them.
    /// </summary>
    public class Out_SuggestionPresentorRequest
    {
        SuggestionPresentorRequest Request { get; set; }

        public Out_SuggestionPresentorRequest(SuggestionPresentorRequest request)
        {
            Request = request;
        }

        #region Properties

        public Point Window_Position_Wpf => new Point(Request.Window_Left_Wpf, Request.Window_Top_Wpf);

        public Size Window_TextBlockSize_Wpf => new Size(Request.TextBlock_Width_Wpf, Request.TextBlock_Height_Wpf);

        public string Content_TextToPresent => Request.Content_TextToPresent;

        public double Font_FontSize_Wpf => Request.Font_FontSize_Wpf;

        /// <summary>
        /// The system's message font when the request names none.
        /// </summary>
        public string Font_FontName => string.IsNullOrEmpty(Request.Font_FontName) ? SystemFonts.MessageFontFamily.Source : Request.Font_FontName;

        public FlowDirection FlowDirection => Request.Content_IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        #endregion Properties

        #region Methods

        public System.Windows.FontStyle FontStyle()
        {
            return Request.Font_IsItalic ? FontStyles.Italic : FontStyles.Normal;
        }

        public Brush ForegroundColor()
        {
            return BrushOf(Request.Color_Foreground, Brushes.Gray);
        }

        /// <summary>
        /// Transparent when the request names no background, so the application shows through.
        /// </summary>
        public Brush BackgroundColor()
        {
            return BrushOf(Request.Color_Background, Brushes.Transparent);
        }

        public double Opacity()
        {
            return Request.Color_Opacity;
        }

        static Brush BrushOf(string color, Brush whenNone)
        {
            return string.IsNullOrEmpty(color) ? whenNone : (Brush)new BrushConverter().ConvertFromString(color);
        }

        #endregion Methods
    }
}
