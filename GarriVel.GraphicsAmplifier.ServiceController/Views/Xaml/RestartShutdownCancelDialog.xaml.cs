/*
 * Three-way modal prompt. Restart and shutdown both end with DialogResult true and are told apart
 * by ButtonRestartClicked, while cancel gives false. Callers should check DialogResult first and
 * read the flag only when it is true. The message comes from resources, and the window can be
 * dragged by any free area.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GarriVel.GraphicsAmplifier.Domain.Classes;
using GarriVel.GraphicsAmplifier.Domain.Classes.Factories;
using CommonTools.Classes;
using GarriVel.GraphicsAmplifier.ServiceController.Properties;

namespace GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml
{
	/// <summary>
	/// Interaction logic for RestartShutdownCancelDialog.xaml
	/// </summary>
	public partial class RestartShutdownCancelDialog
	{
		private static readonly DependencyProperty messageProperty = DependencyProperty.Register("Message", typeof(string), typeof(RestartShutdownCancelDialog));

		public string Message {
			get { return (string)GetValue(messageProperty); }
			set { SetValue(messageProperty, value); }
		}

        /// <summary>
        /// This flag is only meaningful when DialogResult is true. Cancel leaves it unchanged, so
        /// it stays false unless it was set earlier.
        /// </summary>
        public Boolean ButtonRestartClicked {
            get;
            set;
        }

		public RestartShutdownCancelDialog()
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
			this.DialogResult = true;

		    this.ButtonRestartClicked = true;
		    Close();
		}

		// ReSharper disable InconsistentNaming
		private void buttonShutdown_Click(object sender, RoutedEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			this.DialogResult = true;

            this.ButtonRestartClicked = false;
            Close();
		}


        // ReSharper disable InconsistentNaming
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        // ReSharper restore InconsistentNaming
        {
            // Cancel is the only button that yields false, so a false result means neither restart
            // nor shutdown was chosen.
            this.DialogResult = false;

            Close();
        }

		/// <summary>
		/// After the base handler runs, DragMove moves the window while the left button stays
		/// pressed on any area that no child handled.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			DragMove();
		}
	}
}
