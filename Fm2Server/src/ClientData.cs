/*
 * Holds the data the server keeps for one connected client instance. CreateFrom copies it from the
 * connect request, and RegisterUser fills CurrentUserId later; ToString is the form used in the
 * server's log messages.
 */
using GallaRen.Remoting;
using System;

namespace LorroMex.FmServer
{
    /// <summary>
    /// The alive-check handle stored here is what ActiveClients.IsClientAlive calls back on.
    /// </summary>
    [Serializable]
    public class ClientData
    {
        public string AppInstanceId { get; set; }
        public FmServerClientAliveCheck ClientAliveCheck { get; set; }
        public string ComputerId { get; set; }
        public string WindowsUserName { get; set; }
        public string CurrentUserId { get; set; }

        public static ClientData CreateFrom(FmServerConnectParam connectParam)
        {
            ClientData client = new ClientData();
            client.AppInstanceId = connectParam.AppInstanceId;
            client.ClientAliveCheck = connectParam.ClientAliveCheck;
            client.ComputerId = connectParam.ComputerId;
            client.WindowsUserName = connectParam.WindowsUserName;

            // RegisterUser sets this and UnregisterUser clears it; CheckUserLock uses it to find
            // which instance holds a user.
            client.CurrentUserId = null; // vorerst noch nicht bekannt
            return client;
        }

        public override string ToString()
        {
            return string.Format("{0} / {1} / {2}", ComputerId, WindowsUserName, AppInstanceId);
        }
    }
}
