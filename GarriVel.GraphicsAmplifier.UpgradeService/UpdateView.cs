/*
 * Update list view contract: the applications to show, the selected one, an options flag, and a
 * confirmation prompt returning MsgBoxResult.
 */
using CommonTools.Classes.GarriVel.Tools;
using System.Collections.ObjectModel;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpdateView
    {
        bool IsOptionsVisible { get; set; }

        ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos { get; set; }
        ApplicationUpdateInfo ApplicationUpdateInfoSelected { get; set; }

        MsgBoxResult ShowDetailsAndConfirmUpdate();
    }
}
