/*
 * Binds the built-in application toggles to a JSON-encoded map in the master configuration. The
 * map's integer keys come from SelectedItemsTagValueAsInteger on each toggle, and its values are
 * on/off flags. On load, each ToggleButton in the toggles panel is set from the map and wired so
 * that any check or uncheck rebuilds the map from all toggles and saves the master configuration.
 * Panel children that are not ToggleButtons are skipped. The VillagesEdition wires nothing.
 */
#region Usings

using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TextBlock = System.Windows.Controls.TextBlock;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.A_Applications
{
    internal class Preferences_NativeApplications_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            return;
        }

        internal override void WireOnLoaded()
        {
            // free edition villages version doesn't support native applications prediction
            if (ConfigManager.Instance.Edition == SyriraEditionType.VillagesEdition)
                return;

            WireNativePredictionApplications();
        }


        private void WireNativePredictionApplications()
        {
            // The map is read once here. Each toggle is set from it before its own handlers are
            // attached, so loading does not trigger a save.
            var prediction_NativeApplications = ConfigManager.Instance.Master.Applications_BuiltInApplications_DictionaryBetweenIntAndBool.JsonDeserialize<Dictionary<int, bool>>();

            foreach (var child in W.Preferences_Applications_BuiltInApplications_TogglesPanel.Children)
            {
                if (!(child is ToggleButton toggle))
                    continue;

                var key = toggle.SelectedItemsTagValueAsInteger();
                var value = prediction_NativeApplications.SafeGetValue(key);
                toggle.IsChecked = value;
                toggle.Checked += (sender, args) =>
                {
                    NativeApplications_Apply_UI_To_DB();
                };

                toggle.Unchecked += (sender, args) =>
                {
                    NativeApplications_Apply_UI_To_DB();
                };
            }
        }

        private void NativeApplications_Apply_UI_To_DB()
        {
            // configuration variables
            var master = ConfigManager.Instance.Master;

            // update settings
            var prediction_NativeApplications = master.Applications_BuiltInApplications_DictionaryBetweenIntAndBool.JsonDeserialize<Dictionary<int, bool>>();
            foreach (var child in W.Preferences_Applications_BuiltInApplications_TogglesPanel.Children)
            {
                if (!(child is ToggleButton toggle))
                    continue;
                var key = toggle.SelectedItemsTagValueAsInteger();
                var value = toggle.IsChecked.Value;
                // If two toggles share a key, the later one in panel order wins: two toggles keyed
                // 3, the first checked and the second unchecked, store 3 = false.
                prediction_NativeApplications[key] = value;
            }
            master.Applications_BuiltInApplications_DictionaryBetweenIntAndBool = prediction_NativeApplications.JsonSerialize();

            // update master configuration
            ConfigManager.Instance.UpdateMaster(master);
        }

        private static void SetToggleState(ToggleButton toggle, bool isActive)
        {
            // try to get the toggle content
            if (!(toggle.Content is StackPanel content))
                return;
            if (content.Children.Count != 2)
                return;
            if (!(content.Children[1] is TextBlock title_and_state))
                return;

            // set opacity
            title_and_state.Text = isActive ? "Active" : "Disabled";
            title_and_state.Opacity = isActive ? 1 : 0.5;
        }

        internal override void WireOnClosed()
        {
            return;
        }
    }
}
