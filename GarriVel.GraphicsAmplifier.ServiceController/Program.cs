/*
 * Starts the Windows Forms app. It exits at once when the system runs in safe mode or when an
 * instance keyed on this assembly's name is already running. Otherwise it reads the launch flag
 * and runs the Main form with that flag.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using CommonTools.Classes;

namespace GarriVel.GraphicsAmplifier.ServiceController
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			var safeModeDetectorClass = new SafeModeDetectorClass();

			if (safeModeDetectorClass.IsSystemRunningInSafeMode) {
				return;
			}

			string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

			bool applicationInstanceIsRunning = ApplicationInstances.IsApplicationInstanceRunning(assemblyName);

			if (applicationInstanceIsRunning)
			{
				return;
			}
			// Only the first argument is checked, ignoring case: "/a" or "/A" turns on automatic
			// launch, and any other value or no argument leaves it false.
			bool automaticLaunch = args.Length > 0 && String.Compare(args[0], "/a", StringComparison.InvariantCultureIgnoreCase) == 0;

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var mainForm = new Main {
				AutomaticLaunch = automaticLaunch
			};

			Application.Run(mainForm);
		}
	}
}
