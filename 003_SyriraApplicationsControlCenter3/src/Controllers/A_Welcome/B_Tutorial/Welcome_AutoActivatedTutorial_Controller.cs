/*
 * Shows the full standalone tutorial one second after the window loads, but only when four
 * conditions all hold. The edition must be Education, the control center must have been
 * auto-initialized, the last post-installation scenario must not be MarkedForForceOffer, and the
 * stored tutorial mode must still be NotCompleted.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Threading;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI.Controllers.A_Welcome.B_Tutorial
{
    class Welcome_AutoActivatedTutorial_Controller : AbsMainWindowController
    {
        /// <summary>
        /// This is the pause on a pool thread before the tutorial window is shown.
        /// </summary>
        const double DELAY_BEFORE_TUTORIAL_IN_SECONDS = 1.0;

        internal override void WireOnInitialization()
        {
        }

        internal override void WireOnLoaded()
        {
            // No other edition ever gets the automatic tutorial.
            if (ConfigManager.Instance.Edition != SyriraEditionType.Education)
                return;

            if (SyriraPostInstallationManager.Instance.IsControlCenterAutoInitializated)
            {
                if (SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario != PostInstallationScenario.MarkedForForceOffer)
                {
                    if (ConfigManager.Instance.Master.Meta_TutorialCompletionMode == (int)SyriraTutorialState.NotCompleted)
                    {
                        // The wait runs on a thread-pool thread so the loading window isn't
                        // blocked. The tutorial window is then created through
                        // W.CrossThreadExecute instead of from the pool thread.
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(DELAY_BEFORE_TUTORIAL_IN_SECONDS));
                            W.CrossThreadExecute(StandaloneTutorialWindow.CreateAndShow_FullTutorial);
                        });
                    }
                }
            }
        }

        internal override void WireOnClosed()
        {
        }
    }
}
