/*
 * Contract for a download view: Start runs it, and its properties carry the address, target file,
 * error text and image.
 */
using System.ComponentModel;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface DownloadingUpgradeView : INotifyPropertyChanged
    {
        void Start();

        bool CompletedDownload { get; }

        string HttpAddress { get; set; }

        string DownloadedFile { get; set; }

        string DownloadErrorMessage { get; set; }

        string ImagePath { get; set; }
    }
}
