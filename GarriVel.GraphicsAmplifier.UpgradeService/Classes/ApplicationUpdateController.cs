using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;
using CommonTools.Classes;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Provides signature and handles to retrieve and mpdify UpdateController information, methods and properties to Update Process
    /// </summary>
    public class ApplicationUpdateController : UpdateController
    {
        #region Properties

        /// <summary>
        /// Checks updates constantly if true, otherwise check updates periodically
        /// </summary>
        public bool AlwaysCheckUpdates
        {
            get; set;
        }

        /// <summary>
        /// Whether Update View window is visible
        /// </summary>
        public bool IsViewVisible
        {
            get; set;
        }

        /// <summary>
        /// Whether Update options/configuration window is visible
        /// </summary>
        public bool IsOptionsVisible
        {
            get; set;
        }

        /// <summary>
        /// Retrieve automatic update process, built at first use from the flags above
        /// </summary>
        public UpgradeProcess AutoUpdateProcess
        {
            get
            {
                return autoUpdateProcess ?? (autoUpdateProcess = NewAutoUpdateProcess());
            }
        }

        private UpgradeProcess autoUpdateProcess;

        private readonly string destPath = Path.GetTempPath();

        #endregion

        #region Constructors

        /// <summary>
        /// Auto Update controller constructor
        /// </summary>
        public ApplicationUpdateController()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set current UI culture to UpdateView good multilanguage display
        /// </summary>
        public void SetupCulture()
        {
            Thread.CurrentThread.CurrentUICulture = UICulture.Current;
        }

        /// <summary>
        /// Retrieve instance of automatic process for checking new versions
        /// </summary>
        /// <returns></returns>
        public UpgradeProcess NewAutoUpdateProcess()
        {
            var applicationUpdateInfos = ObjectFactory.FindAvailableApplicationUpdateInfos();
            return ObjectFactory.NewAutoUpgradeProcess(applicationUpdateInfos, destPath, AlwaysCheckUpdates, IsViewVisible, IsOptionsVisible);
        }

        /// <summary>
        /// Whether available update exists and accepted by user
        /// </summary>
        /// <returns></returns>
        public bool IsAvailableUpdate()
        {
            return (AutoUpdateProcess.AlwaysCheckUpdates
                 || AutoUpdateProcess.IsTimeToCheckNewVersion) && AutoUpdateProcess.ExistsNewVersion;
        }

        /// <summary>
        /// Whether available update exists and was accepted by user
        /// </summary>
        /// <returns></returns>
        public bool IsAvailableAcceptedAutomaticUpdate()
        {
            AutoUpdateProcess.Execute();
            string downloadedFile = AutoUpdateProcess.DownloadedFile;
            if (UpdateWasDownloaded(downloadedFile))
            {
                LaunchUpdate(downloadedFile);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Launch downloaded file
        /// </summary>
        /// <param name="downloadedFile"></param>
        public void LaunchUpdate(string downloadedFile)
        {
            var info = new ProcessStartInfo(downloadedFile) {
                CreateNoWindow = false,
                WindowStyle = ProcessWindowStyle.Minimized
            };
            Process.Start(info);
        }

        /// <summary>
        /// Whether update was downloaded and exists in the path
        /// </summary>
        /// <param name="downloadedFile"></param>
        /// <returns></returns>
        public bool UpdateWasDownloaded(string downloadedFile)
        {
            return !String.IsNullOrEmpty(downloadedFile) && File.Exists(downloadedFile);
        }

        #endregion
    }
}
