/*
 * Builds the button shown for a language that can be added. Its size, style, font size, margin and
 * background come from resources looked up on the prediction-languages tab item, and its caption
 * is the three-letter ISO code turned into a full language name.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.A_Languages
{
    using Syrira.Infra.CommonExtensions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    internal static class AddNewLanguageExtensions
    {
        internal static Button BuildNewLanguageButton(this MainWindow w, string language3Iso)
        {
            // FindResource throws if a key is not found, and each cast assumes the resource has
            // the matching type.
            return new Button()
            {
                Width = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlWidth"),
                Height = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlHeight"),
                Style = (Style)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("SyriraSquaredButton"),
                FontSize = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlFontSize"),
                Margin = (Thickness)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("NewLanguageControlMargin"),
                Background = (Brush)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("NewLanguageButtonBackground"),
                Content = language3Iso.ConvertToFullNamedLanguage(),
            };
        }
    }
}
