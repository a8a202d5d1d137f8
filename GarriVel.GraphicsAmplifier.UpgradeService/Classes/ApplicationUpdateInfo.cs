using System.Collections.ObjectModel;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Update information class of application
    /// </summary>
    public class ApplicationUpdateInfo
    {
        #region Properties

        /// <summary>
        /// Product Name (of the Application, e.g., "Visual Studio")
        /// </summary>
        public string ApplicationName
        {
            get;
            set;
        }

        /// <summary>
        /// Application Description (e.g., "Create great apps for Windows, Web, iOS, and Android using Visual Studio.")
        /// </summary>
        public string ApplicationDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Hardware specification
        /// </summary>
        public string Model
        {
            get;
            set;
        }

        /// <summary>
        /// Language of applications
        /// </summary>
        public string Culture
        {
            get;
            set;
        }

        /// <summary>
        /// Current application version (old installed version)
        /// </summary>
        public string CurrentVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Retrieve latest application version
        /// </summary>
        public string LatestVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Retrieve download address of the version
        /// </summary>
        public string HttpVersionLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Whether update is available
        /// </summary>
        public bool IsUpdateAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Whether release notes should be visible or not
        /// </summary>
        public bool IsReleaseNotesVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Release Notes/ Description
        /// </summary>
        public ObservableCollection<string> ReleaseNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Check update status
        /// </summary>
        public UpdateVersionServiceStatus UpdateVersionServiceStatus
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Update info constructor
        /// </summary>
        public ApplicationUpdateInfo()
        {
            this.ReleaseNotes = new ObservableCollection<string>();
        }

        #endregion
    }
}
