/*
 * Two-way modal prompt that shows the restart-or-shutdown message from resources. DialogResult
 * true means restart and false means shutdown.
 */
using System.Windows;
using System.Windows.Input;

using CommonTools.Classes;

using GarriVel.GraphicsAmplifier.ServiceController.Properties;

namespace GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml
{
	/// <summary>
	/// Interaction logic for RestartShutdownDialog.xaml
	/// </summary>
	public partial class RestartShutdownDialog
	{
		/// <summary>
		/// Registered under "Message" for XAML binding, and set once in the constructor.
		/// </summary>
		private static readonly DependencyProperty messageProperty = DependencyProperty.Register("Message", typeof(string), typeof(RestartShutdownDialog));

		public string Message {
			get { return (string)GetValue(messageProperty); }
			set { SetValue(messageProperty, value); }
		}

		public RestartShutdownDialog()
		{
			InitializeComponent();
			this.Message = Properties.Resources.SystemUndockEventRestartShutdownOptionsNeeded;
			this.imageIcon.Source = SystemIconLoader.Information;
		}

		public void Refresh()
		{
			
		}

		// ReSharper disable InconsistentNaming
		private void buttonRestart_Click(object sender, RoutedEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			// Setting DialogResult is only allowed when the window was opened with ShowDialog,
			// which then returns this value.
			this.DialogResult = true;

			Close();
		}

		// ReSharper disable InconsistentNaming
		private void buttonShutdown_Click(object sender, RoutedEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			this.DialogResult = false;

			Close();
		}

		/// <summary>
		/// Calls the base handler first, then DragMove, which moves the window while the left
		/// button stays pressed.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			DragMove();
		}
	}
}
