/*
 * Entry point of the server: sets visual styles, points logging at a file named after the
 * executable and empties it, then refuses to start if another process with the same name runs, and
 * otherwise runs ServerMainForm until it closes. The log is truncated before the instance check.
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

            // For an executable X.exe the log becomes X.log in FmInstPath.LogfileDir.
            FmLogging.LogfilePath = Path.Combine(FmInstPath.LogfileDir, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log");
            FmLogging.TruncateLogFile();

            if (IsAlreadyRunning())
            {
                MessageBox.Show("Das Programm läuft bereits und kann nicht mehrfach gestartet werden.", "Mehrfacher Programmstart", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Application.Run(new ServerMainForm());
        }

        #endregion


        #region Helper

        /// <summary>
        /// Der eigene Prozess zählt mit, ab 2 Prozessen läuft also bereits eine andere Instanz
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            // Matches processes by file name only, regardless of folder.
            return System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Application.ExecutablePath)).GetLength(0) >= 2;
        }

        #endregion
    }
}
