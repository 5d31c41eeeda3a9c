/*
 * Starts the licence server and exposes its counts to the host. Start loads the configuration,
 * sets an alternative user-data folder if one is configured, and attaches the host's handlers. It
 * then loads the machine licences, publishes the client and licence services over TCP and runs the
 * server licence checks. Any failing step posts Application.Exit and returns false. Setup failures
 * also set ServerState to an error, so clients that still connect are refused. The licence checks
 * set the error state themselves.
 */
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.Helper;
using System;
using System.Windows.Forms;
using System.IO;
using System.Timers;
using GallaRen;

namespace LorroMex.FmServer
{
    class Server
    {
        /// <summary>
        /// The service is created with the Server, and its constructor makes it
        /// ClientService.Instance, which LicenseService relies on.
        /// </summary>
        public ClientService clientService = new ClientService();

        public LicenseService licenseService = new LicenseService();

        /// <summary>
        /// Server konfigurationsdaten
        /// </summary>

        public FmServerConfig ServerConfig { get; set; }

        public object LockObject { get { return clientService.lockingObject; } }

        /// <summary>
        /// The executable's file name without extension; it prefixes the titles of error dialogs.
        /// </summary>
        public static string ServerName
        {
            get
            {
                string fileName = Application.ExecutablePath;
                return Path.GetFileNameWithoutExtension(fileName);
            }
        }

        public string MachineLicensesFilePath
        {
            get
            {
                return Path.Combine(FmInstPath.UserApplicationDataPath, "MachineLicences.dat");
            }
        }

        public int NumAvailableLicences
        {
            get
            {
                return FmLicenseManager.NumLicenses;
            }
        }

        public int NumFreeMachineLicences
        {
            get
            {
                return clientService.NumFreeMachineLicenses;
            }
        }

        public int NumUsedMachineLicences
        {
            get
            {
                return clientService.NumUsedMachineLicenses;
            }
        }

        /// <summary>
        /// Anzahl der noch freien gleichzeitigen Verbindungen
        /// </summary>
        public int NumFreeClientConnections
        {
            get
            {
                return clientService.NumFreeClientConnections;
            }
        }

        /// <summary>
        /// Anzahl der verbundenen Clients
        /// </summary>
        public int NumConnectedClients
        {
            get
            {
                return clientService.NumConnectedClients;
            }
        }

        /// <summary>
        /// A slot needs both a free machine licence and a free connection, so the smaller count
        /// limits new clients.
        /// </summary>
        public int NumFreeLicenses
        {
            get
            {
                return Math.Min(NumFreeMachineLicences, NumFreeClientConnections);
            }
        }

        /// <summary>
        /// For example, 10 licences, 4 free machine licences and 2 free connections give 10 - 2 = 8
        /// used.
        /// </summary>
        public int NumUsedLicenses
        {
            get
            {
                return NumAvailableLicences - NumFreeLicenses;
            }
        }

