/*
 * Wraps a remote license service reached over TCP in static methods and keeps the proxy and the
 * loaded configuration in shared static fields. Init must succeed before any other call. It loads
 * the configuration, applies its user data directory, creates the proxy and requires a liveness
 * check to answer within the timeout. The query and release methods catch every exception, show a
 * communication error and request application exit. The query methods then return null, so callers
 * must tolerate a null result.
 */
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.Helper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorroMex.FmServer
{
    public class ServerCommunication
    {
        /// <summary>
        /// Upper bound for the initial AliveCheck. A server that does not answer within 10 seconds
        /// counts as unreachable.
        /// </summary>
        private const int serverConnectTimeout = 10000; // Milliseconds

        private static IFmServerLicenseService server;
        public static FmServerConfig config;


        /// <summary>
        /// Each step runs only if the previous one succeeded, and the first failure returns false.
        /// The config field stays set even when a later step fails.
        /// </summary>
        public static bool Init()
        {
            config = FmServerConfig.Load(true);
            if (config == null)
                return false;

            if (!FmAlternativeUserDataPath.Set(config.UserDataDir))
                return false;

            if (!InitializeServerObject())
                return false;

            return true;
        }


        public static FmServerState GetServerState()
        {
            try
            {
                return server.GetServerState();
            }
            catch (Exception e)
            {
                // Application.Exit only requests shutdown, so execution continues and the caller
                // still receives null.
                ShowConnectionErrorAndExit(e.Message);
                return null;
            }
        }


        public static List<ComputerLicenseData> GetComputerLicensesState()
        {
            try
            {
                return server.GetComputerLicencenses();
            }
            catch (Exception e)
            {
                ShowConnectionErrorAndExit(e.Message);
                return null;
            }
        }


        public static void RemoveMachineLicense(string machineId)
        {
            try
            {
                // A false result means the server refused to free the license. The user gets a
                // warning, and no exception is involved.
                if (!server.FreeComputerMachineLicense(machineId))
                    MessageBox.Show("Die Lizenz kann nicht freigegeben werden, solange LorroMex auf diesem Arbeitsplatz noch läuft.", "LorroMex Lizenz freigeben", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception e)
            {
                ShowConnectionErrorAndExit(e.Message);
            }
        }


        /// <summary>
        /// Creating the proxy does not by itself show that the server answers. Only a successful
        /// AliveCheck within the timeout returns true. Both a timeout and an exception lead to the
        /// same dialog.
        /// </summary>
        private static bool InitializeServerObject()
        {
            Exception exception = null;

            try
            {
                // Kommunikation mit dem Server einrichten
                server = (IFmServerLicenseService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerLicenseService), FmServerConfig.LicenseServiceUri, config.Hostname, config.PortNumber);

                // Basiszugriff auf den Server-Service
                if (FmMultithreading.RunWithTimeout(() => server.AliveCheck(), serverConnectTimeout, out exception))
                    return true;
            }
            catch (Exception exc)
            {
                exception = exc;
            }

            // Shows the configured host and port next to the error text, so the user can correct
            // the settings before restarting.
            string serverConfigRelatedDesc = string.Format("Fehlermeldung:\n{0}\n\nIhre aktuellen Einstellungen:\nServer-Computer: {1}\nPortnummer: {2}\n\nKorrigieren Sie ggf. die Einstellungen und starten Sie das Programm neu.", exception.Message, config.Hostname, config.PortNumber);
            CsMessageDlg.Show("Keine Verbindung", "Das Programm kann keine Verbindung zum LorroMex-Server aufbauen\n\nEvtl. ist der Server nicht gestartet, er kann nicht über das Netzwerk erreicht werden oder die eingestellten Verbindungsparameter sind nicht korrekt.\n\n", serverConfigRelatedDesc);
            return false;
        }


        private static void ShowConnectionErrorAndExit(string exceptionText)
        {
            CsMessageDlg.Show("Kommunikationsfehler", "Die Kommunikation mit dem LorroMex-Server ist fehlgeschlagen.\n\nDas Programm muss beendet werden.", exceptionText);
            Application.Exit();
        }

        private static void ShowConnectionErrorAndExit()
        {
            ShowConnectionErrorAndExit(null);
        }
    }
}
