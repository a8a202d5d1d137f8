/*
 * Returns proxies of objects that the Windows service hosts, over a secure TCP channel on this
 * machine, and registers the client channel once per process.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// Reaches the objects that the Windows service hosts on this machine
    /// </summary>
    internal static class GraphicsAmplifierRemoting
    {
        private const string ServiceUrl = "tcp://localhost:45551/";

        private static readonly object sync = new object();

        public static T Connect<T>(string objectUri)
        {
            lock (sync)
            {
                // The lock and this check keep a second caller from registering the channel twice,
                // which would throw.
                if (ChannelServices.GetChannel("tcp") == null)
                {
                    ChannelServices.RegisterChannel(new TcpClientChannel(new Hashtable { { "secure", true } }, null), false);
                }
            }

            return (T)Activator.GetObject(typeof(T), ServiceUrl + objectUri);
        }
    }
}
