using System.Net;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;

namespace GarriVel.GraphicsAmplifier.RemotingService {
    /// <summary>
    /// Admits to the hosted objects only callers that the secure channel has signed in as a Windows user
    /// </summary>
    public class LocalUserAuthorization : IAuthorizeRemotingConnection
    {
        /// <summary>
        /// The channel's rejectRemoteRequests already keeps the callers on this machine
        /// </summary>
        public bool IsConnectingEndPointAuthorized(EndPoint endPoint) {
            return true;
        }

        public bool IsConnectingIdentityAuthorized(IIdentity identity) {
            WindowsIdentity windowsIdentity = identity as WindowsIdentity;
            return windowsIdentity != null && windowsIdentity.IsAuthenticated && !windowsIdentity.IsAnonymous && !windowsIdentity.IsGuest;
        }
    }
}
