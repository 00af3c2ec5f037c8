using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.UI.Controllers;
using Syrira.Applications.ControlCenter3.UI.Controllers._00_Components;
using Syrira.Applications.ControlCenter3.UI.Controllers._01_Tray;
using Syrira.Applications.ControlCenter3.UI.Controllers._02_SuggestionPresentor;
using Syrira.Applications.ControlCenter3.UI.Controllers._03_Anywhere;
using Syrira.Applications.ControlCenter3.UI.Controllers._04_TrayProgressBar;
using Syrira.Applications.ControlCenter3.UI.Controllers._05_AutoWindowsRestore;
using Syrira.Applications.ControlCenter3.UI.Controllers._06_Notifications;
using Syrira.Applications.ControlCenter3.UI.Controllers._07_Navigator;
using Syrira.Applications.ControlCenter3.UI.Controllers._Modules_._12_OfflineActivationHandler;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.A_PredictionProfile;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.B_Tutorial;
using Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.C_StartSyriraing;
using Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard;
using Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard.C_CenterCircle;
using Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard.D_BottomLeft_NumericalMetrics;
using Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics;
using Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.A_MyRank;
using Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics.B_PersonalMetrics;
using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.A_Languages;
using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.B_Categories;
using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.C_CreateCategory;
using Syrira.Applications.ControlCenter3.UI.Controllers.D_PredictionProfile.D_ImportSettings;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.A_Applications;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.B_Prediction;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.C_Interface;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.D_Notifications;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.E_General;
using Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License;
using Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.A_Basic;
using Syrira.Applications.ControlCenter3.UI.Controllers.F_About.B_License.C_Business;
using Syrira.Infra.CommonUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI
{
    /// <summary>
    /// The Control Center's main window. It holds no logic of its own: its controllers wire the
    /// named elements of MainWindow.xaml.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Members

        /// <summary>
        /// Inside this class the name Application means this property; the WPF application object
        /// is System.Windows.Application.Current.
        /// </summary>
        public App Application { get; set; }

        /// <summary>
        /// The order of this list is the order in which every wiring step runs.
        /// </summary>
        private List<AbsMainWindowController> AllControllers { get; set; }

        #endregion Members

        #region Constructor

        public MainWindow()
        {
            // Must come first, because the controllers read named elements that exist only once
            // this has run.
            InitializeComponent();

            AllControllers = CreateControllers();
            // W is set on every controller before any wiring step. A step can then reach another
            // controller through GetController, even one later in the list.
            AllControllers.ForEach(controller => controller.W = this);

            // Preload comes first in the list, so the configuration and the managers are up
            // before any other controller reads them.
            AllControllers.ForEach(controller => controller.WireOnInitialization());

            // Runs WireOnLoaded on every controller in list order, so Postload's step is always
            // the last.
            Loaded += (sender, args) => AllControllers.ForEach(controller => controller.WireOnLoaded());
            // Closed runs in the same order, with Postload last again.
            Closed += (sender, args) => AllControllers.ForEach(controller => controller.WireOnClosed());
        }

        #endregion Constructor

        #region Controllers

        /// <summary>
        /// Returns the first controller of type T, or null when none was created. For example, the
        /// Premium switches controller is null in the Basic edition, and vice versa.
        /// </summary>
        internal T GetController<T>() where T : AbsMainWindowController
        {
            // Each controller type appears once in the list, so the first match is the only one.
            return AllControllers.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// One instance of each controller, in folder order, Preload first and Postload last. The
        /// dashboard switches and the licence page each have a Basic-edition controller and another
        /// for the other editions; both drive the same elements, so only the one the edition calls
        /// for is created.
        /// </summary>
        private static List<AbsMainWindowController> CreateControllers()
        {
            // Read while the window is being constructed, before Preload's WireOnInitialization.
            // ConfigManager must therefore already know the edition at this point.
            var isBasicEdition = ConfigManager.Instance.Edition == SyriraEditionType.Basic;

            // A controller that reads what another sets up must come after it in this list.
            var controllers = new List<AbsMainWindowController>
            {
                new Preload_Components_Controller(),
                new Tray_Controller(),
                new SuggestionPresentor_MainWindowLauncher_Controller(),
                new Anywhere_MainWindowLauncher_Controller(),
                new TrayProgress_MainWindowLauncher_Controller(),
                new AutoWindowsRestore_Controller(),
                new Notifications_Controller(),
                new Navigator_Main_Controller(),

                new Welcome_UpdateUI_Controller(),
                new Welcome_PredictionProfile_Activation_Controller(),
                new Welcome_PredictionProfile_PredictionCategories_BuiltInCategories_Controller(),
                new Welcome_PredictionProfile_PredictionCategories_Custom_Controller(),
                new Welcome_PredictionProfile_PredictionCategories_GeneralContextMenu_Controller(),
                new Welcome_PredictionProfile_PrivacyPolicy_Controller(),
                new Welcome_Tutorial_Controller(),
                new Welcome_AutoActivatedTutorial_Controller(),
                new Welcome_StartSyriraing_Controller(),

                new Dashboard_GlobalStatisticsSyncTriggers_Controller(),
                new Dashboard_TopLinkedCategories_Controller(),
                new Dashboard_YourAllSet_Controller(),
                new Dashboard_AggregatedTimeGainedGraph_Controller(),
                new Dashboard_CenterCircle_Controller(),
                new Dashboard_NumericalMetrics_Controller(),

                new ProductivityMetrics_Tabs_Controller(),
                new MyOrganization_MyRank_Controller(),
                new MyOrganization_SyncNow_Controller(),
                new PersonalMetrics_Filtrations_Controller(),
                new PersonalMetrics_DataPresenter_Controller(),
                new PersonalMetrics_Export_Controller(),

                new PredictionLanguages_ActiveLanguages_Controller(),
                new PredictionLanguages_AddNewLanguage_Controller(),
                new PredictionCategories_BuiltInCategories_Controller(),
                new PredictionCategories_CustomCategories_Controller(),
                new CreatePredictionCategory_Panels_Controller(),
                new CreatePredictionCategory_Scanning_Controller(),
                new CreatePredictionCategory_ScanningAnimation_Controller(),
                new CreatePredictionCategory_Finalize_Controller(),
                new CreatePredictionCategory_Misc_Controller(),
                new ImportSettings_Main_Controller(),

                new Preferences_NativeApplications_Controller(),
                new Preferences_Anywhere_Buttons_Controller(),
                new Preferences_Anywhere_CheckBoxes_Controller(),
                new Preferences_Prediction_AdvancedPredictionSettings_Controller(),
                new Preferences_Prediction_CoreServices_Controller(),
                new Preferences_Prediction_PredictionInteractivity_Controller(),
                new Preferences_Interface_AdvancedSettings_Controller(),
                new Preferences_Interface_KeyboardSettings_Controller(),
                new Preferences_Interface_SoundAssistance_Controller(),
                new Preferences_Notifications_CustomizeNotifications_Controller(),
                new Preferences_Notifications_NotificationSettings_Controller(),
                new Preferences_General_MiscellaneousSettings_Controller(),

                new License_Invites_Controller(),
                new OfflineActivation_Main_Controller(),
            };

            // The Basic edition adds two controllers and the other editions add four. Either way
            // they wire after every shared controller and before Postload.
            if (isBasicEdition)
            {
                controllers.Add(new Dashboard_ToggleSwitches_Basic_Controller());
                controllers.Add(new License_BasicEdition_Controller());
            }
            else
            {
                controllers.Add(new Dashboard_ToggleSwitches_Premium_Controller());
                controllers.Add(new License_BusinessEdition_LicenseDetails_Controller());
                controllers.Add(new License_BusinessEdition_NetworkStatistics_Controller());
                controllers.Add(new License_BusinessEdition_LicenseWarningNotification_Controller());
            }

            // Postload starts its components after every other controller has wired its part of
            // the loaded window.
            controllers.Add(new Postload_Components_Controller());

            return controllers;
        }

        #endregion Controllers
    }
}
