/*
 * Outcome of a version check, stored per application and sent to the view.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public enum UpdateVersionServiceStatus
    {
        NewVersionFound,
        LatestVersionPresent,
        VersionCheckFailed
    }
}
