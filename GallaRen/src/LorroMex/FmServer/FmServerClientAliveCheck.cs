/*
 * Remoting callback object that the license server calls to prove it can reach this client. Each
 * AliveCheck call sets a static flag, which FmServerManager polls after connecting.
 */
using System;
using GallaRen.Remoting;

namespace LorroMex.FmServer
{
    [Serializable]
    public class FmServerClientAliveCheck : MarshalByRefObject, IFmRemotingAliveCheck
    {
        private const int LeaseTimeInSeconds = 600;
        private static bool isCalledByServer;

        public FmServerClientAliveCheck()
        {
        }

        public static bool IsCalledByServer
        {
            get { return isCalledByServer; }
            set { isCalledByServer = value; }
        }

        /// <summary>
        /// Returning null gives the remote object no lease, so the server's proxy to it does not
        /// expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // don't use a lease.
            return null;
        }

        public void AliveCheck()
        {
            isCalledByServer = true;
        }
    }
}
