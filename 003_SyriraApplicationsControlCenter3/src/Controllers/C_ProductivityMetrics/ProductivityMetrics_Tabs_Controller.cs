/*
 * Chooses which productivity-metrics tabs are shown and which one is selected once the main window
 * has loaded, based on the configured edition. The enterprise edition gets the business layout and
 * every other edition gets the individual layout. The initialization and close hooks do nothing.
 */
#region Usings

using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.CommonUtilities;
using System.Windows.Forms;

#endregion

namespace Syrira.Applications.ControlCenter3.UI.Controllers.C_ProductivityMetrics
{
    internal class ProductivityMetrics_Tabs_Controller : AbsMainWindowController
    {
        internal override void WireOnInitialization()
        {
            return;
        }

        internal override void WireOnLoaded()
        {
            // Only EnterpriseEdition takes the business layout; any other edition value falls
            // through to IndividualsEditionMode.
            if (ConfigManager.Instance.Edition == SyriraEditionType.EnterpriseEdition)
            {
                BusinessEditionMode();
                return;
            }

            IndividualsEditionMode();
        }

        private void IndividualsEditionMode()
        {
            W.ProductivityMetrics_PersonalMetrics_TabItem.IsSelected = true;
            W.ProductivityMetrics_MyRank_TabItem.Visibility = System.Windows.Visibility.Collapsed;
            W.ProductivityMetrics_NetworkStatistics_TabItem.Visibility = System.Windows.Visibility.Collapsed;
            // Collapsed removes these three tabs from layout, so of the four tabs handled here
            // only the personal-metrics tab remains.
            W.ProductivityMetrics_Pad1_TabItem.Visibility = System.Windows.Visibility.Collapsed;

        }
        private void BusinessEditionMode()
        {
            W.ProductivityMetrics_MyRank_TabItem.IsSelected = true;
            W.ProductivityMetrics_MyRank_TabItem.Visibility = System.Windows.Visibility.Visible;
            W.ProductivityMetrics_NetworkStatistics_TabItem.Visibility = System.Windows.Visibility.Visible;
            // Hidden, unlike the Collapsed used in the individual layout, keeps Pad1's layout
            // space while not drawing it.
            W.ProductivityMetrics_Pad1_TabItem.Visibility = System.Windows.Visibility.Hidden;
        }
             

        internal override void WireOnClosed()
        {
            return;
        }
    }
}
