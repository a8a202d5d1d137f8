/*
 * Exercises the domain layer against local state: how the registry helper reads the
 * undock-by-button setting under HKLM, how the BIOS provider detects a connection change, and
 * which events the hot-key controller raises for raw input. Each test writes the device state as
 * key=value lines to GraphicsAmplifierDevice.StateFile, or writes a registry value, before calling
 * the code. A finally block then deletes that file or value, so later tests start from a missing
 * state. The fixture is NonParallelizable because its tests share that file and key.
 */
using System;
using System.IO;
using GarriVel.GraphicsAmplifier.Domain.Classes;
using GarriVel.GraphicsAmplifier.Domain.Classes.Factories;
using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;
using GarriVel.GraphicsAmplifier.Domain.Enums;
using Microsoft.Win32;
using NUnit.Framework;
using Stubs;

namespace GarriVel.GraphicsAmplifier.Tests
{
    [TestFixture, NonParallelizable]
    public class DomainTests
    {
        /// <summary>
        /// The registry path under HKLM that the test writes; GetUndockByButtonEvent has to read
        /// this same path for the assertions to pass.
        /// </summary>
        private const string GraphicsAmplifierKey = @"Software\Cyberel\GraphicsAmplifier";

        [Test]
        public void UndockByButtonEventIsReadAsStoredAndNullWhenMissing()
        {
            var registryHelper = new GraphicsAmplifierRegistryHelper();
            try
            {
                // Each member of UndockByButtonEvent is stored in turn as its name, and the helper
                // must return that same name as a string, not an enum value.
                foreach (UndockByButtonEvent stored in Enum.GetValues(typeof(UndockByButtonEvent)))
                {
                    using (var key = Registry.LocalMachine.CreateSubKey(GraphicsAmplifierKey))
                    {
                        key.SetValue("UndockByButtonEvent", stored.ToString());
                    }

                    Assert.AreEqual(stored.ToString(), registryHelper.GetUndockByButtonEvent());
                }
            }
            finally
            {
                // CreateSubKey opens the key if it already exists. Passing false to DeleteValue
                // means no exception when the value is absent, so cleanup also works if the loop
                // failed before its first write.
                using (var key = Registry.LocalMachine.CreateSubKey(GraphicsAmplifierKey))
                {
                    key.DeleteValue("UndockByButtonEvent", false);
                }
            }

            // This runs after the value was deleted, so it checks the missing case: the result is
            // null rather than a default member.
            Assert.IsNull(registryHelper.GetUndockByButtonEvent());
        }

        [Test]
        public void ConnectionStatusChangesOnlyWithTheConnectedFlag()
        {
            // The provider is built directly rather than through ObjectFactory; the remoting tests
            // show that the factory's provider is reached through the hosted service.
            var bios = new GraphicsAmplifierBIOSProvider { BiosSupportAPI = new GraphicsAmplifierBiosSupportAPIWrapper() };
            try
            {
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Connected=1", "Present=1" });
                // This refresh takes the baseline, Connected=1. The two checks after it run with
                // no refresh in between, so both compare against this baseline.
                bios.RefreshDockingReport();
                Assert.IsFalse(bios.IsGraphicsAmplifierConnectionStatusChanged());

                // Present is dropped and SurpriseRemoval is added, but Connected is still 1, so no
                // change is reported: only the Connected flag counts.
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Connected=1", "SurpriseRemoval=1" });
                Assert.IsFalse(bios.IsGraphicsAmplifierConnectionStatusChanged());

                // Connected is now absent while the baseline had Connected=1, so the check reports
                // a change.
                File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Present=1" });
                Assert.IsTrue(bios.IsGraphicsAmplifierConnectionStatusChanged());
            }
            finally
            {
                File.Delete(GraphicsAmplifierDevice.StateFile);
            }
        }

        [Test]
        public void EachRawInputOfTheDeviceRaisesItsEventOnce()
        {
            var hotKeyController = ObjectFactory.NewGraphicsAmplifierHotKeyController(new IntPtr(1));
            // Handlers append their names, so an event raised twice would give, for example,
            // "ConnectedConnected" and fail the equality.
            string raised = null;
            hotKeyController.GraphicsAmplifierConnected += () => raised += "Connected";
            hotKeyController.GraphicsAmplifierByHotKeyDisconnected += () => raised += "HotKeyUndock";
            hotKeyController.GraphicsAmplifierByButtonDisconnected += () => raised += "ButtonUndock";
            hotKeyController.GraphicsAmplifierSurpriseDisconnected += () => raised += "SurpriseRemoval";
            hotKeyController.Start();
            Assert.IsTrue(hotKeyController.Started);
            try
            {
                foreach (var input in new[] { "Connected", "HotKeyUndock", "ButtonUndock", "SurpriseRemoval" })
                {
                    // Reset for each input, so each assertion sees only the events of that one
                    // input.
                    raised = null;
                    File.WriteAllLines(GraphicsAmplifierDevice.StateFile, new[] { "Input=" + input });
                    // The same state file is processed twice, yet exactly one name is expected, so
                    // the second call for an unchanged input must raise nothing.
                    hotKeyController.ProcessRawInput(IntPtr.Zero);
                    hotKeyController.ProcessRawInput(IntPtr.Zero);
                    Assert.AreEqual(input, raised);
                }
            }
            finally
            {
                File.Delete(GraphicsAmplifierDevice.StateFile);
            }
        }
    }
}
