namespace GarriVel.GraphicsAmplifier.ServiceController.Classes.Factories
{
    using System;
    using DA = GarriVel.GraphicsAmplifier.Domain.Classes.Factories.ObjectFactory;
    using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;

    // Default interface implementations
    public static class ObjectFactory
    {
        public static ApplicationController NewApplicationControllerClass(IntPtr handle, bool automaticLaunch)
        {
            var a = new ApplicationControllerClass();
            a.GraphicsAmplifierHotKeyController = DA.NewGraphicsAmplifierHotKeyController(handle);
            a.GraphicsAmplifierBIOSProvider = DA.NewGraphicsAmplifierBIOSProvider();
            a.GraphicsAmplifierEventManager = DA.NewGraphicsAmplifierEventManager();
            a.GraphicsAmplifierRegistryHelper = new GraphicsAmplifierRegistryHelper();
            a.WindowHandle = handle;
            a.AutomaticLaunch = automaticLaunch;
            return a;
        }
    }
}
