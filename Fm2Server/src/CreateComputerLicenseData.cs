/*
 * Builds the machine-licence record for a client, stamped with the local time of the call, so that
 * each use by HandleClientLicense records the time of the latest connection.
 */
using GallaRen.Data;
using GallaRen.Remoting;
using System;

namespace LorroMex.FmServer
{
    class CreateComputerLicenseData
    {
        public static ComputerLicenseData CreateFrom(ClientData client) 
        {
            return new ComputerLicenseData()
            {
                ComputerId = client.ComputerId,
                WindowsUserName = client.WindowsUserName,
                LastConnectionTime = DateTime.Now
            };
        }
    }
}
