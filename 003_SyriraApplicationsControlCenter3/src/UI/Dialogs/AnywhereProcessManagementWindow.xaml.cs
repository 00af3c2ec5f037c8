using System;
using System.Linq;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// Edits the applications where Syrira Anywhere stays off when the preference to disable it
    /// in selected applications is set.
    /// </summary>
    public partial class AnywhereProcessManagementWindow : Window
    {
        private AnywhereProcessManagementWindow()
        {
            InitializeComponent();

            ApplicationsTextBox.Text = string.Join(Environment.NewLine, ConfigManager.Instance.Anywhere.Anywhere_SelectedApplicationsWhereSyriraAnywhereIsDisabled);
            SaveButton.Click += (sender, args) => SaveApplications();
            CancelButton.Click += (sender, args) => Close();
        }

        public static void CreateAndShow()
        {
            new AnywhereProcessManagementWindow().ShowDialog();
        }

        /// <summary>
        /// Process names are compared without regard to case, so one written twice in another
        /// case is kept once.
        /// </summary>
        private void SaveApplications()
        {
            var anywhere = ConfigManager.Instance.Anywhere;
            anywhere.Anywhere_SelectedApplicationsWhereSyriraAnywhereIsDisabled = ApplicationsTextBox.Text
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            ConfigManager.Instance.UpdateAnywhere(anywhere, true);
            Close();
        }
    }
}
