/*
 * Downloads a URL to a file and returns whether the download succeeded.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface WebClientWrapper
    {
        bool DownloadFile(string httpAddress, string destinationFileName);
    }
}
