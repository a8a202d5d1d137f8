/*
 * Two test doubles for the upgrade processes. One is a download controller that only records the
 * location it was asked to start. The other is an update view that answers the confirmation with a
 * preset result and records that it was asked. Neither one downloads anything or shows a window.
 */
using System.Collections.ObjectModel;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;

namespace GarriVel.GraphicsAmplifier.Tests
{
    internal class RecordingDownloadController : DownloadController
    {
        public string StartedLocation { get; private set; }

        public void Start(string httpVersionLocation, string destinationPath)
        {
            // destinationPath is ignored. StartedLocation stays null until Start is called, which
            // is how tests detect that nothing was downloaded.
            StartedLocation = httpVersionLocation;
        }

        public string DownloadedFile
        {
            get { return null; }
        }
    }

    internal class AnsweringUpdateView : UpdateView
    {
        public MsgBoxResult Answer { get; set; }

        public bool WasAsked { get; private set; }

        public bool IsOptionsVisible { get; set; }

        public ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos { get; set; }

        public ApplicationUpdateInfo ApplicationUpdateInfoSelected { get; set; }

        public MsgBoxResult ShowDetailsAndConfirmUpdate()
        {
            WasAsked = true;
            // Selects the first entry, so the caller must fill ApplicationUpdateInfos with at
            // least one item, or this throws.
            ApplicationUpdateInfoSelected = ApplicationUpdateInfos[0];
            return Answer;
        }
    }
}
