namespace Syrira.Applications.ControlCenter3.UI.Controllers
{
    /// <summary>
    /// Base of every main-window controller. The main window creates one instance of each, sets W,
    /// and calls the three wiring steps at initialization, on Loaded and on Closed.
    /// </summary>
    internal abstract class AbsMainWindowController
    {
        #region Members

        internal MainWindow W { get; set; }

        #endregion Members

        #region Wiring

        /// <summary>
        /// Runs right after the window's components are built, before it is shown. Virtual, since a
        /// controller with nothing to do then leaves it out.
        /// </summary>
        internal virtual void WireOnInitialization()
        {
        }

        internal abstract void WireOnLoaded();

        internal abstract void WireOnClosed();

        #endregion Wiring
    }
}
