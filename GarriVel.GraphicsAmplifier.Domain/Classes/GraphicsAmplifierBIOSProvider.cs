/*
 * Keeps a snapshot of the BIOS docking report as bit flags, along with the graphics mode, and
 * refreshes both on demand through the remote wrapper. The flag properties read only the snapshot,
 * so they stay false, and MState stays Unknown, until RefreshDockingReport runs.
 */
using GarriVel.GraphicsAmplifier.Domain.Enums;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// Docking report of the BIOS, read through the wrapper that the Windows service hosts
    /// </summary>
    public class GraphicsAmplifierBIOSProvider
    {
        /// <summary>
        /// Bit masks of the docking report; for example, a report of 5 means connected with a
        /// supported card type.
        /// </summary>
        private const int Connected = 1;
        private const int Present = 2;
        private const int CardTypeSupported = 4;
        private const int SurpriseRemoval = 8;
        private const int UndockRequest = 16;

        private int dockingReport;

        public GraphicsAmplifierBiosSupportAPIWrapper BiosSupportAPI { get; set; }

        public bool IsConnected
        {
            get { return (this.dockingReport & Connected) != 0; }
        }

        public bool IsPresent
        {
            get { return (this.dockingReport & Present) != 0; }
        }

        public bool IsCardTypeSupported
        {
            get { return (this.dockingReport & CardTypeSupported) != 0; }
        }

        public bool IsSurpriseRemovalSet
        {
            get { return (this.dockingReport & SurpriseRemoval) != 0; }
        }

        public bool IsUndockRequestSet
        {
            get { return (this.dockingReport & UndockRequest) != 0; }
        }

        public GraphicsAmplifierMState MState { get; private set; }

        public void RefreshDockingReport()
        {
            this.dockingReport = this.BiosSupportAPI.ReadDockingReport();
            // Any number is cast, so a mode other than 0 or 1 gives an enum value with no name.
            this.MState = (GraphicsAmplifierMState)this.BiosSupportAPI.ReadMState();
        }

        public void ReadyToUndock()
        {
            this.BiosSupportAPI.ReadyToUndock();
        }

        /// <summary>
        /// Whether the amplifier was connected or disconnected since the last refreshed docking report
        /// </summary>
        public bool IsGraphicsAmplifierConnectionStatusChanged()
        {
            // Compares a fresh report with the snapshot without storing it. A snapshot of 3 and a
            // fresh report of 2 XOR to 1, so the Connected bit changed, and this keeps returning
            // true until the next refresh.
            return ((this.BiosSupportAPI.ReadDockingReport() ^ this.dockingReport) & Connected) != 0;
        }
    }
}
