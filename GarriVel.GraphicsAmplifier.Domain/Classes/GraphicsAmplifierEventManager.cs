/*
 * Signals named, auto-reset system events through which other processes learn of a connection or
 * of changed settings.
 */
using System.Threading;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// Signals the named system events that the other Graphics Amplifier programs wait on
    /// </summary>
    public class GraphicsAmplifierEventManager
    {
        public const string ConnectEventName = "GraphicsAmplifierConnectEvent";

        public const string RefreshSettingsEventName = "GraphicsAmplifierRefreshSettingsEvent";

        public void SetGraphicsAmplifierConnectEvent()
        {
            setEvent(ConnectEventName);
        }

        public void SetGraphicsAmplifierRefreshSettingsEvent()
        {
            setEvent(RefreshSettingsEventName);
        }

        private static void setEvent(string name)
        {
            // Opens the event under this name or creates it unsignaled. Set wakes one waiter, and
            // if no other process holds the event open, disposing it here discards the signal.
            using (var systemEvent = new EventWaitHandle(false, EventResetMode.AutoReset, name))
            {
                systemEvent.Set();
            }
        }
    }
}
