using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarriVel.GraphicsAmplifier.UpgradeService.Helpers;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;
using System.ComponentModel;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Provides signature and handles to retrieve and mpdify UpdateController information, methods and properties
    /// tailored to automatic upgrades
    /// </summary>
    public class AutoUpgradeProcess : UpgradeProcess
    {
        #region Fields

        private bool existsNewVersion = false;
        private bool wasAlreadyClosed;
        private string httpVersionLocation;

        #endregion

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
        /// Component of Update View which is responsable for showing
        /// Update window and requests user permission to start download of
        /// update packages
        /// </summary>
        public UpdateView UpdateVersionView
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
        /// Main method of Upgrade engine for automatic upgrade
        /// </summary>
        public void Execute()
        {
            try
            {
                if (existsNewVersion || ExistsNewVersion)
                {
                    AttemptUpdate();                    
                }
            }
            finally
            {
                existsNewVersion = false;
            }
        }

        /// <summary>
        /// Check and execute update
        /// </summary>
        public void AttemptUpdate()
        {
            if (UserAcceptsUpdate && !string.IsNullOrEmpty(httpVersionLocation))
            {
                DownloadController.Start(httpVersionLocation, DestinationPath);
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
        /// Returns whether should show new update or not
        /// </summary>
        public bool IsTimeToCheckNewVersion
        {
            get
            {
                return UpdateVersionService.IsTimeToCheckNewVersion();
            }
        }

        /// <summary>
        /// Whether the download should start depending on user acceptance
        /// </summary>
        public virtual bool UserAcceptsUpdate
        {
            get
            {
                return AskUserIfAcceptsUpdate();
            }
        }

        /// <summary>
        /// Show UI and retrieve user response
        /// </summary>
        /// <returns></returns>
        public bool AskUserIfAcceptsUpdate()
        {
            if (UpdateVersionView == null)
            {
                return false;
            }
            if (wasAlreadyClosed)
            {
                UpdateVersionView = ObjectFactory.NewUpdateVersionView(UpdateVersionView.IsOptionsVisible);
            }
            this.httpVersionLocation = string.Empty;

            UpdateVersionView.ApplicationUpdateInfos = ApplicationUpdateInfos
                                                    .Where(x => x.UpdateVersionServiceStatus == UpdateVersionServiceStatus.NewVersionFound)
                                                    .ToObservableCollection();
            var result = UpdateVersionView.ShowDetailsAndConfirmUpdate() == MsgBoxResult.Yes;
            if (result && UpdateVersionView.ApplicationUpdateInfoSelected != null)
            {
                this.httpVersionLocation = UpdateVersionView.ApplicationUpdateInfoSelected.HttpVersionLocation;
            }
            wasAlreadyClosed = true;
            return result;
        }

        #endregion
    }
}
