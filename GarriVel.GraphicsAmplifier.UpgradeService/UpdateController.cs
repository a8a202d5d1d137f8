/*
 * Contract for coordinating updates: check-policy flags, culture setup, detecting available or
 * accepted automatic updates, creating an UpgradeProcess, and launching or verifying a downloaded
 * file.
 */
using System.Windows;
using GarriVel.GraphicsAmplifier.UpgradeService.Views;
using CommonTools;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpdateController
    {
        bool AlwaysCheckUpdates { set; get; }
        bool IsViewVisible { set; get; }

        bool IsOptionsVisible { set; get; }

        UpgradeProcess NewAutoUpdateProcess();

        void SetupCulture();

        bool IsAvailableUpdate();

        bool IsAvailableAcceptedAutomaticUpdate();

        void LaunchUpdate(string downloadedFile);

        bool UpdateWasDownloaded(string downloadedFile);
    }
}
