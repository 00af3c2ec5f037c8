/*
 * Creates the on/off toggle that stands for one prediction language and changes its status line
 * later. Each toggle holds a vertical panel of two text blocks: the friendly name first and a
 * status subtitle second. SetLanguageToggleSubtitleText relies on that layout and rewrites the
 * second block after a click. The subtitle reads "Unsupported" when the state marks the language
 * unsupported; otherwise it reads "Active" or "Disabled" from the selection flag.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.A_Languages
{
    using Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    internal static class LanguageToggleBuilder
    {
        internal static ToggleButton BuildLanguageToggle(this MainWindow w, PredictionLanguageState language)
        {
            // Keeps the language state object reachable from the toggle through Tag.
            var tag = (object)language;
            var ui = new ToggleButton()
            {
                Tag = tag,

                Opacity = language.IsSupported ? 1 : 0.3,
                IsChecked = language.IsSelected,
                IsHitTestVisible = language.IsSupported,
                Width = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlWidth"),
                Height = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlHeight"),
                Style = (Style)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("SyriraOnOffToggle"),
                FontSize = (double)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("LanguageControlFontSize"),
                Margin = (Thickness)w.PredictionProfile_PredictionLanguages_TabItem.FindResource("ActiveLanguageControlMargin"),

                Content = new StackPanel()
                {
                    Orientation = Orientation.Vertical,
                    Children =
                    {
                        new TextBlock()
                        {
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Foreground = Brushes.White,
                            FontWeight = FontWeights.Regular,
                            TextWrapping = TextWrapping.Wrap,
                            Text = language.LanguageFriendlyName,
                        },
                        new TextBlock()
                        {
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Foreground = Brushes.White,
                            FontWeight = FontWeights.Bold,
                            TextWrapping = TextWrapping.Wrap,
                            Text = LanguageSubtitleText(language),
                        }
                    }
                }
            };

            return ui;
        }

        internal static void SetLanguageToggleSubtitleText(this ToggleButton toggle, string text)
        {
            // Each check returns silently when the content does not follow the layout built by
            // BuildLanguageToggle, and the text is left unchanged.
            var panel = toggle.Content as StackPanel;
            if (panel == null) return;
            if (panel.Children.Count < 2) return;
            // Index 1 is the bold subtitle block; index 0 holds the friendly name.
            var tb = panel.Children[1] as TextBlock;
            if (tb == null) return;
            tb.Text = text;
        }

        internal static string LanguageActivationText(this bool value)
        {
            if (value == true) return "Active";
            return "Disabled";
        }

        /// <summary>
        /// Unsupported wins over selection: a state with IsSupported false and IsSelected true
        /// still shows "Unsupported".
        /// </summary>
        private static string LanguageSubtitleText(this PredictionLanguageState language)
        {
            if (!(language.IsSupported)) return "Unsupported";
            return language.IsSelected.LanguageActivationText();
        }
    }
}
