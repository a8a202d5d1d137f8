/*
 * Registers a window for the device's raw input and turns each raw input message into one of four
 * events. Start must run after WindowHandle is set, and ProcessRawInput is fed the handle carried
 * by each WM_INPUT message.
 */
using System;
using Stubs;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// Turns the amplifier's raw input (connection, Fn+F1 hotkey, undock button, surprise removal) into events
    /// </summary>
    public class GraphicsAmplifierHotKeyController
    {
        public event Action GraphicsAmplifierConnected;

        public event Action GraphicsAmplifierByHotKeyDisconnected;

        public event Action GraphicsAmplifierByButtonDisconnected;

        public event Action GraphicsAmplifierSurpriseDisconnected;

        public IntPtr WindowHandle { get; set; }

        public bool Started { get; private set; }

        public void Start()
        {
            // Started is false when registration fails, for instance with a zero handle.
            this.Started = GraphicsAmplifierDevice.RegisterRawInput(this.WindowHandle);
        }

        public void ProcessRawInput(IntPtr rawInputHandle)
        {
            Action handler;
            // A null or unrecognized event name reaches the default case and raises nothing.
            switch (GraphicsAmplifierDevice.ReadRawInput(rawInputHandle))
            {
                case "Connected":
                    handler = this.GraphicsAmplifierConnected;
                    break;
                case "HotKeyUndock":
                    handler = this.GraphicsAmplifierByHotKeyDisconnected;
                    break;
                case "ButtonUndock":
                    handler = this.GraphicsAmplifierByButtonDisconnected;
                    break;
                case "SurpriseRemoval":
                    handler = this.GraphicsAmplifierSurpriseDisconnected;
                    break;
                default:
                    return;
            }

            // The handler was copied into a local first, so this check and the call see the same
            // delegate.
            if (handler != null)
            {
                handler();
            }
        }
    }
}
