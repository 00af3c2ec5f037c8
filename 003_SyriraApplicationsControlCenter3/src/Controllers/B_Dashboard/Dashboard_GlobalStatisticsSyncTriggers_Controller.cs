/*
 * Requests an on-demand personal statistics sync whenever the window is activated or the dashboard
 * becomes the main tab's selection.
 */
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;


namespace Syrira.Applications.ControlCenter3.UI.Controllers.B_Dashboard
{
    class Dashboard_GlobalStatisticsSyncTriggers_Controller : AbsMainWindowController
    {
        #region [R1] External API's

        internal override void WireOnInitialization() { }

        internal override void WireOnLoaded()
        {
            WireOnDemandSyncTriggers();
        }

        void WireOnDemandSyncTriggers()
        {
            W.MainTabControl.SelectionChanged += (sender, args) =>
            {
                // SelectionChanged is a routed event that bubbles up from nested selectors, so a
                // nested selection change while the dashboard is selected also triggers a sync.
                if (W.MainTabControl.SelectedItem != W.MainTab_Dashboard_TabItem)
                    return;

                PersonalStatisticsManager.Instance.OnDemandSync();
            };

            W.Activated += (sender, args) => { PersonalStatisticsManager.Instance.OnDemandSync(); };
        }

        internal override void WireOnClosed() { }

        #endregion
    }
}
