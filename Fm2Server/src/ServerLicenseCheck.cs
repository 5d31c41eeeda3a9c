/*
 * Checks the server's own licence through FmLicenseManager: the test period, the multi-user
 * licence, activation and an online serial-number check. Each failure sets ServerState to an error
 * with a text that Connect passes on to clients, and may show a dialog. Check runs the steps in
 * order and stops at the first failure; the online check runs last, asynchronously, and closes the
 * application from its callback.
 */
using GallaRen;
using GallaRen.Controls;
using GallaRen.Remoting;
using LorroMex.SerNum;
using Installer;
using System;

namespace LorroMex.FmServer
{
    class ServerLicenseCheck
    {
        public static bool Check(ClientService.ServerMessageDelegate srvMessageHandler)
        {
            // Only informs; it does not affect the result.
            ShowValidDate(srvMessageHandler);

            if (!CheckValidDate(true, srvMessageHandler)) { return false; }

            if (!CheckMultiuserLicense()) { return false; }

            if (!CheckForceActivation()) { return false; }

            // Its result is not waited for; Check has already returned true by the time the
            // callback can close the application.
            CheckSerNumOnline();
            
            return true;
        }

        public static void ShowValidDate(ClientService.ServerMessageDelegate srvMessageHandler)
        {
            // A validity date less than five years ahead is shown as a test version.
            if (GallaRen.FmLicenseManager.ValidDate < DateTime.Now.AddYears(5) &&
                srvMessageHandler != null)
            {
                srvMessageHandler(ClientService.MessageType.Hint, "Testversion: " + GallaRen.FmLicenseManager.ValidDateString);
            }
        }

        /// <summary>
        /// Connect calls this with showErrorMessage false, so an expired test period then only logs
        /// and sets the error state, and the same Connect is refused because IsAvailable is now
        /// false.
        /// </summary>
        public static bool CheckValidDate(bool showErrorMessage, ClientService.ServerMessageDelegate srvMessageHandler)
        {
            if (GallaRen.FmLicenseManager.Timeout)
            {
                if(srvMessageHandler != null)
                {
                    srvMessageHandler(ClientService.MessageType.Error, "Der Testzeitraum ist abgelaufen!(" + GallaRen.FmLicenseManager.ValidDateString + ")");
                }

                ServerState.SetError("Der Testzeitraum des LorroMex Servers ist abgelaufen.\r\n\r\nFür den weiteren Betrieb benötigen Sie eine Vollversion bzw. \r\neine Seriennummer, mit der Sie den LorroMex Server aktivieren.");

                if (showErrorMessage)
                {
                    // The dialog is modal; it is disposed once it is closed.
                    LimitedAppStartExceededForm form = new LimitedAppStartExceededForm();
                    form.ShowDialog();
                    form.Dispose();
                }
                return false;
            }
            return true;
        }

        public static bool CheckMultiuserLicense()
        {
            if (!GallaRen.FmLicenseManager.IsMultiuserInstallation)
            {
                ServerState.SetError("Für die Verwendung des LorroMex-Servers benötigen Sie eine entsprechende LorroMex Lizenz.\n\nBitte wenden Sie sich hierfür an den LorroMex-Vertrieb");
                System.Windows.Forms.MessageBox.Show("Für die Verwendung des LorroMex-Servers benötigen Sie eine entsprechende LorroMex Lizenz.\n\nBitte wenden Sie sich hierfür an den LorroMex-Vertrieb", "Fehlende Server-Lizenz", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        public static bool CheckForceActivation()
        {
            if (GallaRen.FmLicenseManager.ForceActivation)
            {
                ServerState.SetError("Der LorroMex Server wurde noch nicht aktiviert.\r\n\r\nBitte geben Sie eine Seriennummer ein, um den LorroMex-Server zu aktivieren.");
                NoSerialNumberInfoForm.Show();
                return false;
            }
            return true;
        }

        public static void CheckSerNumOnline()
        { 
            FmSerNumOnlineCheck.AsyncCheck(GallaRen.FmLicenseManager.SerNum, true,
                delegate(String serNum, string errorText)
                {
                    ServerState.SetError("Fehler bei der Seriennummernprüfung\r\n\r\n" + errorText);
                    CsMessageDlg.Show("Fehler bei der Seriennummernprüfung", errorText);
                    System.Windows.Forms.Application.Exit();
                });
        }
    }
}
