/*
 * Informational dialog about undocking, with a close button and a button that opens a video
 * tutorial through a factory-made launcher. It sets no DialogResult and fills in no message
 * itself.
 */
using System.Windows;
using System.Windows.Input;

using CommonTools.Classes;
using GarriVel.GraphicsAmplifier.Domain.Classes.Factories;

namespace GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml
{
	/// <summary>
	/// Interaction logic for UndockWarningDialog.xaml
	/// </summary>
	public partial class UndockWarningDialog
	{
		private static readonly DependencyProperty messageProperty = DependencyProperty.Register("Message", typeof(string), typeof(UndockWarningDialog));

		/// <summary>
		/// Stays null unless the caller sets it, because the constructor only loads the icon.
		/// </summary>
		public string Message {
			get { return (string)GetValue(messageProperty); }
			set { SetValue(messageProperty, value); }
		}
        
        public UndockWarningDialog()
		{
			InitializeComponent();
            this.imageIcon.Source = SystemIconLoader.Information;
		}

		public void Refresh()
		{
			
		}

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
			Close();
        }

        private void buttonWatchGraphicsAmplifierUndockingVideoTutorial_OnClick(object sender, RoutedEventArgs e)
		{
            var graphicsAmplifierVideoTutorialLauncher = ObjectFactory.NewGraphicsAmplifierVideoTutorialLauncher();
            // Clearing Topmost lets the tutorial appear above this dialog, and the setting is not
            // restored afterwards.
            this.Topmost = false;
            graphicsAmplifierVideoTutorialLauncher.LaunchTutorial();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }
	}
}
