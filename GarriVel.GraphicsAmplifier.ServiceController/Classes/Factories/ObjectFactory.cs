/*
 * Builds an ApplicationControllerClass with its collaborators: a hot-key controller bound to the
 * given window handle, a BIOS provider, an event manager and a registry helper. All come from the
 * domain factory except the helper. Load should be called only on a controller built this way,
 * since it dereferences each of these properties.
 */
namespace GarriVel.GraphicsAmplifier.ServiceController.Classes.Factories
{
    using System;
    using DomainObjectFactory = GarriVel.GraphicsAmplifier.Domain.Classes.Factories.ObjectFactory;
    using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;

    // Default interface implementations
    public static class ObjectFactory
    {
        /// <summary>
        /// The same handle goes to the hot-key controller and to WindowHandle; automaticLaunch
        /// later decides whether first-run setup writes the launch entry.
        /// </summary>
        public static ApplicationController NewApplicationControllerClass(IntPtr handle, bool automaticLaunch)
        {
            var applicationController = new ApplicationControllerClass();
            applicationController.GraphicsAmplifierHotKeyController = DomainObjectFactory.NewGraphicsAmplifierHotKeyController(handle);
            applicationController.GraphicsAmplifierBIOSProvider = DomainObjectFactory.NewGraphicsAmplifierBIOSProvider();
            applicationController.GraphicsAmplifierEventManager = DomainObjectFactory.NewGraphicsAmplifierEventManager();
            applicationController.GraphicsAmplifierRegistryHelper = new GraphicsAmplifierRegistryHelper();
            applicationController.WindowHandle = handle;
            applicationController.AutomaticLaunch = automaticLaunch;
            return applicationController;
        }
    }
}
