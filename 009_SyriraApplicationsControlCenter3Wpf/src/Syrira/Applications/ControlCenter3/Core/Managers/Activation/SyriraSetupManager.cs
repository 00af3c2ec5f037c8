using System;
using System.Threading;
using System.Windows;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Activation
{
    /// <summary>
    /// Activation of Syrira at the end of the welcome steps (not the licence, which the licensing
    /// manager keeps): the choices the user made are taken into the central service's corpus.
    /// </summary>
    public class SyriraSetupManager
    {
        #region Singleton

        public static volatile SyriraSetupManager Instance = new SyriraSetupManager();

        private SyriraSetupManager()
        {
        }

        #endregion Singleton

        /// <summary>
        /// The privacy-policy version the welcome step has the user agree to; the Preload controller
        /// runs the deep link only for this version.
        /// </summary>
        private const int LatestPrivacyPolicyVersion = 20200406;

        #region Public interface

        public bool IsSyriraActivated()
        {
            return ConfigManager.Instance.Master.Meta_IsSyriraActivated;
        }

        /// <summary>
        /// Call on the owner's UI thread. Marks Syrira activated and records the privacy policy the
        /// welcome step had agreed to, then syncs the corpus with the selected languages on a pool
        /// thread and calls back on the owner's thread.
        /// </summary>
        public void ActivateSyrira(Window owner, Action onActivated)
        {
            // Saved on the caller's thread, since configuration events reach handlers that touch
            // the window.
            var master = ConfigManager.Instance.Master;
            master.Meta_IsSyriraActivated = true;
            master.Meta_LastAgreedPrivacyPolicyVersion = LatestPrivacyPolicyVersion;
            ConfigManager.Instance.UpdateMaster(master);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(true);
                }
                catch (Exception)
                {
                    // The central service keeps the languages it last synced until the next
                    // change of languages syncs them again; a failed sync doesn't undo the
                    // activation.
                }
                owner.CrossThreadExecute(onActivated);
            });
        }

        #endregion Public interface
    }
}
