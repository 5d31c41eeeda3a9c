/*
 * Starts the license management window only when this is the sole running instance, a server
 * process runs on the same machine and the license manager reports a multiuser installation.
 * Before any of these checks, Main points the log file at the log directory and truncates it, so
 * each start begins with a fresh log. The checks run in a fixed order and stop at the first one
 * that fails, after a warning dialog. Process names are derived from the executable's own file
 * name, so both the instance check and the server check depend on it.
 */
using GallaRen;
using LorroMex.Helper;
using System;
using System.Windows.Forms;
using System.IO;

namespace LorroMex.FmServer
{
    static class Program
    {
        #region Main-Funktion

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The log is named after the executable, for example an executable named Abc.exe logs
            // to Abc.log inside FmInstPath.LogfileDir.
            FmLogging.LogfilePath = Path.Combine(FmInstPath.LogfileDir, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log");
            FmLogging.TruncateLogFile();



                if (IsAlreadyRunning())
                {
                    MessageBox.Show("Das Programm läuft bereits und kann nicht mehrfach gestartet werden.", "Mehrfacher Programmstart", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The server is found only by process name on the local machine, so a server on
                // another computer does not satisfy this check.
                if (!IsServerRunningOnSameMachine())
                {
                    MessageBox.Show(string.Format("Auf diesem Computer läuft momentan kein LorroMex-Server ({0}.exe).\n\nDer LorroMex-Server und die Lizenzverwaltung müssen auf dem gleichen Computer laufen.", GetFmServerName()), "Programmstart", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (!FmLicenseManager.IsMultiuserInstallation)
                {
                    MessageBox.Show("Für die Verwendung des LorroMex-Servers benötigen Sie eine entsprechende LorroMex Lizenz.\n\nBitte wenden Sie sich hierfür an den LorroMex-Vertrieb", "Fehlende Server-Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                    return;
                }

               
                    // Blocks until the main form closes, and Main then returns.
                    Application.Run(new ServerLicenseMainForm());
                

        }

        #endregion


        #region Helper

        /// <summary>
        /// GetProcessesByName includes the current process, so a single running copy yields 1 and
        /// does not count as already running.
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            // Es gibt maximal 1 andere Instanz (== 2 aktive Prozesse)
            return System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Application.ExecutablePath)).GetLength(0) >= 2;
        }


        private static bool IsServerRunningOnSameMachine()
        {
            // Prüfen, ob auf dem selben Computer auch der Server läuft
            return System.Diagnostics.Process.GetProcessesByName(GetFmServerName()).Length > 0;
        }


        private static string GetFmServerName()
        {
            // Takes the first three characters of the executable name and appends "Server", for
            // example XyzTool gives XyzServer. A name shorter than three characters makes
            // Substring throw.
            return Path.GetFileNameWithoutExtension(Application.ExecutablePath).Substring(0, 3) + "Server";
        }


        private static bool IsAnAdministrator()
        {
            var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            if (identity == null)
                return true;

            var principal = new System.Security.Principal.WindowsPrincipal(identity);

            if (principal == null)
                return true;

            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        #endregion
    }
}
