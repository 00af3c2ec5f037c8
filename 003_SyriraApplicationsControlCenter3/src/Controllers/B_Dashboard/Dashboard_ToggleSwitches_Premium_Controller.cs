/*
 * Keeps the dashboard's three master toggles (predictive typing, anywhere and sound assistance) in
 * step with configuration, and shows the premium switch panel in place of the basic promotional
 * one. Values flow from ConfigManager to the toggles on load and on each interface, master or
 * anywhere update. When the user toggles, the sound and anywhere states are copied to the matching
 * preferences checkboxes, predictive typing is written to the master configuration here, and the
 * tray icon is refreshed. The surrounding square button opens the interaction preferences.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.UI.Controllers._01_Tray;
using Syrira.Data.ConfigurationDB;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    class Dashboard_ToggleSwitches_Premium_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }

        internal override void WireOnLoaded()
        {
            // The toggles are set before their Checked and Unchecked handlers are wired, so the
            // initial load does not write back to configuration.
            Sync_Database_to_UI();

            Wire_PremiumStackPanelVisibility();
            Wire_ToggleChanges();
            Wire_ExternalChanges();
            Wire_SquareButtonClick();
        }

        void Wire_PremiumStackPanelVisibility()
        {
            W.Dashboard_MasterSwitches_EntireSquareButton_PremiumSwitches_StackPanel.Visibility = Visibility.Visible;
            W.Dashboard_MasterSwitches_EntireSquareButton_BasicPromotionalSwitches_StackPanel.Visibility = Visibility.Collapsed;
        }

        void Wire_SquareButtonClick()
        {
            W.Dashboard_MasterSwitches_EntireSquareButton.Click += (sender, args) =>
            {
                W.Preferences_Interaction_TabItem.IsSelected = true;
                W.MainTab_Preferences_TabItem.IsSelected = true;
            };
        }

        void Wire_ExternalChanges()
        {
            // An update to any one of the three sections resyncs all three toggles, because
            // Sync_Database_to_UI reads every section.
            ConfigManager.Instance.OnConfigUpdate_Interface += ifc => { Sync_Database_to_UI(); };
            ConfigManager.Instance.OnConfigUpdate_Master += master => { Sync_Database_to_UI(); };
            ConfigManager.Instance.OnConfigUpdate_Anywhere += anywhere => { Sync_Database_to_UI(); };
        }

        /// <summary>
        /// SmartSetValue assigns only changed values, so a toggle that already matches raises no
        /// Checked or Unchecked event and causes no write back. A toggle that does change runs
        /// Sync_UI_to_Database through its handler.
        /// </summary>
        internal void Sync_Database_to_UI()
        {
            var master = ConfigManager.Instance.Master;
            var anywhere = ConfigManager.Instance.Anywhere;
            var iface = ConfigManager.Instance.Interface;

            W.Dashboard_Switches_PredictiveTyping_Toggle.SmartSetValue(master.Dashboard_MasterSwitch_PredictiveTyping);
            W.Dashboard_Switches_SyriraAnywhere_Toggle.SmartSetValue(anywhere.Anywhere_IsSyriraAnywhereEnabled);
            W.Dashboard_Switches_SoundAssistance_Toggle.SmartSetValue(iface.IsSoundAssistanceEnabled);
        }

        void Wire_ToggleChanges()
        {
            foreach (var toggle in new[]
            {
                W.Dashboard_Switches_PredictiveTyping_Toggle,
                W.Dashboard_Switches_SyriraAnywhere_Toggle,
                W.Dashboard_Switches_SoundAssistance_Toggle
            })
            {
                // stop the click from bubbling up to the surrounding square button
                toggle.Click += (sender, args) => { args.Handled = true; };

                toggle.Checked += (sender, args) => { Sync_UI_to_Database(); };
                toggle.Unchecked += (sender, args) => { Sync_UI_to_Database(); };
            }
        }

        /// <summary>
        /// Sound and anywhere are not stored here; setting the preferences checkboxes hands them to
        /// those checkboxes' own configuration handling. Only the predictive-typing flag is stored
        /// by this method, and it is rewritten on every toggle change, including changes to the
        /// other two toggles.
        /// </summary>
        void Sync_UI_to_Database()
        {
            /* Database sync is set already in the syncing source (other configuration components) */
            W.Preferences_Interaction_SoundAssistance_PlaySoundNotifications_CheckBox.IsChecked
                = W.Dashboard_Switches_SoundAssistance_Toggle.IsChecked.Value;

            W.Preferences_Applications_SyriraAnywhere_EnableAnywhere_CheckBox.IsChecked
                = W.Dashboard_Switches_SyriraAnywhere_Toggle.IsChecked.Value;


            /* Unique to this module */
            var master = ConfigManager.Instance.Master;
            master.Dashboard_MasterSwitch_PredictiveTyping = W.Dashboard_Switches_PredictiveTyping_Toggle.IsChecked.Value;
            ConfigManager.Instance.UpdateMaster(master, false);

            W.GetController<Tray_Controller>().SyncTrayIcon();
        }

        internal override void WireOnClosed() { }
    }




    public static class ToggleExtensions
    {
        /// <summary>
        /// Returns true only when the value was actually changed. A null (indeterminate) IsChecked
        /// is left untouched and returns false, as does an equal value.
        /// </summary>
        public static bool SmartSetValue(this ToggleButton toggle, bool value)
        {
            if (toggle.IsChecked != null && toggle.IsChecked.Value != value)
            {
                toggle.IsChecked = value;
                return true;
            }

            return false;
        }
    }
}
