/*
 * Serves the separate licence-management program over remoting. It reads and changes state only
 * through the static ClientService.Instance, so a ClientService must already exist when any call
 * arrives.
 */
using GallaRen.Data;
using GallaRen.Remoting;
using System;
using System.Collections.Generic;

namespace LorroMex.FmServer
{
    [Serializable]
    class LicenseService : MarshalByRefObject, IFmServerLicenseService
    {
        public List<ComputerLicenseData> GetComputerLicencenses()
        {
            // Reads through ComputerLicenseList.Instance instead of the ClientService's own list.
            return ComputerLicenseList.Instance.GetAll();
        }

        public FmServerState GetServerState()
        {
            // NumFreeLicenses uses the smaller of the two limits; for example, with 4 free machine
            // licences and 2 free connections, 2 further clients can connect.
            return new FmServerState()
            {
                NumAvailableLicenses = ClientService.Instance.NumAvailableLicenses,
                NumFreeLicenses = Math.Min(ClientService.Instance.NumFreeMachineLicenses, ClientService.Instance.NumFreeClientConnections),
                NumRunningApps = ClientService.Instance.NumConnectedClients,
                NumUsedMachineLicenses = ClientService.Instance.NumUsedMachineLicenses
            };
        }

        /// <summary>
        /// Returns false while an instance is still running on that machine; see
        /// ClientService.RemoveMachineLicense.
        /// </summary>
        public bool FreeComputerMachineLicense(string computerId)
        {
            return ClientService.Instance.RemoveMachineLicense(computerId);
        }

        /// <summary>
        /// The licence program's alive check doubles as a login message in the server log.
        /// </summary>
        public void AliveCheck()
        {
            ClientService.Instance.OnServerMessage(ClientService.MessageType.Hint, "Lizenzprogramm hat sich angemeldet");            
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
