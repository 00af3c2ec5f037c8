using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader
{
    /// <summary>
    /// Both in KiB of 1024 bytes, rounded down; a total of 0 means the size is unknown.
    /// </summary>
    public class SetupFileDownloadProgress
    {
        public long AlreadyDownloadedSizeInKiB { get; set; }
        public long TotalDownloadSizeInKiB { get; set; }
    }

    /// <summary>
    /// Downloads an installer to the Setup data folder, one download at a time. The file gets its
    /// name only when complete, so a cancelled or failed download leaves none behind. Callbacks
    /// come on the caller's synchronization context when it has one (the new-version notification
    /// closes its window from the error callback), else on the download's own thread.
    /// </summary>
    public class SetupFileDownloaderManager
    {
        public static volatile SetupFileDownloaderManager Instance = new SetupFileDownloaderManager();

        /// <summary>
        /// Volatile because CancelActiveDownload can run on any thread; holds only the newest
        /// download's source.
        /// </summary>
        private volatile CancellationTokenSource mActiveDownload;

        /// <summary>
        /// Set only after the file has its final name, so it names a complete file.
        /// </summary>
        public string LastDownloaded_SetupPath { get; private set; }

        private SetupFileDownloaderManager()
        {
        }

        #region Downloads
        /// <summary>
        /// Cancels any download under way first. progressCallback may be null. The thread is a
        /// background one, so it doesn't keep the process alive at exit.
        /// </summary>
        public void Async_DownloadSyriraVersion(string url, Action<SetupFileDownloadProgress> progressCallback, Action<string> completedCallback, Action errorCallback)
        {
            var cancellation = BeginDownload();
            // Read on the caller's thread; the download thread has no context of its own.
            var context = SynchronizationContext.Current;
            new Thread(() => Download(url, cancellation.Token, context, progressCallback, completedCallback, errorCallback)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Downloads the installer of the newest release for this operating system's bitness.
        /// </summary>
        public void Async_DownloadLatestSyriraVersion(Action<string> completedCallback, Action errorCallback)
        {
            var cancellation = BeginDownload();
            var context = SynchronizationContext.Current;
            new Thread(() =>
            {
                var latest = VersionDetailsDownloaderManager.Instance.PollManifest();
                // No manifest, or no installer for this bitness, ends in the error callback.
                var url = latest == null ? null : Environment.Is64BitOperatingSystem ? latest.X64InstallerUrl : latest.X86InstallerUrl;
                if (string.IsNullOrWhiteSpace(url))
                    CallBack(context, errorCallback);
                else
                    Download(url, cancellation.Token, context, null, completedCallback, errorCallback);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the download under way; its callbacks are not called.
        /// </summary>
        public void CancelActiveDownload()
        {
            // Only sets the token; the download notices after its next read returns.
            mActiveDownload?.Cancel();
        }

        private CancellationTokenSource BeginDownload()
        {
            CancelActiveDownload();
            return mActiveDownload = new CancellationTokenSource();
        }

        private static void CallBack(SynchronizationContext context, Action callback)
        {
            // Without a context the callback runs on the download thread; with one, Post queues it
            // and returns without waiting.
            if (context == null)
                callback();
            else
                context.Post(_ => callback(), null);
        }

        private void Download(string url, CancellationToken cancellation, SynchronizationContext context, Action<SetupFileDownloadProgress> progressCallback, Action<string> completedCallback, Action errorCallback)
        {
            var address = SyriraOnlineServicesClient.AddressOf(url);
            // Named after the last segment of the URL's path: a path ending in /files/setup.exe
            // gives Setup\setup.exe.
            var setupPath = Path.Combine(SyriraPathExtensions.DataFolder("Setup"), Path.GetFileName(address.LocalPath));
            var partialPath = setupPath + ".part";
            try
            {
                var request = WebRequest.Create(address);
                // 30 seconds; this limits waiting for the response, not the reads from its stream.
                request.Timeout = 30000;
                using (var response = request.GetResponse())
                using (var source = response.GetResponseStream())
                using (var target = File.Create(partialPath))
                {
                    // ContentLength is -1 when the server sends no length; -1 / 1024 is 0 in
                    // integer division. 5,000,000 bytes give 4882 KiB.
                    var progress = new SetupFileDownloadProgress { TotalDownloadSizeInKiB = Math.Max(0, response.ContentLength / 1024) };
                    var buffer = new byte[64 * 1024];
                    long downloaded = 0;
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Checked after the read and before the write, so nothing read after
                        // cancelling is written.
                        if (cancellation.IsCancellationRequested)
                            break;
                        target.Write(buffer, 0, read);
                        downloaded += read;
                        // The same progress object is reused, so a posted callback sees the values
                        // current when it runs.
                        progress.AlreadyDownloadedSizeInKiB = downloaded / 1024;
                        if (progressCallback != null)
                            CallBack(context, () => progressCallback(progress));
                    }
                }

                if (cancellation.IsCancellationRequested)
                {
                    File.Delete(partialPath);
                    return;
                }
                // File.Move fails when the target exists, so an earlier download of the same name
                // goes first; deleting a missing file does nothing.
                File.Delete(setupPath);
                File.Move(partialPath, setupPath);
                LastDownloaded_SetupPath = setupPath;
            }
            catch (Exception)
            {
                File.Delete(partialPath);
                // A failure caused by cancelling reports nothing, like a clean cancel.
                if (!cancellation.IsCancellationRequested)
                    CallBack(context, errorCallback);
                return;
            }
            // Outside the try, so an exception from the completion callback neither deletes the
            // finished file nor raises the error callback.
            CallBack(context, () => completedCallback(setupPath));
        }
        #endregion
    }
}
