using Syrira.Applications.ControlCenter3.UI.Startup;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.UI
{
    /// <summary>
    /// The Control Center application; the startup manager decides whether a main window is built.
    /// </summary>
    public partial class App : Application
    {
        #region Startup

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            StartupManager.Instance.Start(this, e);
        }

        #endregion Startup
    }
}
