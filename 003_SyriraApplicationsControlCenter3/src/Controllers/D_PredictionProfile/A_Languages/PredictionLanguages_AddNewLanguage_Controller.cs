/*
 * Fills the add-language panel with one button per supported three-letter ISO code, sorted by
 * code. A click opens a dialog explaining that the language must first be added to the Windows
 * input languages. The dialog's action opens the language settings page that matches the Windows
 * version reported by the metadata finder.
 */
namespace Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.A_Languages
{
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.InputLanguages;
    using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Infra.CommonUtilities.Metadata;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    internal class PredictionLanguages_AddNewLanguage_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            FillSupportedLanguages();
        }

        private void FillSupportedLanguages()
        {
            // Cleared first so a repeated fill does not stack duplicate buttons.
            W.Languages_AddNewLanguage_ButtonsContainer.Children.Clear();
            foreach (var lang3Iso in LanguagesManager.Instance.GetSupportedLanguages3IsoList().OrderBy(e => e))
            {
                var button = W.BuildNewLanguageButton(lang3Iso);
                // Each lambda captures its own lang3Iso, so every button reports its own language.
                button.Click += (sender, args) => HandleNewLanguageButtonClick(lang3Iso);
                W.Languages_AddNewLanguage_ButtonsContainer.Children.Add(button);
            }
        }

        private void HandleNewLanguageButtonClick(string lang3Iso)
        {
            InfoDialogWindow.CustomAction("In order to add '{0}' as a prediction language, you need to add it to windows input languages first.".SafeFormat(lang3Iso.ConvertToFullNamedLanguage()), "OPEN WINDOWS LANGUAGE SETTINGS", () =>
            {
                // The reported version is trimmed and compared case-insensitively. "Windows 10"
                // opens the Settings app's region and language page, "Windows 8.1" opens the
                // Language control panel item, and any other value falls back to intl.cpl.
                var osVersion = SyriraMetadataFinder.Instance.Apps_WindowsVersion().SafeTrim();
                if (osVersion.IgnoreCaseEquals("Windows 10"))
                {
                    Process.Start("ms-settings:regionlanguage");
                }
                else if (osVersion.IgnoreCaseEquals("Windows 8.1"))
                {
                    Process.Start("control", "/name Microsoft.Language");
                }
                else
                {
                    Process.Start("intl.cpl");
                }
            });
        }

        internal override void WireOnClosed()
        {
        }
    }
}
