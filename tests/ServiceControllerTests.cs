/*
 * Runs the ServiceController program's entry point inside the test process to check when the Main
 * form appears. It must not appear in safe mode or while another instance runs, and
 * AutomaticLaunch must be set only for the /a argument. The entry point runs on an STA background
 * thread. A test passes either when that thread ends within ten seconds with no open form, or when
 * a Main form shows up in Application.OpenForms. The other instance is a separate Mono process
 * held before Main and detected by name through ApplicationInstances.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonTools.Classes;
using GarriVel.GraphicsAmplifier.ServiceController;
using Microsoft.Win32;
using NUnit.Framework;

namespace GarriVel.GraphicsAmplifier.Tests
{
    [TestFixture, NonParallelizable]
    public class ServiceControllerTests
    {
        /// <summary>
        /// The name the tests pass to ApplicationInstances to detect a running instance of the
        /// program.
        /// </summary>
        private const string ProgramName = "GarriVel.GraphicsAmplifier.ServiceController";

        /// <summary>
        /// Runs the program's entry point on a thread of its own, as the program starts
        /// </summary>
        private static Thread startProgram(params string[] args)
        {
            // Invoking the assembly's EntryPoint runs the real entry method with args as its
            // single string[] parameter. IsBackground keeps a program that never returns from
            // holding the test process open.
            var program = new Thread(() => typeof(Main).Assembly.EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true };
            // Windows Forms needs an STA thread, and the apartment state can only be set before
            // Start.
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            return program;
        }

        /// <summary>
        /// Another instance of the program, run by Mono and held before its Main until it is killed (the runtime waits for a debugger);
        /// returns once the runtime has replaced the started process, or after five seconds
        /// </summary>
        private static Process startOtherInstance()
        {
            string holdBeforeMain = "--debugger-agent=transport=dt_socket,server=y,suspend=y,address=localhost:0 ";
            var process = Process.Start(new ProcessStartInfo("mono", holdBeforeMain + typeof(Main).Assembly.Location) { UseShellExecute = false });
            // Waits up to 50 times at 100 ms. The process is returned whether or not the instance
            // was seen, and the caller's assertion decides.
            for (int i = 0; i < 50 && !ApplicationInstances.IsApplicationInstanceRunning(ProgramName); i++)
            {
                Thread.Sleep(100);
            }

            return process;
        }

        [Test]
        public void ProgramDoesNotStartInSafeMode()
        {
            // The OptionValue under SafeBoot\Option is where Windows marks a safe-mode boot, so
            // writing it makes the program see safe mode.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\SafeBoot\Option"))
            {
                key.SetValue("OptionValue", 1);
            }

            try
            {
                // Join returning true means the entry point returned by itself; together with no
                // open forms, the program quit before showing Main.
                Assert.IsTrue(startProgram().Join(TimeSpan.FromSeconds(10)));
                Assert.IsEmpty(Application.OpenForms);
            }
            finally
            {
                // Removes the whole SafeBoot subtree, so no safe-mode marker is left for the tests
                // that follow.
                Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Control\SafeBoot");
            }
        }

        [Test]
        public void ProgramDoesNotStartWhenAnInstanceRuns()
        {
            // Precondition: no instance is running yet, so the later true result is caused by the
            // process started here.
            Assert.IsFalse(ApplicationInstances.IsApplicationInstanceRunning(ProgramName));
            using (var otherInstance = startOtherInstance())
            {
                try
                {
                    Assert.IsTrue(ApplicationInstances.IsApplicationInstanceRunning(ProgramName));
                    Assert.IsTrue(startProgram().Join(TimeSpan.FromSeconds(10)));
                    Assert.IsEmpty(Application.OpenForms);
                }
                finally
                {
                    // The held process never exits on its own, so it is killed in the finally
                    // block; the using block then disposes the Process object.
                    otherInstance.Kill();
                }
            }
        }

        [Test]
        public void AutomaticLaunchIsSetOnlyBySlashA([Values("/a", "/b")] string argument)
        {
            Exception loadError = null;
            // Records an exception raised on a Windows Forms UI thread; the handler is removed in
            // the finally block so it does not outlive the test.
            ThreadExceptionEventHandler onError = (sender, e) => loadError = e.Exception;
            Application.ThreadException += onError;
            var program = startProgram(argument);
            try
            {
                Main form = null;
                for (int i = 0; i < 100 && (form == null || loadError == null); i++)
                {
                    Thread.Sleep(100);
                    // OpenForms is read from the test thread every 100 ms to pick up the Main form
                    // once the program has shown it.
                    form = Application.OpenForms.OfType<Main>().FirstOrDefault();
                }

                Assert.IsNotNull(form);
                // /a must give true and /b false.
                Assert.AreEqual(argument == "/a", form.AutomaticLaunch);
                // Close has to run on the form's own thread, so it goes through Invoke. Closing
                // the form lets the entry point return and the thread end.
                form.Invoke((Action)form.Close);
                Assert.IsTrue(program.Join(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }
    }
}
