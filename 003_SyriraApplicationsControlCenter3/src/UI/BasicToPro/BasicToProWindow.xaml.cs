/*
 * Offers an upgrade from the basic to the professional edition through one cached dialog that
 * downloads the professional setup file and then launches it. CreateAndShowWindow builds and wires
 * the window once and reuses it afterwards, because closing the window only hides it. The Try
 * button runs UpgradeToPro, which gets a URL and downloads on a pool thread while progress updates
 * are sent back to the UI thread. On success HandleCompleted stores DownloadedPath and swaps the
 * Try button for the Install button, which passes that path to the setup launcher. A missing URL
 * or a failed download leads to a dialog pointing to the website.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Extensions;
using Syrira.Applications.TelneRen2.Artifacts;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Applications.ControlCenter3.UI.Controllers.E_Preferences.E_General;
using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.BasicToPro
{
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public partial class BasicToProWindow
    {
        /// <summary>
        /// Set only in HandleCompleted, which also makes the Install button visible, so the path is
        /// filled in before RunSetupFile can be triggered from that button.
        /// </summary>
        public string DownloadedPath { get; set; }

        //--------------------------------------------------------------------------------------------------------------
        // Instance Members
        //--------------------------------------------------------------------------------------------------------------
        private static BasicToProWindow CachedWindow { get; set; }
        /// <summary>
        /// CreateAndShowWindow reassigns this on every call, but WireEvents subscribes to its
        /// Closed event once per instance, so the download cancellation is tied to the main window
        /// passed on the first call.
        /// </summary>
        private MainWindow MainWindow { get; set; }
        //--------------------------------------------------------------------------------------------------------------
        // Ctor
        //--------------------------------------------------------------------------------------------------------------
        public BasicToProWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run once per instance, because each run adds another set of handlers; a second run
        /// would start two downloads per Try click. CreateAndShowWindow calls it only when it
        /// creates the cached window.
        /// </summary>
        private void WireEvents()
        {
            this.UpdateWindowBordersBasedOnActivation();
            this.CloseWindowBasedOnPressingTriggerKeys();

            // Window corner X button
            CornerXButton.Click += ( s, a ) =>
            {
                this.Hide();
            };

            // Intercept of closing (when clicking the X, or Alt-F4)
            this.Closing += ( sender, args ) =>
            {
                // Cancelling keeps the cached instance alive, since a closed WPF window cannot be
                // shown again; hiding still ends the blocking ShowDialog call in
                // CreateAndShowWindow.
                args.Cancel = true;
                this.Hide();
            };

            // On main window closed, finish all tasks
            this.MainWindow.Closed += ( sender, args ) =>
            {
                // Hiding the window does not stop a download that is already running, so the
                // download is cancelled only when the main window closes.
                SetupFileDownloaderManager.Instance.CancelActiveDownload();
            };

            // Try button
            TrySyriraProButton.Click += ( sender, args ) =>
            {
                UpgradeToPro();
            };

            // Install button
            InstallSyriraProButton.Click += ( sender, args ) =>
            {
                RunSetupFile();
            };

            // Learn more
            LearnMoreButton.Click += ( sender, args ) =>
            {
                Hide();
                SyriraWebpageLauncher.Instance.OpenSyriraWebpage( SyriraWebpage.Pricing );
            };
        }
        private void RunSetupFile()
        {
            this.Hide();
            // The window is hidden before the setup file is launched; DownloadedPath comes from
            // the last successful download.
            SyriraExecutableLauncher.Instance.LaunchSyriraSetupFile( this.DownloadedPath );
        }

        //--------------------------------------------------------------------------------------------------------------
        // Functions
        //--------------------------------------------------------------------------------------------------------------
        public static void CreateAndShowWindow( MainWindow main )
        {
            // The first call builds and wires the window, and later calls reuse it with its state
            // intact; for example, after a finished download the Install button is still showing.
            if ( CachedWindow == null )
            {
                CachedWindow = new BasicToProWindow { MainWindow = main };
                CachedWindow.WireEvents();
            }

            CachedWindow.MainWindow = main;
            // Blocks the caller until the window is hidden, whether by the corner X, an
            // intercepted close, Learn more, Install or the error dialog action.
            CachedWindow.ShowDialog();
        }

        private void UpgradeToPro()
        {
            // Show the progress bar only, no actions allowed while downloading
            ProgressBar.Value = 0;
            // Resetting to 0 means a retry after an error does not start from the value left by
            // the previous attempt.
            ProgressBar.Visibility = Visibility.Visible;

            // Start downloading using the progress bar
            InlineProgressManager.Create( window: this,
                                          button: TrySyriraProButton,
                                          buttonTextBlock: TrySyriraProButton_TextBlock,
                                          originalButtonText: "Downloading" )
                                 .ThreadPoolExecute( () =>
                 {
                     // Fetch path
                     var source = DownloaderServices.ProVersionUrl();
                     // A null or empty URL ends the attempt before any download starts.
                     // HandleErrors goes through CrossThreadExecute because this delegate runs
                     // through ThreadPoolExecute, and returning here also skips the wait loop.
                     if ( source.IsNullOrEmpty() )
                     {
                         this.CrossThreadExecute( HandleErrors );
                         return;
                     }

                     // Clear flags
                     var completed = false;

                     // Download in the background
                     SetupFileDownloaderManager
                         .Instance
                         .Async_DownloadSyriraVersion( url: source,
                                                         progressCallback: (p) =>
                                                         {
                                                             // While waiting for the download to complete, update progress bar

                                                             // Update progress bar
                                                             this.CrossThreadExecute( () =>
                                                             {
                                                                 // p reports sizes in KiB; the cast to double means
                                                                 // Percent is called on a floating value of the
                                                                 // downloaded size, with the total size as its
                                                                 // argument.
                                                                 ProgressBar.Value = ( (double)p.AlreadyDownloadedSizeInKiB ).Percent( p.TotalDownloadSizeInKiB );
                                                             } );
                                                         },
                                                         completedCallback: ( path ) =>
                                                         {
                                                             // Both the completion and error callbacks set
                                                             // completed, so the wait loop below ends on success
                                                             // and on failure alike.
                                                             completed = true;
                                                             this.CrossThreadExecute( () => HandleCompleted( path ) );
                                                         },
                                                         errorCallback: () =>
                                                         {
                                                             completed = true;
                                                             // The loop below checks completed once per second,
                                                             // so the ThreadPoolExecute delegate does not return
                                                             // until one of the callbacks has fired; it finishes
                                                             // up to about a second after that.
                                                             this.CrossThreadExecute( HandleErrors );
                                                         } );

                     // Wait until downloading finished (busy loop)
                     while ( !completed ) Thread.Sleep( TimeSpan.FromSeconds( 1 ) );
                 } );
        }
        /// <summary>
        /// Reached on the UI thread through CrossThreadExecute from the completion callback; path
        /// is the downloaded setup file that the Install button will launch.
        /// </summary>
        private void HandleCompleted( string path )
        {
            this.DownloadedPath = path;

            // Hide the progress bar
            ProgressBar.Visibility = Visibility.Hidden;

            // Show/Hide buttons
            TrySyriraProButton.Visibility = Visibility.Collapsed;
            // Once Try is collapsed and Install is shown, this window cannot start another
            // download, and because the window is cached it keeps this state on later openings.
            InstallSyriraProButton.Visibility = Visibility.Visible;

            // Show this window again (in case the user is away)
            this.BringToFront();
        }
        /// <summary>
        /// Runs on the UI thread when the URL is missing or the download reports an error. It hides
        /// the progress bar and offers the homepage through a dialog, with no automatic retry.
        /// </summary>
        private void HandleErrors( )
        {
            // Allow another try
            ProgressBar.Visibility = Visibility.Hidden;
            
            // And give instructions
            InfoDialogWindow.CustomAction( message: "Please download Syrira Professional from the official website",
                                           actionLabel: "Download Syrira Professional",
                                           action: () =>
                                           {
                                               SyriraWebpageLauncher.Instance.OpenSyriraWebpage( SyriraWebpage.Homepage );
                                               this.Hide();
                                           } );
        }

        public static void CreateAndShow( MainWindow main ) { }
    }
}
