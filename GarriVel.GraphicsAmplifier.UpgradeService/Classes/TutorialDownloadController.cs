using System;
using System.IO;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Provides signature and handles to retrieve and mpdify DownloadController information, methods and properties
    /// tailored to tutorial 
    /// </summary>
    public class TutorialDownloadController : DownloadController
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
            var fileName = string.Empty;
            try
            {
                var uri = new Uri(httpVersionLocation);
                if (uri.IsAbsoluteUri)
                {
                    fileName = Path.GetFileName(uri.AbsolutePath);
                }
            }
            catch
            { }

            if (string.IsNullOrEmpty(fileName))
            {
                MsgBox.Show(Resources.ApplicationName, Resources.TutorialDownloadProcessFailed, MsgBoxIcon.Warning);
                return;
            }

            DownloadingUpgradeView.DownloadedFile = Path.Combine(destinationPath, fileName);
            DownloadingUpgradeView.HttpAddress = httpVersionLocation;
            DownloadingUpgradeView.DownloadErrorMessage = Resources.TutorialDownloadProcessFailed;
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
