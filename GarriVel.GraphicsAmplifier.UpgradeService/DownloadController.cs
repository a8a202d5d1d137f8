/*
 * Downloads from an HTTP location to a path and reports the file.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface DownloadController
    {
        void Start(string httpVersionLocation, string destinationPath);
        string DownloadedFile { get; }
    }
}
