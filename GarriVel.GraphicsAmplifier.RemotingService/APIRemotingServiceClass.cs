/*
 * Hosts two domain types as .NET Remoting singletons over a TCP channel on port 45551. Start
 * builds a binary formatter with low type filtering and registers a secure channel that rejects
 * remote requests and authorizes through LocalUserAuthorization. It then publishes the two
 * well-known service types. The channel field doubles as the running flag, and Stop unregisters
 * the channel and clears it so Start can run again.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

using GarriVel.GraphicsAmplifier.Domain.Classes;
using GarriVel.GraphicsAmplifier.Domain.Classes.Helpers;

namespace GarriVel.GraphicsAmplifier.RemotingService {
    public class APIRemotingServiceClass
    {
        private TcpServerChannel server = null;
        
        
        /// <summary>
        /// Running is inferred only from whether a channel is held.
        /// </summary>
        private bool isRunning {
            get {
                return (server != null);
            }
        }
        
        public APIRemotingServiceClass()
        {
        }
        
        public void Start() {
            if (isRunning) {
                return;
            }
            
            BinaryServerFormatterSinkProvider formatterProvider = new BinaryServerFormatterSinkProvider() { TypeFilterLevel = TypeFilterLevel.Low };
            
            // Ticks keep the channel name distinct across Start calls, since registering a channel
            // under an already registered name throws.
            Hashtable channelProperties = new Hashtable(){ { "port", 45551 }, { "name", string.Format("RemotingService_{0}", DateTime.Now.Ticks)}, {"typeFilterLevel", TypeFilterLevel.Low } , {"rejectRemoteRequests",true}, {"secure",true}, {"authorizationModule",typeof(LocalUserAuthorization).AssemblyQualifiedName}};
            
            server = new TcpServerChannel(channelProperties, formatterProvider);

            ChannelServices.RegisterChannel(server, false);
            
            initiateBIOSSupportAPIHosting();
            initiateUACRegistryHelperHosting();
        }
        
        
        public void Stop() {
            if (!isRunning) {
                return;
            }

            ChannelServices.UnregisterChannel(server);
            // Clearing the field marks the service stopped, letting a later Start register a fresh
            // channel.
            server = null;    
        }
        
        private void initiateBIOSSupportAPIHosting() {
            try {
                // Singleton mode serves every client call from one shared instance; any
                // registration exception is swallowed, so Start still completes.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(GraphicsAmplifierBiosSupportAPIWrapper), "GraphicsAmplifierBiosSupportAPIWrapper_Echo_SERVER", WellKnownObjectMode.Singleton);    
            } catch(Exception) {
            }
        }

        private void initiateUACRegistryHelperHosting() {
            try {
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(GraphicsAmplifierUACRegistryHelper), "GraphicsAmplifierUACRegistryHelper_Echo_SERVER", WellKnownObjectMode.Singleton);    
            } catch(Exception) {
            }
        }
    }
}
