/*
 * Version-check contract: HasNewVersion checks a collection of applications,
 * IsTimeToCheckNewVersion decides whether a check is due, and IsViewVisible controls view updates.
 */
using System.Collections.ObjectModel;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpdateVersionService : UpdateVersionCheckView
    {
        bool IsViewVisible { set; get; }

        void HasNewVersion(ObservableCollection<GarriVel.GraphicsAmplifier.UpgradeService.Classes.ApplicationUpdateInfo> applicationUpdateInfos);

        bool IsTimeToCheckNewVersion();
    }
}
