using System;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
    /// <summary>
    /// The Control Center's modal message box: a message with OK, a Yes/No question, or a message
    /// offering one action.
    /// </summary>
    public partial class InfoDialogWindow : Window
    {
        #region Construction

        private InfoDialogWindow(string message)
        {
            InitializeComponent();
            MessageTextBlock.Text = message;
            OkButton.Click += (sender, args) => Close();
        }

        #endregion

        #region Public interface

        public static void Info(string message)
        {
            new InfoDialogWindow(message).ShowDialog();
        }

        /// <summary>
        /// True only when the user answers Yes; closing the window counts as No.
        /// </summary>
        public static bool YesNo(string message)
        {
            var window = new InfoDialogWindow(message);
            window.OkButton.Visibility = Visibility.Collapsed;
            window.YesButton.Visibility = Visibility.Visible;
            window.NoButton.Visibility = Visibility.Visible;
            window.YesButton.Click += (sender, args) => window.DialogResult = true;
            window.NoButton.Click += (sender, args) => window.DialogResult = false;

            return window.ShowDialog() == true;
        }

        /// <summary>
        /// The action runs after the dialog has closed, so it may open windows of its own.
        /// </summary>
        public static void CustomAction(string message, string actionLabel, Action action)
        {
            var window = new InfoDialogWindow(message);
            window.ActionButton.Content = actionLabel;
            window.ActionButton.Visibility = Visibility.Visible;
            window.ActionButton.Click += (sender, args) => window.DialogResult = true;

            if (window.ShowDialog() == true)
                action();
        }

        #endregion
    }
}
