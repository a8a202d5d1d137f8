/*
 * Declares a window handle, a launch flag, load and close, and raw-input handling for a
 * controller.
 */
using System;

namespace GarriVel.GraphicsAmplifier.ServiceController
{
	public interface ApplicationController
	{
		IntPtr WindowHandle { get; set; }
		Boolean AutomaticLaunch { get; set; }
		void Load();
		void Close();
		void ProcessRawInput(IntPtr rawInputHandle);
	}
}
