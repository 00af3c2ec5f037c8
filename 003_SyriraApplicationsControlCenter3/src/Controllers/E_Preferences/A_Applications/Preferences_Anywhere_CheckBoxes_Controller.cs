/*
 * Keeps three Syrira Anywhere checkboxes and the Anywhere configuration section in step in both
 * directions. On load it copies the stored values into the boxes, then hooks their Checked and
 * Unchecked events so that each event writes all three back, and then listens for configuration
 * updates from elsewhere and mirrors them into the boxes. The boxes are filled before their
 * handlers exist, so loading does not trigger a save. The VillagesEdition skips all of this.
 */
#region Usings

using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonUtilities;

using System;
using System.Windows.Controls;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.A_Applications
{
    internal class Preferences_Anywhere_CheckBoxes_Controller : AbsMainWindowController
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

            Apply_DB_To_UI();
            WireAnywhereCheckBoxes();
            WireExternalChangesForAnywhereConfiguration();
        }

        private void WireExternalChangesForAnywhereConfiguration()
        {
            ConfigManager.Instance.OnConfigUpdate_Anywhere += new Action<V2_Configuration_Anywhere>((anywhere) =>
            {
                // All three values are read first: writing one checkbox saves the page's values
                // into this same section.
                var isEnabled = anywhere.Anywhere_IsSyriraAnywhereEnabled;
                var isAutoOnEnabled = anywhere.Anywhere_IsAutoOnEnabled;
                var isDisabledInSelectedApplications = anywhere.Anywhere_DisableSyriraAnywhereInSelectedApplications;
                // Writing a checkbox only when the value differs avoids raising Checked or
                // Unchecked, which would otherwise save the configuration again.
                W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox.SmartSetValue(isEnabled);
                W.Preferences_Applications_SyriraAnywhere_AutoOnTechnology_CheckBox.SmartSetValue(isAutoOnEnabled);
                W.Preferences_Applications_SyriraAnywhere_DisableSyriraAnywhereInSelectedApplications_CheckBox.SmartSetValue(isDisabledInSelectedApplications);
            });
        }

        private void Apply_DB_To_UI()
        {
            var anywhere = ConfigManager.Instance.Anywhere;

            // Assigning a plain bool leaves each box at true or false, never null, and
            // Apply_UI_To_DB reads that value through IsChecked.Value.
            W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox.IsChecked = anywhere.Anywhere_IsSyriraAnywhereEnabled;
            W.Preferences_Applications_SyriraAnywhere_AutoOnTechnology_CheckBox.IsChecked = anywhere.Anywhere_IsAutoOnEnabled;
            W.Preferences_Applications_SyriraAnywhere_DisableSyriraAnywhereInSelectedApplications_CheckBox.IsChecked = anywhere.Anywhere_DisableSyriraAnywhereInSelectedApplications;
        }

        private void WireAnywhereCheckBoxes()
        {
            var buttons = new CheckBox[]
            {
                W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox,
                W.Preferences_Applications_SyriraAnywhere_AutoOnTechnology_CheckBox,
                W.Preferences_Applications_SyriraAnywhere_DisableSyriraAnywhereInSelectedApplications_CheckBox,
            };

            // Every box triggers the same full save, so changing any one of them rewrites all
            // three fields from the current UI state.
            foreach(var button in buttons)
            {
                button.Checked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };

                button.Unchecked += (sender, args) =>
                {
                    Apply_UI_To_DB();
                };
            }
        }

        private void Apply_UI_To_DB()
        {
            var anywhere = ConfigManager.Instance.Anywhere;

            // The old enabled value is captured before anywhere is modified below. Only a change
            // to the main enable box sets the flag passed to UpdateAnywhere: a stored true with
            // the box now unchecked gives true != false, which is true, while toggling only
            // Auto-on gives false.
            var isSyriraEnabled_CurrentConfig = anywhere.Anywhere_IsSyriraAnywhereEnabled;
            var isSyriraEnabled_NewConfig = W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox.IsChecked.Value;
            var shouldApplyChanges_ChangedConfig = isSyriraEnabled_CurrentConfig != isSyriraEnabled_NewConfig;


            anywhere.Anywhere_IsSyriraAnywhereEnabled = W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox.IsChecked.Value;
            anywhere.Anywhere_IsAutoOnEnabled = W.Preferences_Applications_SyriraAnywhere_AutoOnTechnology_CheckBox.IsChecked.Value;
            anywhere.Anywhere_DisableSyriraAnywhereInSelectedApplications = W.Preferences_Applications_SyriraAnywhere_DisableSyriraAnywhereInSelectedApplications_CheckBox.IsChecked.Value;

            // The second argument tells UpdateAnywhere whether the enable state itself changed,
            // separately from the other two fields.
            ConfigManager.Instance.UpdateAnywhere(anywhere, shouldApplyChanges_ChangedConfig);
        }

        internal override void WireOnClosed()
        {
            return;
        }
    }
}
