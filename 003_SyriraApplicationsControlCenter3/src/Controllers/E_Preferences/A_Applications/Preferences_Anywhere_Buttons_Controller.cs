/*
 * Attaches click handlers to the Syrira Anywhere buttons on the applications preferences page once
 * the window has loaded. Two buttons open help material, one clears the Auto-on session cache and
 * reports that it did, and one opens the per-application management window. In the VillagesEdition
 * no handler is attached, so the buttons do nothing when clicked.
 */
#region Usings

using Syrira.Applications.ControlCenter3.Core.Managers.Anywhere;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.CommonUtilities;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.A_Applications
{
    internal class Preferences_Anywhere_Buttons_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            return;
        }

        internal override void WireOnLoaded()
        {
            // free edition villages version doesn't support syrira anywhere
            if (ConfigManager.Instance.Edition == SyriraEditionType.VillagesEdition)
                return;

            // The handlers are anonymous lambdas, so they can't be detached later; WireOnClosed
            // leaves them in place.
            W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_LearnMore_Button.Click += (sender, args) =>
            {
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage(SyriraWebpage.Anywhere_Learn);
            };

            W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_TakeTutorial_Button.Click += (sender, args) =>
            {
                StandaloneTutorialWindow.CreateAndShow_AnywhereTutorial();
            };

            W.Preferences_Applications_SyriraAnywhere_AutoOnTechnology_ClearHistory_Button.Click += (sender, args) =>
            {
                AnywhereVisualSessionManager.Instance.DeleteAutoOnSessionsCache();
                // The success dialog appears only after the delete call returns; if
                // DeleteAutoOnSessionsCache throws, the message is never shown.
                InfoDialogWindow.Info("Syrira Anywhere Auto-on history cleared successfully");
            };

            W.Preferences_Applications_SyriraAnywhere_DisableSyriraAnywhereInSelectedApplications_ManageApplications_Button.Click += (sender, args) =>
            {
                AnywhereProcessManagementWindow.CreateAndShow();
            };
        }

        internal override void WireOnClosed()
        {
            return;
        }
    }
}
