/*
 * View contract for showing a version check and reporting its final status.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpdateVersionCheckView
    {
        void ShowView();
        void UpdateView(UpdateVersionServiceStatus status);
    }
}
