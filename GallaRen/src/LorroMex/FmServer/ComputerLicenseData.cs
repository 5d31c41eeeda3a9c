/*
 * Serializable record of one computer's license connection: the computer id, the Windows user name
 * and the last connection time. Each value is a plain get/set property over a private field, and
 * ToString joins all three into one line with " / " for display or logging.
 */
using System;
using LorroMex.Helper;

namespace LorroMex.FmServer
{
    [Serializable]
    public class ComputerLicenseData
    {
        public string ComputerId
        {
            get { return computerId; }
            set { computerId = value; }
        }
        private string computerId;
        public string WindowsUserName
        {
            get { return windowsUserName; }
            set { windowsUserName = value; }
        }
        private string windowsUserName;
        public DateTime LastConnectionTime
        {
            get { return lastConnectionTime; }
            set { lastConnectionTime = value; }
        }
        private DateTime lastConnectionTime;

        public override string ToString()
        {
            return string.Format("{0} / {1} / {2}", ComputerId, WindowsUserName, this.LastConnectionTime.ToShortDateShortTimeString());
        }
    }
}
