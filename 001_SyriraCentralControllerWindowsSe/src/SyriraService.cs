/*
 * Runs the central controller as a Windows service. On start it sets up logging, initializes the
 * CentralController singleton and logs before and after, and on stop it shuts that singleton down.
 */
using System;
using System.ServiceProcess;
using System.Threading;

using Syrira.Central.Controller.Core;
using Syrira.Central.Controller.WindowsService;
using Syrira.Infra.Auditing;

namespace Syrira.Central.Controller.WindowsService {
    public partial class SyriraService : ServiceBase {
        #region Members
        public MonitoringHelper M = MonitoringHelper.Build(LogEntity.LocalWindowsService, LogLevel.Info);
        #endregion
        #region Constructors
        public SyriraService() {
            InitializeComponent();
        }
        #endregion
        #region Overridden Methods

        public void OnDebug() {
        }

        /// <summary>
        /// Service Start-Up procedures
        /// </summary>
        /// <param name="args">Additional arguments passed down to service</param>
        protected override void OnStart(string[] args) {
            // Loggers are set before the first M.I call, so the start message already goes through
            // this configuration.
            MonitoringHelper.SetLoggers(false, true, false);

            M.I(LogProcess.Start, "Starting Central Service {0}...", DateTime.Now);
            // Initialize runs inside OnStart, so the Running message is logged only after it
            // returns, and an exception from it leaves OnStart without that message.
            CentralController.Instance.Initialize(true,true);
            M.I(LogProcess.Running, "Central Service is UP & RUNNING! {0}", DateTime.Now);
        }

        /// <summary>
        /// Proper Service shutdown (service.Stop() invocation)
        /// </summary>
        protected override void OnStop() {
            // Any exception from Shutdown, ThreadAbortException included, is discarded, so OnStop
            // always returns normally.
            try {
                CentralController.Instance.Shutdown();
            } catch (ThreadAbortException) { }
            catch (Exception) {
            }
        }
        #endregion
    }
}
