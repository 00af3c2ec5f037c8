using System.Runtime.Serialization;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out
{
    /// <summary>
    /// A suggestion the engine asks the Control Center to draw over the application the user types
    /// in. It carries plain values only, since this library holds no WPF type: the WPF library turns
    /// it into the Out_SuggestionPresentorRequest that SuggestionPresentorWindow reads (Point, Size,
    /// FlowDirection, FontStyle, brushes).
    /// </summary>
    [DataContract]
    public class SuggestionPresentorRequest
    {
        /// <summary>
        /// Where the suggestion's text block goes, in device-independent units of the virtual screen.
        /// </summary>
        [DataMember] public double Window_Left_Wpf { get; set; }
        [DataMember] public double Window_Top_Wpf { get; set; }
        [DataMember] public double TextBlock_Width_Wpf { get; set; }
        [DataMember] public double TextBlock_Height_Wpf { get; set; }

        [DataMember] public string Content_TextToPresent { get; set; }
        [DataMember] public double Font_FontSize_Wpf { get; set; }
        [DataMember] public string Font_FontName { get; set; }
        [DataMember] public bool Font_IsItalic { get; set; }
        [DataMember] public bool Content_IsRightToLeft { get; set; }

        /// <summary>
        /// Colours as "#AARRGGBB" or a colour name.
        /// </summary>
        [DataMember] public string Color_Foreground { get; set; }
        [DataMember] public string Color_Background { get; set; }

        /// <summary>
        /// From 0 (invisible) to 1 (opaque).
        /// </summary>
        [DataMember] public double Color_Opacity { get; set; }
    }
}