        public bool Start(ClientService.ServerMessageDelegate srvMessageHandler, ClientService.UpdateMachineLicencesDelegate srvMachineLicenseUpdate)
        {
            ServerConfig = FmServerConfig.Load(true);
            if (ServerConfig == null) // Konfiguration musste erst eingegeben werden
            {
                // Application.Exit does not end the method, so execution goes on to the error
                // state and the return.
                Application.Exit();
                ServerState.SetError();
                return false;
            }

            if (!string.IsNullOrEmpty(ServerConfig.UserDataDir))
            {
                if (!GallaRen.Controls.FmAlternativeUserDataPath.Set(ServerConfig.UserDataDir))
                {
                    Application.Exit();
                    ServerState.SetError();
                    return false;
                }
            }

            // The handlers are attached before Init so that Init's debug message and its first
            // licence-list update reach the host.
            clientService.ServerMessage += srvMessageHandler;
            clientService.UpdateMachineLicences += srvMachineLicenseUpdate;
            // Must be set before any client can connect, because the setter also stamps the count
            // into the shared ok answer.
            clientService.NumAvailableLicenses = NumAvailableLicences;
            clientService.Init(MachineLicensesFilePath, NumAvailableLicences);

            var pfadAnwenderdaten = FmInstPath.AlternativeUserApplicationDataPath;
            clientService.OnServerMessage(FmServer.ClientService.MessageType.Info, "Pfad der Anwenderdaten: {0}", pfadAnwenderdaten);

            clientService.OnServerMessage(FmServer.ClientService.MessageType.Info, "{0} von {1} Arbeitsplatz-Lizenzen verbraucht", NumUsedLicenses, NumAvailableLicences);

            if (!RegisterClientService(ServerConfig))
            {
                Application.Exit();
                ServerState.SetError();
                return false;
            }

            if (!RegisterLicenseService(ServerConfig))
            {
                Application.Exit();
                ServerState.SetError();
                return false;
            }

            // The check functions set the ServerState error themselves when they fail.
            if (!ServerLicenseCheck.Check(srvMessageHandler))
            {
                Application.Exit();
                return false;
            }


            return true;
        }

        /// <summary>
        /// The TCP channel is set up only here; RegisterLicenseService publishes on the same port
        /// and must run after this.
        /// </summary>
        public bool RegisterClientService(FmServerConfig config)
        {
            FmRemoting.UnpublishObject(clientService, config.PortNumber);
            try
            {
                FmRemoting.SetupServerChannel(config.PortNumber);
            }
            catch (Exception)
            { 
                ShowErrorAndExit("Registrierung fehlgeschlagen", "Der LorroMex-Server konnte seinen TCP-Kommunikationskanal auf dem Port {0} nicht registrieren.\n\nEventuell ist die Portnummer {0} auf diesem Computer bereits belegt.\n\nSollte das der Fall sein, stellen Sie in der LorroMex-Server-Konfiguration bitte eine andere Portnummer ein.", config.PortNumber);
                return false;
            }
            
            try
            {
                FmRemoting.PublishObjectOverTCP(clientService, FmServerConfig.ClientServiceUri, config.PortNumber);
            }
            catch (Exception ex)
            {
                ShowErrorAndExit("Registrierung fehlgeschlagen", "Der LorroMex-Server kann seine Dienste nicht bereitstellen.\n\nFehlermeldung: \n{0}\n\n", ex.Message);
                return false;
            }

            clientService.OnServerMessage(FmServer.ClientService.MessageType.Info, "Client Service auf Port {0} registriert", config.PortNumber);
            return true;
        }

        public bool RegisterLicenseService(FmServerConfig config)
        {
            FmRemoting.UnpublishObject(licenseService, config.PortNumber);

            try
            {
                FmRemoting.PublishObjectOverTCP(licenseService, FmServerConfig.LicenseServiceUri, config.PortNumber);
            }
            catch (Exception ex)
            {
                ShowErrorAndExit("Registrierung fehlgeschlagen", "Der LorroMex-Server kann seinen Lizenzdienst nicht bereitstellen.\n\nFehlermeldung: \n{0}\n\n", ex.Message);
                return false;
            }

            clientService.OnServerMessage(FmServer.ClientService.MessageType.Info, "License Service auf Port {0} registriert", config.PortNumber);
            return true;
        }

        public bool RemoveMachineLicense(string computerId)
        {
            return clientService.RemoveMachineLicense(computerId);
        }

        /// <summary>
        /// The message is stored in ServerState before the dialog, so Connect can return it to
        /// clients even while the modal box is open.
        /// </summary>
        private void ShowErrorAndExit(string title, string msgFormat, params object[] msgParams)
        {
            string msg = string.Format(msgFormat, msgParams) + "\n\nDas Programm wird beendet";
            title = string.Format("{0}: {1}", ServerName, title);
            ServerState.SetError(msg);
            FmLogging.WriteLine(msg);
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }

        public void RemoveInactiveClients()
        {
            clientService.RemoveInactiveClients();
        }
    }
}
