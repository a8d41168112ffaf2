/*
 * Hosts the main ribbon window. On construction it puts the assembly version in the title,
 * maximizes the window, shows the start page and begins an update check. The check is a chain of
 * events: DownloadWebFile fetches the file at the configured update URL, and its completion hands
 * the saved path and current version to UpdateChecker. A positive answer shows the
 * cwUpdateAvailable dialog, and confirming it passes the same UpdateChecker to UpdateDownloader.
 * showStatus goes through the Dispatcher, so any step in this chain can report status.
 */
using Newtonsoft.Json.Linq;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using selridex.update.application;
using System.Windows.Threading;
using selridex.Properties;
using selridex.pages;
using acz_utils.Helpers;

namespace selridex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {

        /// <summary>
        /// Kept as a field because the completion handler reads its ResultFilePath after the
        /// download finishes.
        /// </summary>
        private DownloadWebFile downloadJsonFile;
        private readonly BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        /// <summary>
        /// Set only after a successful download; btnUpdateOk_Click reuses it to build the
        /// downloader.
        /// </summary>
        private UpdateChecker updateChecker;
        

        public MainWindow()
        {
            InitializeComponent();
            UstawTytulAplikacji();
            WindowState = WindowState.Maximized;
            WyswietlDomyslnaStrone();
            startDownloadUpdateJsonFile();
            
        }

        private void startDownloadUpdateJsonFile()
        {
            
            showStatus("Checking application update ...", "", true);
            string updateUrl = Properties.Settings.Default.ApplicationUpdateUrl;
            // Written after showStatus, which sets the path label to an empty string and would
            // otherwise hide the URL.
            lblStatusBarPath.Text = updateUrl;
            downloadJsonFile = new DownloadWebFile(updateUrl);
            downloadJsonFile.OnDownloadProgressChanged += update_OnDownloadProgressChanged;
            downloadJsonFile.OnDownloadFileCompleted += downloadJsonFile_OnDownloadFileCompleted;
            downloadJsonFile.start();
        }

        void downloadJsonFile_OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // This interim text stays only on the success path, until UpdateChecker reports; the
            // cancelled and error branches replace it at once and zero the progress bar.
            showStatus(Properties.Tr.MainWindow_CheckingApplicationStatus, "", false);

            if (e.Cancelled)
            {
                showStatus(Properties.Tr.MainWindow_OperationCanceled, "", true);
            }
            else
            {
                if (e.Error != null)
                {
                    showStatus(Properties.Tr.MainWindow_UpdateSiteUnavailable, "", true);
                }
                else
                {
                    string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    // UpdateChecker gets the downloaded file's path and this version string, and
                    // its OnUpdateNeeded event carries the verdict back.
                    updateChecker = new UpdateChecker(downloadJsonFile.ResultFilePath, currentVersion);
                    updateChecker.OnUpdateNeeded += updateChecker_OnUpdateNeeded;
                    updateChecker.start();
                }
            }

        }

        private void updateChecker_OnUpdateNeeded(bool isUpdateNeeded)
        {
            if (isUpdateNeeded)
            {
                showStatus(Properties.Tr.MainWindow_NewVersionApplicationAvailable, "", true);
                // Shown through the Dispatcher because this handler is raised by UpdateChecker and
                // may not run on the UI thread.
                Dispatcher.Invoke(() => cwUpdateAvailable.Visibility = Visibility.Visible);
            }
            else
            {
                showStatus(Properties.Tr.MainWindow_NoApplicationUpdataAvailable, "", true);
            }

        }

        private void update_OnDownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Each label update is a separate synchronous Dispatcher.Invoke, so a caller on any thread
        /// waits until the UI thread has applied it; passing false leaves the progress bar where it
        /// is.
        /// </summary>
        public void showStatus(string message, string path, bool resetProgressBar)
        {
            Dispatcher.Invoke(new Action(() => lblStatusBarDescription.Text = message));
            Dispatcher.Invoke(new Action(() => lblStatusBarPath.Text = path));
            if (resetProgressBar)
            {
                Dispatcher.Invoke(() => progressBar.Value = 0);
            }
        }


        private void UstawTytulAplikacji()
        {
            string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Title += Properties.Tr.MainWindow_VersionTitle + currentVersion;
        }

        private void WyswietlDomyslnaStrone()
        {
            setFrmMainContent(new StartPage());
        }

        public void setFrmMainContent(Page _page)
        {
            this.frmMain.Content = _page;
        }

        private void btnUpdateCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the dialog; nothing is downloaded and no new check is started.
            cwUpdateAvailable.Visibility = Visibility.Hidden;
        }

        private void btnUpdateOk_Click(object sender, RoutedEventArgs e)
        {
            // updateChecker is set before the dialog can be shown, because only
            // OnUpdateNeeded(true) makes cwUpdateAvailable visible.
            UpdateDownloader updateDownloader = new UpdateDownloader(updateChecker);
            updateDownloader.OnRunWorkerCompleted += updateDownloader_OnRunWorkerCompleted;
            cwUpdateAvailable.Visibility = Visibility.Hidden;
            // Zeroed directly because this click handler already runs on the UI thread.
            progressBar.Value = 0;
            showStatus(Properties.Tr.MainWindow_DownloadingApplicationUpdate, "", false);
            updateDownloader.start();
        }

        private void updateDownloader_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The application closes only once the update has been started; a failed download or
            // hash is shown and the application stays open.
            if (e.Error != null)
            {
                App.ShowException(e.Error);
            }
            else
            {
                Application.Current.Shutdown();
            }
        }
    }
}
