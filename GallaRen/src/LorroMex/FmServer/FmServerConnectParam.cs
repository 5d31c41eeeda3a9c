/*
 * Serializable connect request that describes this program instance to the license server. It
 * holds the instance id, the computer id from FmMachineName (the terminal client name if any), the
 * Windows user name and a callback object. The fields start as empty strings, and the constructor
 * fills all four.
 */
using System;

namespace LorroMex.FmServer
{
    [Serializable]
    public class FmServerConnectParam
    {
        private string appInstanceId = string.Empty;
        private string computerId = string.Empty;
        private string windowsUserName = string.Empty;
        private FmServerClientAliveCheck clientAliveCheck;

        public string AppInstanceId
        {
            get { return appInstanceId; }
            set { appInstanceId = value; }
        }
        public FmServerClientAliveCheck ClientAliveCheck
        {
            get { return clientAliveCheck; }
            set { clientAliveCheck = value; }
        }
        public string ComputerId
        {
            get
            {
                return computerId;
            }
            set
            {
                computerId = value;
            }
        }
        public string WindowsUserName
        {
            get { return windowsUserName; }
            set { windowsUserName = value; }
        }

        public FmServerConnectParam(string appInstanceId)
        {
            this.ComputerId = FmMachineName.GetComputerId();
            this.WindowsUserName = System.Environment.UserName;
            this.AppInstanceId = appInstanceId;
            // FmServerClientAliveCheck derives from MarshalByRefObject, so the server receives a
            // proxy to this instance, and its AliveCheck calls run in this process.
            this.ClientAliveCheck = new FmServerClientAliveCheck();
        }

        public override string ToString()
        {
            return string.Format("{0} / {1} / {2}", this.ComputerId, this.WindowsUserName, this.AppInstanceId);
        }
    }
}
