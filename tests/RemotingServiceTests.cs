/*
 * Hosts the Windows service's remoting objects in this process and calls them as a separate
 * program would. OnStart and OnStop are non-public, so they are invoked by reflection. Port 45551
 * is polled until it opens or closes, and client calls run on a thread that does not inherit the
 * test's execution context. The tests cover the BIOS provider and registry helper reached through
 * the host, a RemotingException once the host stops, and a second Start on the remoting class.
 * State goes through GraphicsAmplifierDevice.StateFile and HKLM values, which finally blocks clean
 * up.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using GarriVel.GraphicsAmplifier.Domain.Classes.Factories;
using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;
using GarriVel.GraphicsAmplifier.RemotingService;
using GarriVel.GraphicsAmplifier.WindowsService;
using Microsoft.Win32;
using NUnit.Framework;
using Stubs;

namespace GarriVel.GraphicsAmplifier.Tests
{
    [TestFixture, NonParallelizable]
    public class RemotingServiceTests
    {
        /// <summary>
        /// A connection succeeds only while something listens on the port the tests wait on after
        /// starting the service. The client is disposed at once, and a refused connection raises
        /// SocketException, which is read as closed.
        /// </summary>
        private static bool isPortOpen()
        {
            try
            {
                using (new TcpClient("localhost", 45551))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Polls at most 50 times at 100 ms, about five seconds, then asserts once more, so a port
        /// that never reaches the wanted state fails the test instead of hanging it.
        /// </summary>
        private static void waitForPort(bool open)
        {
            for (int i = 0; i < 50 && isPortOpen() != open; i++)
            {
                Thread.Sleep(100);
            }

            Assert.AreEqual(open, isPortOpen());
        }

        /// <summary>
        /// Calls as another program would: the test runner's call context does not flow to the thread
        /// </summary>
        private static T asLocalClient<T>(Func<T> call)
        {
            // The thread sets result and error, and the test thread reads them only after Join.
            // The caller therefore gets either the value or the same exception object, rethrown on
            // the test thread.
            T result = default(T);
            Exception error = null;
            Thread client = new Thread(() =>
            {
                try { result = call(); } catch (Exception e) { error = e; }
            });
            // An AsyncFlowControl has to be undone on the thread that created it, so the using
            // block ends right after Start; the client thread has already begun without the
            // captured context.
            using (ExecutionContext.SuppressFlow())
            {
                client.Start();
            }

            client.Join();
            if (error != null)
            {
                throw error;
            }

            return result;
        }

        private static void callService(GraphicsAmplifierWindowsService service, string method, params object[] args)
        {
            // Searches only instance non-public methods by name. A renamed method makes GetMethod
            // return null, and an overloaded one makes it throw AmbiguousMatchException.
            typeof(GraphicsAmplifierWindowsService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }

        [Test]
        public void ServiceHostsBothObjectsForLocalClientsUntilStopped()
        {
            var service = new GraphicsAmplifierWindowsService();
            // The string[] is wrapped in an object[] on purpose. Passed bare, the empty string[]
            // would convert to the params object[] itself, and OnStart would get zero arguments
            // instead of one.
            callService(service, "OnStart", new object[] { new string[0] });
            waitForPort(true);
            try
            {
                // The three flags written here are the ones the next assertion expects true;
                // CardTypeSupported and SurpriseRemoval are absent, so they are expected false.
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Connected=1", "Present=1", "UndockRequest=1" });
                var connected = asLocalClient(() =>
                {
                    var bios = ObjectFactory.NewGraphicsAmplifierBIOSProvider();
                    bios.RefreshDockingReport();
                    return bios;
                });
                Assert.IsTrue(connected.IsConnected && connected.IsPresent && connected.IsUndockRequestSet);
                Assert.IsFalse(connected.IsCardTypeSupported || connected.IsSurpriseRemovalSet);

                // Only Present remains, so Connected went from 1 to absent, and the same provider
                // reports a change, as in the domain test.
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Present=1" });
                Assert.IsTrue(asLocalClient(() => connected.IsGraphicsAmplifierConnectionStatusChanged()));

                var registryHelper = new GraphicsAmplifierRegistryHelper();
                // The lambda returns 0 only because asLocalClient needs a value. The finally block
                // later removes GraphicsAmplifierServiceController from the HKLM Run key as the
                // value this setup leaves behind.
                asLocalClient(() => { registryHelper.SetupGraphicsAmplifierWindowsLaunch("ServiceController.exe /a"); return 0; });
                Assert.IsTrue(registryHelper.IsGraphicsAmplifierWindowsLaunchSetup());
            }
            finally
            {
                using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    key.DeleteValue("GraphicsAmplifierServiceController", false);
                }

                File.Delete(GraphicsAmplifierDevice.StateFile);
                // OnStop is in the finally block so the port is released even when an assertion
                // fails, and the port wait that follows does not time out.
                callService(service, "OnStop");
            }

            waitForPort(false);
            // Once the host has stopped, a fresh factory object's call must fail with
            // RemotingException, which shows that factory objects go through the service.
            Assert.Throws<RemotingException>(() => asLocalClient(() => ObjectFactory.NewGraphicsAmplifierBIOSProvider().BiosSupportAPI.ReadMState()));
        }

        [Test]
        public void SecondStartWhileRunningIsHarmless()
        {
            var remoting = new APIRemotingServiceClass();
            remoting.Start();
            try
            {
                // A second Start on an instance that is already running must not throw, and the
                // host must still answer afterwards.
                Assert.DoesNotThrow(remoting.Start);
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "MState=2" });
                // MState=2 in the state file must come back as 2 from ReadMState through the host.
                Assert.AreEqual(2, asLocalClient(() => ObjectFactory.NewGraphicsAmplifierBIOSProvider().BiosSupportAPI.ReadMState()));
            }
            finally
            {
                File.Delete(GraphicsAmplifierDevice.StateFile);
                remoting.Stop();
            }

            // Waits for the port to close, so the next test that starts a host does not find it
            // still open.
            waitForPort(false);
        }
    }
}
