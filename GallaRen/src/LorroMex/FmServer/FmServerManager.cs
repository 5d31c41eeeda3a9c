/*
 * Manages this program's session with the LorroMex license server over .NET remoting, keeping all
 * state in static fields: a per-run instance GUID, the loaded server config and the remote service
 * proxy. Init must run first; it loads the config, sets the user data directory, then creates and
 * pings the proxy. Connect registers the instance and waits until the server calls back into this
 * process. ChangeUser and UnregisterCurrentUser first verify the connection with CheckConnection
 * and reconnect when the server no longer knows the instance. Most failures show a dialog and
 * request Application.Exit.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using GallaRen.Remoting;
using GallaRen.Controls;
using LorroMex.Helper;
using GallaRen.Data;
using LorroMex.FmServer;

namespace LorroMex.FmServer
{
	public class FmServerManager
	{
        /// <summary>
        /// Timeouts in milliseconds for the RunWithTimeout calls: the initial ping, the connection
        /// check, the disconnect, and the wait for the server's first callback.
        /// </summary>
        private const int serverConnectTimeout = 10000;
        private const int serverAliveTimeout = 3000;
        private const int serverDisconnectTimeout = 5000;
        private const int firstServerMessageTimout = 8000;
        /// <summary>
        /// A fresh GUID is created on each Init call; it identifies this program instance in every
        /// server request.
        /// </summary>
        private static string appInstanceId;
		/// <summary>
		/// The remote proxy is set by InitializeServerObject, so every other method depends on Init
		/// having succeeded first.
		/// </summary>
		private static IFmServerClientService server;
        private static FmServerConfig config;

        public static bool Init()
        {
            // The instance id is created before anything else, because later requests send it.
            appInstanceId = Guid.NewGuid().ToString();
            config = FmServerConfig.Load(true);
            if (config == null)
                return false;

            // Each step needs the previous one, so the first failure stops Init with false.
            if (!FmAlternativeUserDataPath.Set(config.UserDataDir))
                return false;

            if (!InitializeServerObject())
                return false;

            return true;
        }

		/// <summary>
		/// Neither public overload forces the connect; forcing happens only after the user's
		/// consent inside the private overload.
		/// </summary>
		public static bool Connect(out int numLicenses)
		{
            return Connect(false, out numLicenses);
        }

        public static bool Connect()
        {
            int numLicenses;
            return Connect(false, out numLicenses);
        }

        public static void Disconnect()
        {
            Exception ex;
            // A timeout or an exception during logout is only logged. In that case ex holds either
            // a TimeoutException or the exception that was thrown.
            bool result = LorroMex.Helper.FmMultithreading.RunWithTimeout(() => server.Disconnect(appInstanceId),
                serverDisconnectTimeout, out ex);
            if (!result)
            {
                FmLogging.WriteLine("Abmeldung vom FMServer fehlgeschlagen\n{0}", ex.Message);
            }
        }

        public static bool ChangeUser(CsUser user)
		{
            // When this check fails, it has already shown an error and requested exit.
            if (!AssureServerConnectionIsStillAvailable())
                return false;

            try
            {
                FmServerAnswer answer = server.RegisterUser(new FmServerChangeUserParam(appInstanceId, user));
                if (answer.Returncode == FmServerRetcode.Ok)
                {
                    return true;
                }
                else
                {
                    CsMessageDlg.Show("Anwender auswählen", answer.InfoText);
                    return false;
                }
            }
            catch (Exception e2)
            {
                // Any exception from the remoting call is treated as a lost connection: an error
                // dialog is shown and the application exits.
                ShowConnectionErrorAndExit(e2.Message);
                return false;
            }
		}

        public static bool UnregisterCurrentUser()
        {
            // Unregistering means registering the standard user in place of the current one.
            return ChangeUser(CsUser.CreateStandardUser());
        }

        /// <summary>
        /// force is false on the first attempt. It is true only after the user has agreed to use a
        /// new license at the NewLicenseNotConnected prompt.
        /// </summary>
        private static bool Connect(bool force, out int numLicenses)
        {
            numLicenses = 0;

            try
            {
                // Verbindungsdaten mit Windows-Anmeldename vorbesetzen und ob ein Lizenzserver ist oder nicht
                FmServerConnectParam connParam = new FmServerConnectParam(appInstanceId);

                FmServerAnswer serverAnswer;
                // This call has no timeout; exceptions from it reach the catch below and are only
                // logged.
                serverAnswer = server.Connect(connParam, force);

                if (serverAnswer.Returncode == FmServerRetcode.Ok)
                {
                    numLicenses = serverAnswer.NumAvailableLicenses;

                    // An Ok reply is not enough: the server must also be able to reach this
                    // computer. WaitForServerCall checks that and exits the application if it
                    // cannot.
                    if (!WaitForServerCall(connParam.ComputerId))
                        return false;

                    return true;
                }
                else if (serverAnswer.Returncode == FmServerRetcode.NewLicenseNotConnected)
                {
                    DialogResult dlgResult = MessageBox.Show(serverAnswer.InfoText, "LorroMex Lizenz",
                               MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Yes retries the whole connect with force set; any other choice returns
                    // false.
                    if (dlgResult != DialogResult.Yes)
                        return false;
                    else
                        return Connect(true, out numLicenses);
                }
                else
                {
                    // Any other return code is shown with the server's text, and the connect
                    // fails.
                    MessageBox.Show(serverAnswer.InfoText, "LorroMex Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            catch (Exception e)
            {
                FmLogging.WriteLine("Kann Verbindung zum LizenzServer nicht aufbauen.\n{0}", e.Message);
            }

            return false;
        }

        public static bool AssureServerConnectionIsStillAvailable()
        {
            FmServerAnswer serverAnswer = null;

            // Anstatt AliveCheck() zu machen hier zur Probe eine andere Methode aufrufen
            // AliveCheck() selbst sollte immer klappen, CheckConnection() ist aufwendiger und kann scheitern.
            bool result = FmMultithreading.RunWithTimeout(() =>
            {
                serverAnswer = server.CheckConnection(appInstanceId);
            }, serverAliveTimeout);

            // result is false both when the 3-second limit passes and when CheckConnection throws;
            // serverAnswer then stays null.
            if (!result)
            {
                ShowConnectionErrorAndExit();
                return false;
            }
            else if (serverAnswer == null)
            {
                FmLogging.WriteLine("Server.CheckConnection() gibt null zurück!");
                ShowConnectionErrorAndExit();
                return false;
            }
            else if (serverAnswer.Returncode == FmServerRetcode.UnknownClient)
            {
                // UnknownClient means the server no longer knows this instance id. One reconnect
                // is tried, and if it fails the application exits.
                if (Connect())
                    return true;
                else
                {
                    Application.Exit();
                    return false;
                }
            }
            else
                return true;
        }

        private static bool InitializeServerObject()
        {
            Exception ex = null;
            try
            {
                server = (IFmServerClientService)FmRemoting.GetRemoteObjectOverTCP(
                    typeof(IFmServerClientService), FmServerConfig.ClientServiceUri,
                        config.Hostname, config.PortNumber);

                // Succeeds only when AliveCheck returns within 10 seconds without throwing.
                if (FmMultithreading.RunWithTimeout(() => server.AliveCheck(), serverConnectTimeout, out ex))
                    return true;
            }
            catch (Exception e)
            {
                ex = e;
            }

            string title = "Keine Verbindung";
            string headText = "LorroMex kann keine Verbindung zum LorroMex-Server aufbauen\n\n" +
                       "Evtl. ist der Server nicht gestartet, er kann nicht über das Netzwerk erreicht werden " +
                       "oder die eingestellten Verbindungsparameter sind nicht korrekt.\n\n";
            // ex cannot be null here. RunWithTimeout fills it with a TimeoutException or the
            // thrown exception whenever it returns false, and the catch fills it in the other
            // case.
            string desc = string.Format(
                       "Fehlermeldung:\n{0}\n\n" +
                       "Ihre aktuellen Einstellungen:\nServer-Computer: {1}\nPortnummer: {2}\n\n" +
                       "Korrigieren Sie ggf. die Einstellungen und starten Sie LorroMex neu.",
                       ex.Message, config.Hostname, config.PortNumber);

            CsMessageDlg.Show(title, headText, desc);

            return false;
        }

        private static bool WaitForServerCall(string myComputerId)
        {
            // Polls the static flag every 50 ms. The loop ends only when the server's AliveCheck
            // callback has set the flag, so without a callback RunWithTimeout returns false after
            // 8 seconds.
            bool result = FmMultithreading.RunWithTimeout(() =>
            {
                while (true)
                {
                    if (FmServerClientAliveCheck.IsCalledByServer)
                        break;
                    Thread.Sleep(50);
                }
            }, firstServerMessageTimout);

            // Calls from this computer to the server work, but no call came back. The dialog
            // therefore names both computers, and the application exits.
            if (!result)
            {
                string desc = string.Format(
                    "Der LorroMex-Server kann keine Verbindung zu diesem Programm aufbauen.\n\n" +
                    "D.h. die Verbindung vom Computer '{0}' zu diesem Computer ('{1}') kann nicht hergestellt werden.\n\n" +
                    "Die Kommunikation in der umgekehrten Richtung, also von diesem Computer zum Server funktioniert.\n\n" +
                    "Ist ihr Netzwerk richtig konfiguriert?\nBitte wenden Sie sich an Ihren Systemadministrator.\n\n",
                    config.Hostname, myComputerId);
                CsMessageDlg.Show("Kommunikationsfehler", desc);
                Application.Exit();
            }

            return result;
        }

        /// <summary>
        /// exceptionText is null when this is called through the overload without arguments.
        /// </summary>
        private static void ShowConnectionErrorAndExit(string exceptionText)
        {
            string headText = "Keine Verbindung zum LorroMex-Server.\n\nFresh Minder muss beendet werden.";
            CsMessageDlg.Show("Keine Verbindung zum LorroMex-Server", headText, exceptionText);
            Application.Exit();
        }

        private static void ShowConnectionErrorAndExit()
        {
            ShowConnectionErrorAndExit(null);
        }
    }
}
