/*
 * Shows a modal progress window while an update check runs, with its Close button disabled.
 * UpdateView stops the indeterminate bar. For "latest version" or "check failed" it shows a
 * message and enables Close. For "new version found" it closes the window so the next step can
 * follow.
 */
#region "Namespaces"

using System.Windows;
using System.Windows.Controls;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;
using CommonTools;

#endregion

namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
    /// <summary>
    /// Interaction logic for UpdateVersionCheckViewDlg.xaml
    /// </summary>
    public partial class UpdateVersionCheckViewDlg : FXWindow, UpdateVersionCheckView
    {
        #region Properties

        public Window ParentWindow { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Public Constructor
        /// </summary>
        public UpdateVersionCheckViewDlg()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Close stays disabled until UpdateView gets a final status, so the user cannot leave
        /// during the check.
        /// </summary>
        public void ShowView()
        {
          buttonClose.IsEnabled = false;
          ShowDialog();
        }

        /// <summary>
        /// Any other status stops the bar, but leaves the text and the disabled Close button as
        /// they are.
        /// </summary>
        public void UpdateView(UpdateVersionServiceStatus status)
        {
            progressBarUpdateChecking.IsIndeterminate = false;
            switch(status)
            {
                case UpdateVersionServiceStatus.LatestVersionPresent:
                    textStatus.Text = Properties.Resources.NoUpdatesFound;
					buttonClose.IsEnabled = true;
					break;
				case UpdateVersionServiceStatus.VersionCheckFailed:
                    textStatus.Text = Properties.Resources.CheckingUpdateFailed;
					buttonClose.IsEnabled = true;
					break;
				case UpdateVersionServiceStatus.NewVersionFound:
					Close();
					break;
				default:
					break;
			}
		}

        #endregion

		private void buttonClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

    }
}
