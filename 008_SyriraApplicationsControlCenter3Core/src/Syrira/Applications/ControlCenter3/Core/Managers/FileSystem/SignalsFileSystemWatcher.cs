using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.FileSystem
{
    /// <summary>
    /// Watches the signals folder and raises one event per signal another process of the Control
    /// Center writes there. Events come on the watcher's thread; their subscribers marshal.
    /// Each signal is left for its consumer to delete, except the maximize request, whose consumer
    /// only brings the window forward.
    /// </summary>
    public class SignalsFileSystemWatcher
    {
        public static volatile SignalsFileSystemWatcher Instance = new SignalsFileSystemWatcher();

        private readonly object watcherLock = new object();
        private readonly Dictionary<string, string> lastRaisedContentBySignal = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private FileSystemWatcher watcher;

        private SignalsFileSystemWatcher()
        {
        }

        public event Action RequestedTheCurrentInstanceOfControlCenterToMaximizeItself;
        public event Action RequestedOfflineLicenseActivation;
        public event Action RequestedToRunBackupBeforeUninstallation;
        public event Action RequestedToRemoveLicenseActivationBeforeUninstallation;

        public void Start()
        {
            lock (watcherLock)
            {
                if (watcher != null)
                    return;

                watcher = new FileSystemWatcher(SyriraPathExtensions.SignalsFolder()) { NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size };
                watcher.Created += (sender, args) => OnSignalFileWritten(args.FullPath, args.Name);
                watcher.Changed += (sender, args) => OnSignalFileWritten(args.FullPath, args.Name);
                watcher.EnableRaisingEvents = true;
            }
        }

        public void Shutdown()
        {
            lock (watcherLock)
            {
                watcher?.Dispose();
                watcher = null;
            }
        }

        /// <summary>
        /// One write gives several watcher events; the content tells a new request from the same one.
        /// </summary>
        private void OnSignalFileWritten(string path, string signal)
        {
            var content = ReadSignalContent(path);
            if (content == null)
                return;

            lock (lastRaisedContentBySignal)
            {
                string lastRaisedContent;
                if (lastRaisedContentBySignal.TryGetValue(signal, out lastRaisedContent) && lastRaisedContent == content)
                    return;
                lastRaisedContentBySignal[signal] = content;
            }

            switch (signal)
            {
                case CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself:
                    CrossAppSignallingServices.Instance.DeleteSignal(signal);
                    RequestedTheCurrentInstanceOfControlCenterToMaximizeItself?.Invoke();
                    break;
                case CrossAppSignallingServices.Signal_RequestOfflineActivation:
                    RequestedOfflineLicenseActivation?.Invoke();
                    break;
                case CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation:
                    RequestedToRunBackupBeforeUninstallation?.Invoke();
                    break;
                case CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation:
                    RequestedToRemoveLicenseActivationBeforeUninstallation?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// The file may still be open by its writer, so reading is tried a few times; an empty or
        /// vanished file is no request yet. The file is shared while read, so a process writing the
        /// next request, or the consumer deleting this one, is never refused.
        /// </summary>
        private static string ReadSignalContent(string path)
        {
            for (int attempt = 0; attempt < 5; attempt++)
            {
                try
                {
                    using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                    {
                        var content = reader.ReadToEnd();
                        return content.Length == 0 ? null : content;
                    }
                }
                catch (FileNotFoundException)
                {
                    return null;
                }
                catch (IOException)
                {
                    Thread.Sleep(50);
                }
            }
            return null;
        }
    }
}
