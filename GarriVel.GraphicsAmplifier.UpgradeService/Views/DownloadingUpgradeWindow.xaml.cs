/*
 * A modal window that downloads one file on a separate thread while a BackgroundWorker animates a
 * progress bar, then closes itself. Start shows the dialog, and once the window has loaded,
 * startWorkerThreads launches the progress worker and the download thread. The download thread
 * calls WebClientWrapper.DownloadFile with HttpAddress and DownloadedFile. The two threads share
 * finishDownloading: the download thread sets it when it ends, which stops the progress loop, and
 * the loop's completion handler updates the label and schedules the close. After confirmation,
 * Cancel stops both threads, and CompletedDownload reports success once the download has both
 * succeeded and finished.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonTools;
using System.Threading;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
    /// <summary>
    /// Interaction logic for DownloadingUpgradeWindow.xaml
    /// </summary>
    public partial class DownloadingUpgradeWindow : FXWindow, DownloadingUpgradeView, INotifyPropertyChanged
    {
        #region fields

        BackgroundWorker workerUpdatingProgressBar;
        Thread threadDownloadingFile;
        /// <summary>
        /// Set by the download thread when it ends, whether it succeeded or not; the progress loop
        /// and CompletedDownload read it.
        /// </summary>
        bool finishDownloading;

        #endregion

        #region properties

        public string HttpAddress { get; set; }
        public string DownloadedFile { get; set; }
        public string DownloadErrorMessage { get; set;}

        string imagePath;
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Must be set before the window loads; a null wrapper makes the download throw, which ends
        /// in the error message.
        /// </summary>
        public WebClientWrapper WebClientWrapper { get; set; }

        public bool WasDownloaded { get; private set; }

        /// <summary>
        /// CompletedDownload
        /// </summary>
        public bool CompletedDownload
        {
            get { return WasDownloaded && finishDownloading; }
        }

        #endregion

        #region construction

        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadingUpgradeWindow(string httpAddress, string fileFullName)
            : this()
        {
            // Only the address is checked; fileFullName is stored as given.
            if (httpAddress == null) throw new ArgumentNullException("httpAddress");
            HttpAddress = httpAddress;

            DownloadedFile = fileFullName;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadingUpgradeWindow()
        {
            InitializeComponent();

            buttonCancel.Content = Properties.Resources.Cancel;

            // Empty rather than null until a path is supplied.
            DownloadedFile = string.Empty;
        }

        #endregion

        #region methods

        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
            currentactionlab.Content = Properties.Resources.Downloading;
            // ShowDialog blocks the caller until downloadingStop closes the window.
            ShowDialog();
        }

        void startWorker()
        {
            workerUpdatingProgressBar = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            workerUpdatingProgressBar.DoWork += (s, args) =>
            {
                var worker = s as BackgroundWorker;
                if (worker == null) return;

                int progressBarValue = 0;
                while (!finishDownloading && !worker.CancellationPending)
                {
                    Thread.Sleep(300);
                    // The value is reported before it is incremented, so the bar shows 0, 1, ...
                    // 98 and then stays at 99 until the download finishes.
                    worker.ReportProgress(progressBarValue != 99 ? progressBarValue++ : progressBarValue);
                }

                if (worker.CancellationPending)
                    args.Cancel = true;
            };

            workerUpdatingProgressBar.ProgressChanged += (s, args) =>
            {
                downloadprogressbar.Value = args.ProgressPercentage;
            };

            workerUpdatingProgressBar.RunWorkerCompleted +=
                (s, args) =>
                {
                    downloadprogressbar.Value = 0;
                    // WasDownloaded decides between the complete and terminated labels.
                    currentactionlab.Content = WasDownloaded ? Properties.Resources.DownloadComplete : Properties.Resources.DownloadTerminated;
                    downloadingStop();
                };

            workerUpdatingProgressBar.RunWorkerAsync();
        }

        void startDownloading(object data)
        {
            if (data == null)
                return;

            try
            {
                try
                {
                    WasDownloaded = false;

                    var param = data as string[];
                    // This return still runs the finally below, so the progress loop stops.
                    if (param == null || param.Length < 2)
                        return;

                    if(WebClientWrapper.DownloadFile(param[0], param[1]))
                        WasDownloaded = true;
                }
                finally
                {
                    // Set in finally so the progress loop stops even when DownloadFile throws.
                    finishDownloading = true;
                }
            }
            catch
            { }
            
            // Runs after any exception has been absorbed, so a download that throws shows
            // DownloadErrorMessage just like one that returns false.
            if(!WasDownloaded)
                MsgBox.Show(string.Empty, DownloadErrorMessage, MsgBoxIcon.NONE, MsgBoxButtons.OK);
        }

        void downloadingStop()
        {
            buttonCancel.IsEnabled = false;
            // Closing is delayed by one second so the final label stays visible; the timer stops
            // itself on its first tick.
            var closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            closeTimer.Tick += (s, args) =>
            {
                closeTimer.Stop();
                Close();
            };
            closeTimer.Start();
        }

        void stopAllWorkerThreads()
        {
            // The download thread is only aborted while it is still running.
            if (!finishDownloading && threadDownloadingFile != null)
                threadDownloadingFile.Abort();

            if (workerUpdatingProgressBar != null)
                workerUpdatingProgressBar.CancelAsync();
        }

        void buttonCancelClick(object sender, RoutedEventArgs e)
        {
            if (MsgBox.Show(string.Empty, Properties.Resources.CancellingDowload, MsgBoxIcon.QUESTION, MsgBoxButtons.YesNo, MsgBoxDefaultButton.Button2) != MsgBoxResult.Yes)
                return;

            stopAllWorkerThreads();
            // Cleared after stopping, so the completion handler shows the terminated label.
            WasDownloaded = false;
            downloadingStop();
        }

        void startWorkerThreads()
        {
            startWorker();
            threadDownloadingFile = new Thread(startDownloading);
            // The download thread runs in an STA apartment and may show MsgBox when it ends.
            threadDownloadingFile.SetApartmentState(ApartmentState.STA);
            // startDownloading expects this two-element array: the address first and the
            // destination second.
            threadDownloadingFile.Start(new[] { HttpAddress, DownloadedFile });
        }

        void waitingDownloadWindowLoaded(object sender, RoutedEventArgs e)
        {
            startWorkerThreads();
        }

        #endregion

        #region interfaces implementation

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Skipped when nothing is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion
    }
}
