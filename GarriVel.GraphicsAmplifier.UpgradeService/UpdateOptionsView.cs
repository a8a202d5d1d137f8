/*
 * Options dialog contract: an auto-check flag, its UpdateController, and ShowView returning a
 * nullable result.
 */
using CommonTools.Classes.GarriVel.Tools;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpdateOptionsView
    {
        bool AutoCheck { set; get; }

        UpdateController UpdateController { set; get; }

        bool? ShowView();
    }
}
