/*
 * Modal prompt that shows the restart-needed message from resources with an information icon. The
 * caller reads DialogResult: true means restart now and false means later. The window can be
 * dragged by pressing on any free area.
 */
using System.Windows;
using System.Windows.Input;

using CommonTools.Classes;

using GarriVel.GraphicsAmplifier.ServiceController.Properties;

namespace GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml
{
	/// <summary>
	/// Interaction logic for RestartNowOrLaterDialog.xaml
	/// </summary>
	public partial class RestartNowOrLaterDialog
	{
		/// <summary>
		/// Registered under "Message" so the XAML can bind to it, and the constructor fills it from
		/// resources.
		/// </summary>
		private static readonly DependencyProperty messageProperty = DependencyProperty.Register("Message", typeof(string), typeof(RestartNowOrLaterDialog));

		public string Message {
			get { return (string)GetValue(messageProperty); }
			set { SetValue(messageProperty, value); }
		}

		public RestartNowOrLaterDialog()
		{
			InitializeComponent();
            Message = Properties.Resources.SystemDockEventRestartNeeded;

			this.imageIcon.Source = SystemIconLoader.Information;
		}

		public void Refresh()
		{
			
		}

		// ReSharper disable InconsistentNaming
		private void buttonRestartNow_Click(object sender, RoutedEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			// Setting DialogResult is only allowed when the window was opened with ShowDialog,
			// which then returns this value.
			this.DialogResult = true;

			Close();
		}

		// ReSharper disable InconsistentNaming
		private void buttonRestartLater_Click(object sender, RoutedEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			this.DialogResult = false;

			Close();
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			DragMove();
		}
	}
}
