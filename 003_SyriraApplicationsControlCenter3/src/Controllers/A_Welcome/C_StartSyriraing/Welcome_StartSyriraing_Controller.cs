/*
 * Runs the last welcome step. It shows the start tab, asks the setup manager to activate, and only
 * when activation calls back starts a background thread that fills the progress bar over an
 * estimated time. After the bar is full, the rest runs back on the window's thread in this order:
 * it refreshes the dashboard categories, syncs the network in the Education edition, switches to
 * activated mode, refreshes the general preferences, hides the window, and shows the all-set
 * notification. The Started flag makes later calls do nothing.
 */
using System.Threading;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.Activation;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.E_General;
using Syrira.Applications.ControlCenter3.UI.UI.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.C_StartSyriraing
{
    class Welcome_StartSyriraing_Controller : AbsMainWindowController
    {
        /// <summary>
        /// Built once per StartSyriraing call but started only from the activation callback, so
        /// progress never runs ahead of activation being requested.
        /// </summary>
        private Thread m_ActivationThread { get; set; }
        /// <summary>
        /// This is set before any work and never reset in this file, so only the first
        /// StartSyriraing call on this controller does anything.
        /// </summary>
        private bool Started { get; set; }

        internal override void WireOnInitialization()
        {

        }
        
        internal override void WireOnLoaded()
        {
            // Reset here so the bar starts empty and the canvas is hidden until StartSyriraing
            // shows it.
            W.Welcome_StartSyriraing_ProgressBar.Value = 0;
            W.Welcome_StartSyriraing_EntireCanvas.Opacity = 0;
        }

        internal void StartSyriraing()
        {
            if (Started)
            {
                return;
            }
            Started = true;

            W.GetController<Welcome_UpdateUI_Controller>().SetActiveWelcomeTab(W.Welcome_StartSyriraing_EntireTabItem);

            W.Welcome_StartSyriraing_EntireCanvas.Opacity = 1;

            m_ActivationThread = new Thread(() => { 
                double progressTotalTimeInSeconds = EvaluateProgressTime(); 
                double progressRefreshRatePerSecond = 25.00;
                // For a 10-second estimate, the step is 100 / (25 × 10) = 0.4 and the loop makes
                // 250 updates. Because the loop runs i from 0 to 250 inclusive, the bar gets 251
                // steps, which is 100.4 in total; WPF's RangeBase coerces the value to its
                // Maximum. Each step sleeps 0.04 s.
                double progressStep = 100.00 / (progressRefreshRatePerSecond * progressTotalTimeInSeconds); 
                double progressUpdatesOverall = progressTotalTimeInSeconds * progressRefreshRatePerSecond;
                for (int i = 0; i <= progressUpdatesOverall; i++)
                {
                    // The bar is owned by the window's thread, so each increment is sent there
                    // while the wait stays on this thread.
                    W.CrossThreadExecute(() =>
                    {
                        W.Welcome_StartSyriraing_ProgressBar.Value += progressStep;
                    });
                    
                    Thread.Sleep(TimeSpan.FromSeconds(1.00 / progressRefreshRatePerSecond));
                }

                // Everything from here on runs only after the loop, so the window is hidden and
                // the notification shown only once the bar has been filled.
                WindowDispatcherExtensions.CrossThreadExecute((UIElement)W, () =>
                {
                    W.GetController<Dashboard_TopLinkedCategories_Controller>().OnDemandRefresh();
                    if (ConfigManager.Instance.Edition == SyriraEditionType.Education)
                    {
                        NetworkSyncManager.Instance.SyncOnDemand(false);
                    }

                    W.GetController<Welcome_UpdateUI_Controller>().SwitchToActivatedMode();

                    W.GetController<Preferences_General_MiscellaneousSettings_Controller>().RequestUIRefresh();

                    W.Hide();
                    NotificationWindow.System_YourAllSet((Window)W);
                });

            });

            // The thread is created above but started only in this callback. If activation never
            // calls back, the bar stays at its reset value of 0.
            SyriraSetupManager.Instance.ActivateSyrira((Window) W, () =>
            {
                m_ActivationThread.Start();
            });
        }

        private double EvaluateProgressTime()
        {
            // This counts the language keys whose value is true in the stored JSON dictionary, and
            // below it the entries in the stored built-in category list.
            int activeLanguagesCount = CollectionsExtentions.SafeCount(CollectionsExtentions.EnabledKeysWithinDictionary(JsonExtensions.JsonDeserialize<Dictionary<string, bool>>(ConfigManager.Instance.PredictionProfile.SelectedLanguages_DictionaryBetweenStringAndBool)));
            int categoriesCount = CollectionsExtentions.SafeCount(JsonExtensions.JsonDeserialize<List<string>>(ConfigManager.Instance.PredictionProfile.BuiltInCategories_SelectedCategories_ListOfStrings));

            int logicalProcessorsCount = SyriraMetadataFinder.Instance.Hardware_CPU_NumberOfLogicalProcessors();

            // The processor count picks the divisor: fewer than 4 processors gives 2, 4 to 7 gives
            // 4, and 8 or more gives 6.
            double activationTimeoutInSeconds = 2;
            if (logicalProcessorsCount >= 4)
            {
                activationTimeoutInSeconds = 4;
            }
            if (logicalProcessorsCount >= 8)
            {
                activationTimeoutInSeconds = 6;
            }
            
            // Example: 2 languages, 10 categories and 8 processors give 2 × (10 / 6) ≈ 3.33, which
            // is raised to the floor of 4. With 3 languages, 20 categories and 2 processors the
            // result is 30, which is capped at 12. This part therefore always lands between 4 and
            // 12 seconds.
            double activationTimeOptimized = activeLanguagesCount * (categoriesCount / activationTimeoutInSeconds);
            
            double activationTime = Math.Max(4, activationTimeOptimized);
            int activationTimeCeiling = (int)Math.Ceiling(Math.Min(12, activationTime));


            int documentListSize = DeepLinkManager.Instance.HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds();
            // The document time is capped at 20 seconds but has no lower bound here. The estimate
            // is the capped activation part plus this value, so it is at most 32 seconds.
            int documentListCeiling = Math.Min(20, documentListSize);

            return activationTimeCeiling + documentListCeiling;
        }
        
        internal override void WireOnClosed()
        {
        }
    }
}
