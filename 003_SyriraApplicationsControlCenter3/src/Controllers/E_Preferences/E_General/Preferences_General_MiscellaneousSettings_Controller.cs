using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.E_General
{
    /// <summary>
    /// The miscellaneous settings of Preferences > General, mirrored with the Master config.
    /// </summary>
    internal class Preferences_General_MiscellaneousSettings_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization() { }

        internal override void WireOnLoaded()
        {
            // Load before wiring so the initial IsChecked assignment does not save it back.
            Apply_DB_To_UI();

            var checkBox = W.Preferences_General_MiscellaneousSettings_ShowProgressBarWhenRunningBackgroundTasks_CheckBox;
            checkBox.Checked += (sender, args) => Apply_UI_To_DB();
            checkBox.Unchecked += (sender, args) => Apply_UI_To_DB();
        }

        /// <summary>
        /// Shows the stored settings again, after something other than this tab changed them (for
        /// example the activation at the end of the welcome steps). A refresh that changes the
        /// checkbox saves the value it just read, which leaves the config as it is.
        /// </summary>
        internal void RequestUIRefresh()
        {
            Apply_DB_To_UI();
        }

        private void Apply_DB_To_UI()
        {
            W.Preferences_General_MiscellaneousSettings_ShowProgressBarWhenRunningBackgroundTasks_CheckBox.IsChecked =
                ConfigManager.Instance.Master.General_ShowProgressBarWhenRunningBackgroundTasks;
        }

        private void Apply_UI_To_DB()
        {
            var master = ConfigManager.Instance.Master;
            master.General_ShowProgressBarWhenRunningBackgroundTasks =
                W.Preferences_General_MiscellaneousSettings_ShowProgressBarWhenRunningBackgroundTasks_CheckBox.IsChecked.Value;
            ConfigManager.Instance.UpdateMaster(master);
        }

        internal override void WireOnClosed()
        {
        }
    }
}
