using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.LAM
{
    /// <summary>
    /// Confirms with the licence server, once the Control Center runs, a key that was entered
    /// while offline activation was on.
    /// </summary>
    public class RetroactiveActivationConfirmationManager
    {
        public static volatile RetroactiveActivationConfirmationManager Instance = new RetroactiveActivationConfirmationManager();

        private RetroactiveActivationConfirmationManager()
        {
        }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(_ => SyriraLicensingManager.Instance.ConfirmPendingOfflineActivation());
        }
    }
}
