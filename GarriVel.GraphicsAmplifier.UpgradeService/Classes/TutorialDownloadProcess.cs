using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;
using GarriVel.GraphicsAmplifier.UpgradeService.Helpers;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Provides signature and handles to retrieve and mpdify UpdateController information, methods and properties
    /// tailored to tutorial downloads
    /// </summary>
    public class TutorialDownloadProcess : UpgradeProcess
    {
        #region Properties

        /// <summary>
        /// List of application information to retrieve update status and controls
        /// </summary>
        public ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos
        {
            get; set;
        }

        /// <summary>
        /// Destionation path to download file
        /// </summary>
        public string DestinationPath 
        {
            get; set;
        }

        /// <summary>
        /// Retrieve downloaded file, if it isn't terminated return null
        /// </summary>
        public string DownloadedFile
        {
            get
            {
                return DownloadController.DownloadedFile;
            }
        }

        /// <summary>
        /// Checks updates constantly if true, otherwise check updates periodically
        /// </summary>
        public bool AlwaysCheckUpdates
        {
            get;
            set;
        }

        /// <summary>
        /// Controller of checking new versions
        /// </summary>
        public UpdateVersionService UpdateVersionService
        {
            get;
            set;
        }

        /// <summary>
        /// For handling file download
        /// </summary>
        public DownloadController DownloadController 
        {
            get; set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Downloads the tutorial when available, otherwise shows a failure message
        /// </summary>
        public void Execute()
        {
            if (ExistsNewVersion)
            {
                AttemptDownload();
                return;
            }

            MsgBox.Show(Resources.ApplicationName
                        , Resources.TutorialDownloadProcessFailed
                        , MsgBoxIcon.Warning);
        }

        /// <summary>
        /// Check and execute download
        /// </summary>
        public void AttemptDownload()
        {
            if (ApplicationUpdateInfos != null && ApplicationUpdateInfos.Count > 0)
            {
                DownloadController.Start(ApplicationUpdateInfos[0].HttpVersionLocation, DestinationPath);
            }
        }

        /// <summary>
        /// Whether a new version was found
        /// </summary>
        public bool ExistsNewVersion
        {
            get
            {
                UpdateVersionService.HasNewVersion(ApplicationUpdateInfos);
                return ApplicationUpdateInfos.Any(x => x.UpdateVersionServiceStatus == UpdateVersionServiceStatus.NewVersionFound);
            }
        }

        /// <summary>
        /// Returns whether should show new update or not. Always true
        /// </summary>
        public bool IsTimeToCheckNewVersion
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
