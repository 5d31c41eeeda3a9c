/*
 * Entry point that sets visual styles, points logging at a log file named after the executable and
 * empties it, then runs WartungForm until it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GallaRen;
using LorroMex.Helper;

namespace Fm3Wartung
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FmLogging.LogfilePath = Path.Combine(FmInstPath.LogfileDir, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log");
            FmLogging.TruncateLogFile();

            Application.Run(new WartungForm());
        }
    }
}
