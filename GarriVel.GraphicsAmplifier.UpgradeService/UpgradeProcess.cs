using System.Collections.ObjectModel;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    public interface UpgradeProcess
    {
        ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos { set; get; }

        string DestinationPath { get; }

        string DownloadedFile { get; }

        bool IsTimeToCheckNewVersion { get; }

        bool AlwaysCheckUpdates { get; }

        /// <summary>
        ///     Ao executar o processo de update, verifica se existe alguma nova versão.
        /// </summary>
        bool ExistsNewVersion { get; }

        /// <summary>
        ///     Executar processo de update.
        /// </summary>
        void Execute();
    }
}
