/*
 * Creates the application controller in OnLoad, once Handle exists for raw input registration. It
 * then forwards each WM_INPUT message to the controller and closes the controller as the form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace GarriVel.GraphicsAmplifier.ServiceController
{
	/// <summary>
	/// Hidden window of the program: it holds the controller and hands it the raw input messages
	/// </summary>
	public class Main : Form
	{
		private const int WM_INPUT = 0x00FF;

		private ApplicationController applicationController;

		public bool AutomaticLaunch { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			applicationController = Classes.Factories.ObjectFactory.NewApplicationControllerClass(Handle, AutomaticLaunch);
			applicationController.Load();
		}

		protected override void WndProc(ref Message m)
		{
			// Messages that arrive before OnLoad find no controller and get only the default
			// handling.
			if (m.Msg == WM_INPUT && applicationController != null)
			{
				// For WM_INPUT, LParam holds the raw input handle.
				applicationController.ProcessRawInput(m.LParam);
			}

			base.WndProc(ref m);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (applicationController != null)
			{
				applicationController.Close();
			}

			base.OnFormClosing(e);
		}
	}
}
