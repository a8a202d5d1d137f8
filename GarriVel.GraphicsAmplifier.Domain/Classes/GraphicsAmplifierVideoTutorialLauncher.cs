/*
 * Asks the update service for the undocking tutorial as if it were an application, downloads it to
 * the temp folder and opens the file with its associated program.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using CommonTools.Classes;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;
using UpgradeObjectFactory = GarriVel.GraphicsAmplifier.UpgradeService.Classes.ObjectFactory;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// Downloads the undocking video tutorial through the update service and opens it
    /// </summary>
    public class GraphicsAmplifierVideoTutorialLauncher
    {
        private const string TutorialName = "GraphicsAmplifierUndockingVideoTutorial";

        public void LaunchTutorial()
        {
            var applicationUpdateInfos = new ObservableCollection<ApplicationUpdateInfo>
            {
                new ApplicationUpdateInfo
                {
                    // Without a model from the BIOS, the request asks for All models; the culture
                    // is the current UI culture.
                    ApplicationName = TutorialName,
                    CurrentVersion = "0.0.0",
                    Model = SysInfoAPIClass.ReadPCModel() ?? "All",
                    Culture = CultureInfo.CurrentUICulture.Name
                }
            };

            var tutorialDownloadProcess = UpgradeObjectFactory.NewTutorialDownloadProcess(applicationUpdateInfos, Path.GetTempPath(), false);
            tutorialDownloadProcess.Execute();

            // Nothing opens when no file was downloaded.
            if (tutorialDownloadProcess.DownloadedFile != null)
            {
                Process.Start(tutorialDownloadProcess.DownloadedFile);
            }
        }
    }
}
