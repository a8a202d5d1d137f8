using GarriVel.GraphicsAmplifier.UpgradeService.Properties;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Provides signature and handles to retrieve and mpdify DownloadController information, methods and properties
    /// tailored to CommandCenter 
    /// </summary>
    public class CommandCenterDownloadController : DownloadController
    {
        #region Properties

        /// <summary>
        /// Component of Update View which is responsable for showing
        /// Update window and handles download interactions
        /// </summary>
        public DownloadingUpgradeView DownloadingUpgradeView
        {
            get; set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Setup variables and start download
        /// </summary>
        /// <param name="httpVersionLocation"></param>
        /// <param name="destinationPath"></param>
        public void Start(string httpVersionLocation, string destinationPath)
        {
            DownloadingUpgradeView.DownloadedFile = string.Format("{0}\\{1}", destinationPath, "CommandCenterSetupSetup.exe");
            DownloadingUpgradeView.HttpAddress = httpVersionLocation;
            DownloadingUpgradeView.DownloadErrorMessage = Resources.DownloadProcessFailed;
            DownloadingUpgradeView.ImagePath = @"..\Media\SplashScreen.bmp";
            DownloadingUpgradeView.Start();
        }

        /// <summary>
        /// Retrieve downloaded file
        /// </summary>
        public string DownloadedFile
        {
            get
            {
                if (!DownloadingUpgradeView.CompletedDownload)
                {
                    return null;
                }

                return DownloadingUpgradeView.DownloadedFile;
            }
        }

        #endregion
    }
}
