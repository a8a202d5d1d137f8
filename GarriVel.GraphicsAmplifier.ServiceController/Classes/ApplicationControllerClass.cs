/*
 * Reacts to a graphics amplifier being attached or detached, using hot-key controller events and
 * Windows power-mode changes, by reading docking state from the BIOS provider and, where needed,
 * asking the user to restart or shut down before running shutdown.exe. Load needs the four
 * collaborator properties set first. It caches platform flags, subscribes handlers, starts the
 * hot-key controller and refreshes the docking report. It then either warns about a surprise
 * removal or does first-run launch setup and an undock check. Dialogs that must not block the
 * caller run on their own STA threads.
 */
namespace GarriVel.GraphicsAmplifier.ServiceController.Classes
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Interop;
    using GarriVel.GraphicsAmplifier.Domain;
    using GarriVel.GraphicsAmplifier.Domain.Classes;
    using GarriVel.GraphicsAmplifier.Domain.Enums;
    using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;
    using GarriVel.GraphicsAmplifier.ServiceController.Properties;
    using GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml;
    using CommonTools.Classes;
    using CommonTools.Classes.GarriVel.Tools;
    using Microsoft.Win32;

    public class ApplicationControllerClass : ApplicationController
    {
        /// <summary>
        /// Set only while the AC-power MsgBox is open, so a repeated checkPowerStatus call in that
        /// time returns early instead of stacking a second warning.
        /// </summary>
        private bool isPowerStatusMessageVisible;

        /// <summary>
        /// Set by Load from the PC model; when true the Fn+F1 undock handler returns without doing
        /// anything.
        /// </summary>
        private bool isDesktopSystem;

        private bool isEchoFirstGen;

        private bool isEchoMLK;

        private bool isEcho13MLK;

        private bool isWindows10;

        public IntPtr WindowHandle { get; set; }

        public Window MainWindow { get; set; }

        public bool AutomaticLaunch { get; set; }

        public GraphicsAmplifierHotKeyController GraphicsAmplifierHotKeyController { get; set; }

        public GraphicsAmplifierBIOSProvider GraphicsAmplifierBIOSProvider { get; set; }

        public GraphicsAmplifierEventManager GraphicsAmplifierEventManager { get; set; }

        public GraphicsAmplifierRegistryHelper GraphicsAmplifierRegistryHelper { get; set; }

        /// <summary>
        /// Handlers are attached before Start so that events raised once the controller runs reach
        /// them, and the docking report is refreshed before checkPowerStatus and the
        /// surprise-removal test read the provider's flags.
        /// </summary>
        public virtual void Load()
        {
            var pcModel = SysInfoAPIClass.PCModel;
            this.isDesktopSystem = GraphicsAmplifierPlatformFeatures.IsDesktopSystem(pcModel);
            this.isEchoFirstGen = GraphicsAmplifierPlatformFeatures.IsEchoFirstGen(pcModel);
            this.isEchoMLK = GraphicsAmplifierPlatformFeatures.IsEchoMLK(pcModel);
            this.isEcho13MLK = GraphicsAmplifierPlatformFeatures.IsEcho13MLK(pcModel);
            this.isWindows10 = GraphicsAmplifierPlatformFeatures.IsWindows10();
            SystemEvents.PowerModeChanged += this.systemEvents_PowerModeChanged;

            this.GraphicsAmplifierHotKeyController.GraphicsAmplifierConnected += this.graphicsAmplifierHotKeyController_GraphicsAmplifierConnected;
            this.GraphicsAmplifierHotKeyController.GraphicsAmplifierByHotKeyDisconnected += this.graphicsAmplifierHotKeyController_GraphicsAmplifierByHotKeyDisconnected;
            this.GraphicsAmplifierHotKeyController.GraphicsAmplifierByButtonDisconnected += this.graphicsAmplifierHotKeyController_GraphicsAmplifierByButtonDisconnected;
            this.GraphicsAmplifierHotKeyController.GraphicsAmplifierSurpriseDisconnected += this.graphicsAmplifierHotKeyController_GraphicsAmplifierSurpriseDisconnected;
            this.GraphicsAmplifierHotKeyController.Start();

            this.GraphicsAmplifierBIOSProvider.RefreshDockingReport();
            this.checkPowerStatus();

            // A surprise removal flagged by the BIOS only shows the warning, on a separate thread
            // so Load returns without waiting; first-run setup and the undock check are skipped in
            // that case.
            if (this.GraphicsAmplifierBIOSProvider.IsSurpriseRemovalSet)
            {
                var threadSurpriseUndock = new Thread(this.launchThreadUndockWarningDialog);
                // WPF windows need a single-threaded apartment; without it, creating the dialog on
                // this thread throws.
                threadSurpriseUndock.SetApartmentState(ApartmentState.STA);
                threadSurpriseUndock.Start();
            }
            else
            {
                // The launch entry is written only when it is not yet set up, so later starts skip
                // this step.
                if (!this.GraphicsAmplifierRegistryHelper.IsGraphicsAmplifierWindowsLaunchSetup())
                {
                    this.setupGraphicsAmplifierFirstTime();
                }

                this.checkUndockRequestFlags();
            }
        }

        public virtual void Close()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Raw input arriving before the hot-key controller has started is dropped rather than
        /// forwarded.
        /// </summary>
        public void ProcessRawInput(IntPtr rawInputHandle)
        {
            if (this.GraphicsAmplifierHotKeyController.Started)
            {
                this.GraphicsAmplifierHotKeyController.ProcessRawInput(rawInputHandle);
            }
        }

        /// <summary>
        /// Writes the launch entry when the app was started with automatic launch or the amplifier
        /// is already connected or present; otherwise nothing is written and the check repeats on
        /// the next Load.
        /// </summary>
        private void setupGraphicsAmplifierFirstTime()
        {
            if (this.AutomaticLaunch || this.GraphicsAmplifierBIOSProvider.IsConnected || this.GraphicsAmplifierBIOSProvider.IsPresent)
            {
                this.setupGraphicsAmplifierRegistryEntries();
            }
        }

        /// <summary>
        /// With a connected, supported amplifier that is not yet present and no pending undock
        /// request, the user is offered a restart; Restart reboots at once and Cancel leaves things
        /// as they are.
        /// </summary>
        private void checkUndockRequestFlags()
        {
            if (this.GraphicsAmplifierBIOSProvider.IsConnected && this.GraphicsAmplifierBIOSProvider.IsCardTypeSupported)
            {
                if (!this.GraphicsAmplifierBIOSProvider.IsPresent && !this.GraphicsAmplifierBIOSProvider.IsUndockRequestSet && this.isRestartOrShutdownRequired())
                {
                    var result = MsgBox.Show(Resources.GraphicsAmplifierProcessTitle, Resources.GraphicsAmplifierConnectedMessage, MsgBoxIcon.Exclamation, MsgBoxButtons.RestartCancel);
                    if (result == MsgBoxResult.Restart)
                    {
                        this.launchRestartShutdownProcess(true);
                    }
                }
            }
        }

        /// <summary>
        /// Warns when the amplifier is present but the machine is not on AC power; the flag is set
        /// before the modal box and cleared once it closes.
        /// </summary>
        private void checkPowerStatus()
        {
            if (this.isPowerStatusMessageVisible)
            {
                return;
            }

            if (this.GraphicsAmplifierBIOSProvider.IsPresent && !SystemPowerHelper.IsACPowerPluggedIn())
            {
                this.isPowerStatusMessageVisible = true;
                MsgBox.Show(string.Empty, Resources.GraphicsAmplifierACPower, MsgBoxIcon.Exclamation, MsgBoxButtons.Ok);
                this.isPowerStatusMessageVisible = false;
            }
        }

        private void setupGraphicsAmplifierRegistryEntries()
        {
            // Quotes the executable path so that spaces in it survive as one argument, then
            // appends the /a switch.
            var commandLine = string.Format("\"{0}\" /a", Assembly.GetExecutingAssembly().Location);
            this.GraphicsAmplifierRegistryHelper.SetupGraphicsAmplifierWindowsLaunch(commandLine);
        }

        /// <summary>
        /// Returns the dialog's ButtonRestartClicked value when it closes with DialogResult true,
        /// and null otherwise, which the caller treats as cancel.
        /// </summary>
        private bool? showRestartShutdownCancelDialog()
        {
            var dialog = new RestartShutdownCancelDialog();
            var result = dialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                return dialog.ButtonRestartClicked;
            }

            return null;
        }

        /// <summary>
        /// Runs shutdown.exe with /r to restart or /s to power off, /f to force applications closed
        /// and /t 0 for no delay; any exception from starting the process is caught and ignored.
        /// </summary>
        private void launchRestartShutdownProcess(bool restart)
        {
            try
            {
                var process = new Process
                {
                    StartInfo =
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        FileName = "shutdown.exe",
                        Arguments = restart ? "/r /f /t 0" : "/s /f /t 0"
                    }
                };

                process.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null result means the user cancelled, so the BIOS is not told to undock; otherwise
        /// ReadyToUndock is called before the restart or shutdown starts.
        /// </summary>
        private void launchThreadRestartShutdownCancelDialog()
        {
            var restart = this.showRestartShutdownCancelDialog();
            if (restart.HasValue)
            {
                this.GraphicsAmplifierBIOSProvider.ReadyToUndock();
                this.launchRestartShutdownProcess(restart.Value);
            }
        }

        /// <summary>
        /// This dialog cannot abort the undock: ReadyToUndock always runs, and a DialogResult of
        /// null or true restarts while false shuts down.
        /// </summary>
        private void launchThreadRestartShutdownDialog()
        {
            var dialog = new RestartShutdownDialog();
            var result = dialog.ShowDialog();
            this.GraphicsAmplifierBIOSProvider.ReadyToUndock();
            this.launchRestartShutdownProcess(!result.HasValue || result.Value);
        }

        private void launchThreadUndockWarningDialog()
        {
            var dialog = new UndockWarningDialog();
            dialog.Message = Resources.GraphicsAmplifierSurpriseDisconnectedWarningMessage;
            dialog.ShowDialog();
        }

        private void launchThreadDisconnectingGraphicsAmplifierDialog()
        {
            var dialog = new TimeoutDialog();
            dialog.Message = Resources.DisconnectingCalderaMessage;
            // TimeoutDialog formats the message with the remaining seconds as item {0} and closes
            // itself after three seconds.
            dialog.TimeoutSeconds = 3;
            dialog.ShowDialog();
        }

        private void launchThreadGraphicsAmplifierSurpriseDisconnectedDialog()
        {
            var dialog = new TimeoutDialog();
            dialog.Message = Resources.GraphicsAmplifierSurpriseDisconnectedMessage;
            dialog.TimeoutSeconds = 2;
            dialog.ShowDialog();
        }

        private bool isDualGfxDetected()
        {
            return this.GraphicsAmplifierBIOSProvider.MState == GraphicsAmplifierMState.DualGfx;
        }

        private bool isRestartOrShutdownRequired()
        {
            return true;
        }

        private void shutdownAppsEngagedWithGfx()
        {
        }

        /// <summary>
        /// Re-reads the docking report so the flags tested below reflect the state after the
        /// connect event.
        /// </summary>
        private void graphicsAmplifierHotKeyController_GraphicsAmplifierConnected()
        {
            this.GraphicsAmplifierBIOSProvider.RefreshDockingReport();

            this.log("GraphicsAmplifierServiceController: GraphicsAmplifier Connected Received: IsPresent=" + this.GraphicsAmplifierBIOSProvider.IsPresent);

            if (this.GraphicsAmplifierBIOSProvider.IsConnected && this.GraphicsAmplifierBIOSProvider.IsCardTypeSupported)
            {
                // A connected amplifier that is not yet present signals the connect event and
                // offers a restart; Restart returns before the settings refresh, while Cancel or
                // an already present amplifier falls through to it.
                if (this.isRestartOrShutdownRequired() && !this.GraphicsAmplifierBIOSProvider.IsPresent)
                {
                    this.GraphicsAmplifierEventManager.SetGraphicsAmplifierConnectEvent();
                    var result = MsgBox.Show(string.Empty, Resources.GraphicsAmplifierConnectedMessage, MsgBoxIcon.Information, MsgBoxButtons.RestartCancel);
                    if (result == MsgBoxResult.Restart)
                    {
                        this.launchRestartShutdownProcess(true);
                        return;
                    }
                }

                this.GraphicsAmplifierEventManager.SetGraphicsAmplifierRefreshSettingsEvent();
            }
        }

        /// <summary>
        /// Ignored on desktop systems; otherwise, with the amplifier connected, present and
        /// supported, the cancellable restart/shutdown dialog runs on a new STA thread so this
        /// handler returns at once.
        /// </summary>
        private void graphicsAmplifierHotKeyController_GraphicsAmplifierByHotKeyDisconnected()
        {
            this.log("GraphicsAmplifierServiceController: GraphicsAmplifier By Fn+F1 Disconnected Received");
            if (this.isDesktopSystem)
            {
                return;
            }

            if (this.GraphicsAmplifierBIOSProvider.IsConnected && this.GraphicsAmplifierBIOSProvider.IsPresent && this.GraphicsAmplifierBIOSProvider.IsCardTypeSupported)
            {
                var threadUndockCancelDialog = new Thread(this.launchThreadRestartShutdownCancelDialog);
                threadUndockCancelDialog.SetApartmentState(ApartmentState.STA);
                threadUndockCancelDialog.Start();
            }
        }

        private void graphicsAmplifierHotKeyController_GraphicsAmplifierByButtonDisconnected()
        {
            this.log("GraphicsAmplifierServiceController: GraphicsAmplifier By Button Disconnected Received");
            // AskRestart shows the non-cancellable dialog on its own thread; any other value
            // undocks straight away, restarting for Restart and shutting down otherwise.
            if (this.GraphicsAmplifierBIOSProvider.IsConnected && this.GraphicsAmplifierBIOSProvider.IsPresent && this.GraphicsAmplifierBIOSProvider.IsCardTypeSupported)
            {
                UndockByButtonEvent undockEvent;
                // A missing or unparsable registry value falls back to Shutdown. Enum.TryParse
                // also accepts numeric strings, so a number matching no named value takes the
                // direct shutdown branch.
                if (!Enum.TryParse<UndockByButtonEvent>(this.GraphicsAmplifierRegistryHelper.GetUndockByButtonEvent(), out undockEvent))
                {
                    undockEvent = UndockByButtonEvent.Shutdown;
                }

                if (undockEvent == UndockByButtonEvent.AskRestart)
                {
                    var threadUndockDialog = new Thread(this.launchThreadRestartShutdownDialog);
                    threadUndockDialog.SetApartmentState(ApartmentState.STA);
                    threadUndockDialog.Start();
                }
                else
                {
                    var restart = undockEvent == UndockByButtonEvent.Restart;
                    this.GraphicsAmplifierBIOSProvider.ReadyToUndock();
                    this.launchRestartShutdownProcess(restart);
                }
            }
        }

        /// <summary>
        /// Shuts the machine down immediately, with no prompt and no ReadyToUndock call.
        /// </summary>
        private void graphicsAmplifierHotKeyController_GraphicsAmplifierSurpriseDisconnected()
        {
            this.log("GraphicsAmplifierServiceController: GraphicsAmplifier Surprise Disconnected Received");
            this.launchRestartShutdownProcess(false);
        }

        private void systemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // After resume the handler waits two seconds, then asks the provider whether the
            // connection changed while asleep; a change offers a restart, and Restart returns
            // before the refresh below.
            if (e.Mode == PowerModes.Resume)
            {
                Thread.Sleep(2000);
                bool graphicsAmplifierChanged = this.GraphicsAmplifierBIOSProvider.IsGraphicsAmplifierConnectionStatusChanged();

                this.log("GraphicsAmplifierServiceController: SystemEvents PowerModeChanged IsGraphicsAmplifierConnectionStatusChanged: " + graphicsAmplifierChanged);

                if (graphicsAmplifierChanged && this.isRestartOrShutdownRequired())
                {
                    var result = MsgBox.Show(string.Empty, Resources.GraphicsAmplifierConnectedMessage, MsgBoxIcon.Exclamation, MsgBoxButtons.RestartCancel);
                    if (result == MsgBoxResult.Restart)
                    {
                        this.launchRestartShutdownProcess(true);
                        return;
                    }
                }

                // Reached on Cancel or when nothing changed: the report is refreshed before
                // settings listeners are signalled.
                this.GraphicsAmplifierBIOSProvider.RefreshDockingReport();
                this.GraphicsAmplifierEventManager.SetGraphicsAmplifierRefreshSettingsEvent();
            }
            else
            if (e.Mode == PowerModes.StatusChange)
            {
                // A status change, such as AC being plugged in or unplugged, refreshes the report
                // and re-runs the battery warning; Suspend only refreshes the report.
                this.GraphicsAmplifierBIOSProvider.RefreshDockingReport();
                this.checkPowerStatus();
            }
            else
            if (e.Mode == PowerModes.Suspend)
            {
                this.GraphicsAmplifierBIOSProvider.RefreshDockingReport();
            }
        }

        /// <summary>
        /// Appends a timestamped line to a fixed text file, opening and closing it on each call;
        /// any I/O error, such as a missing folder, is caught and ignored.
        /// </summary>
        private void log(string msg)
        {
            try
            {
                using (var file = new System.IO.StreamWriter("c:\\temp\\t.txt", true))
                {
                    file.WriteLine(DateTime.Now + ": " + msg);
                }
            }
            catch
            {
            }
        }
    }
}
