/*
 * Builds the domain objects already wired to what they need: the window that receives raw input,
 * or the proxy of the BIOS wrapper hosted by the Windows service.
 */
using System;

namespace GarriVel.GraphicsAmplifier.Domain.Classes.Factories
{
    public static class ObjectFactory
    {
        public static GraphicsAmplifierHotKeyController NewGraphicsAmplifierHotKeyController(IntPtr handle)
        {
            return new GraphicsAmplifierHotKeyController { WindowHandle = handle };
        }

        public static GraphicsAmplifierBIOSProvider NewGraphicsAmplifierBIOSProvider()
        {
            // The proxy sends every BIOS call to the service process, where the wrapper runs; no
            // connection is made until the first call.
            return new GraphicsAmplifierBIOSProvider
            {
                BiosSupportAPI = GraphicsAmplifierRemoting.Connect<GraphicsAmplifierBiosSupportAPIWrapper>("GraphicsAmplifierBiosSupportAPIWrapper_Echo_SERVER")
            };
        }

        public static GraphicsAmplifierEventManager NewGraphicsAmplifierEventManager()
        {
            return new GraphicsAmplifierEventManager();
        }

        public static GraphicsAmplifierVideoTutorialLauncher NewGraphicsAmplifierVideoTutorialLauncher()
        {
            return new GraphicsAmplifierVideoTutorialLauncher();
        }
    }
}
