using System;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Event arguments of UpdateController
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Whether exists new version
        /// </summary>
        public bool NewUpdateAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// UpdateController instance
        /// </summary>
        public UpdateController UpdateController
        {
            get;
            set;
        }

        #endregion
    }
}
