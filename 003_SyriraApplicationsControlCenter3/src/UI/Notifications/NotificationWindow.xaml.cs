using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.UI.UI.Anywhere.Controllers;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_L4B_RankPromotion;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Awards_TimeAward;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.ChromeExtensionUpdated;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Feature_Basic2Pro;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.Feature_L4B_NewSharedCategories;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_ChromeExtensionMissing;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_LicenseWarning;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_NewVersionAvailable;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_ScalingMismatch;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_SoundAssistance;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers.System_YourAllSetPostInstallation;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications.Controllers._00_Core;
using Syrira.Applications.TelneRen2.Artifacts;

namespace Syrira.Applications.ControlCenter3.UI.UI.Notifications
{
    /// <summary>
    /// One notification in the corner of the screen: the panel of its kind, filled and wired by
    /// the kind's controller, and the corner buttons wired by the core controller.
    /// </summary>
    public partial class NotificationWindow : Window
    {
        #region Members

        private List<AbsNotificationController> Controllers { get; } = new List<AbsNotificationController>();

        #endregion

        #region Construction

        public NotificationWindow()
        {
            InitializeComponent();

            // The height follows the content, so the corner position is taken again whenever the
            // size changes.
            this.SizeChanged += (sender, args) => PlaceInTheCornerOfTheWorkArea();
        }

        #endregion

        #region Showing

        /// <summary>
        /// Shows the notification of the given name; a name with no notification kind shows
        /// nothing.
        /// </summary>
        public static void ShowNotification(MainWindow main, NotificationName name)
        {
            var kindController = CreateControllerOfNotification(name);
            if (kindController == null) return;

            ShowWithController(main, kindController);
        }

        /// <summary>
        /// The notification that ends the installation or the activation; the caller may be any
        /// window, and only a main window is led back to.
        /// </summary>
        public static void System_YourAllSet(Window owner)
        {
            ShowWithController(owner as MainWindow, new Notification_YourAllSet_Controller());
        }

        private static AbsNotificationController CreateControllerOfNotification(NotificationName name)
        {
            switch (name)
            {
                case NotificationName.YourAllSet: return new Notification_YourAllSet_Controller();
                case NotificationName.PersonalizingExperience: return new Notification_PersonalizingExperience_Controller();
                case NotificationName.LicenseAlmostExpired: return new Notification_LicenseWarning_Controller();
                case NotificationName.BusinessEdition_License_Expired: return new Notification_LicenseWarning_Controller();
                case NotificationName.OfferSoundWhenLowActivity: return new Notification_SoundAssistance_Controller();
                case NotificationName.GmailConflictWarning: return new Notification_GmailSmartComposeConflict_Controller();
                case NotificationName.WindowsDisplayScalingMismatch: return new Notification_ScalingMismatch_Controller();
                case NotificationName.NewSyriraVersionAvailable: return new Notification_NewVersionAvailable_Controller();
                case NotificationName.ChromeExtensionMissing: return new Notification_ChromeExtensionMissing_Controller();
                case NotificationName.ChromeExtensionRequiresRefresh: return new Notification_ChromeExtensionRequiresRefresh_Controller();
                case NotificationName.ChromeExtensionUpdated: return new Notification_ChromeExtensionUpdated_Controller();
                case NotificationName.FromBasicToProfessional: return new Notification_FromBasicToProfessional_Controller();
                case NotificationName.L4B_RankPromotion: return new Notification_L4B_RankPromotion_Controller();
                case NotificationName.L4B_NewSharedCategories: return new Notification_L4B_NewSharedCategories_Controller();
                case NotificationName.InviteOffering: return new Notification_InviteOffering_Controller();
                case NotificationName.InviteEarnedMoreDays: return new Notification_InviteEarnedMoreDays_Controller();
                case NotificationName.PersonalTimeAward: return new Notification_PersonalTimeAward_Controller();
                default: return null;
            }
        }

        /// <summary>
        /// Runs the controllers' life as the main window runs its own: initialization after the
        /// elements exist, then load and close. The main window is not made the owner, because
        /// the notification may come before the main window has ever been shown.
        /// </summary>
        private static void ShowWithController(MainWindow main, AbsNotificationController kindController)
        {
            var window = new NotificationWindow();
            window.Controllers.Add(new Notification_Core_Controller());
            window.Controllers.Add(kindController);

            foreach (var controller in window.Controllers)
            {
                controller.W = window;
                controller.Main = main;
                controller.WireOnInitialization();
            }

            window.Loaded += (sender, args) => window.Controllers.ForEach(controller => controller.WireOnLoaded());
            window.Closed += (sender, args) => window.Controllers.ForEach(controller => controller.WireOnClosed());

            window.Show();
        }

        private void PlaceInTheCornerOfTheWorkArea()
        {
            var workArea = SystemParameters.WorkArea;
            this.Left = workArea.Right - this.ActualWidth - 10;
            this.Top = workArea.Bottom - this.ActualHeight - 10;
        }

        #endregion

        #region Members the controllers use

        internal void SetNoficationType(NotificationType type)
        {
            NotificationType_HeaderTextBlock.Text = HeaderOfNotificationType(type);
        }

        private static string HeaderOfNotificationType(NotificationType type)
        {
            switch (type)
            {
                case NotificationType.Feature: return "NEW FEATURE";
                case NotificationType.TimeAward: return "TIME AWARD";
                case NotificationType.InviteAward: return "INVITE AWARD";
                case NotificationType.Top10RankPromotion: return "RANK PROMOTION";
                case NotificationType.ChromeExtensionUpdated: return "BROWSER EXTENSION";
                default: return "SYRIRA";
            }
        }

        /// <summary>
        /// Shows the given kind's panel and collapses every other one.
        /// </summary>
        internal void SetActiveStackPanel(StackPanel panel)
        {
            foreach (UIElement child in Notifications_StackPanelContainer.Children)
            {
                child.Visibility = child == panel ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Closes the notification and brings the main window up, which may be hidden in the tray,
        /// then selects the tabs and runs what follows on the main window. Bringing to front is
        /// queued on the main window's dispatcher, so what follows is queued after it: a dialog it
        /// opens then comes over the main window, not under it.
        /// </summary>
        internal void CloseNotificationByOpeningControlCenterOnASpecificTabItem(MainWindow main, Action selectTabItems, Action afterOpening = null)
        {
            this.Close();
            if (main == null) return;

            main.BringToFront();
            selectTabItems();
            if (afterOpening != null) main.Dispatcher.BeginInvoke(afterOpening);
        }

        #endregion
    }
}
