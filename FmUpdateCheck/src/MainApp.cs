/*
 * Runs the update check dialog and, when it returns version info, passes that info to
 * UpdateDownloader.DownloadAndRun.
 */
using System;
using TalraDor.Update;
using System.Windows.Forms;

namespace FmUpdateCheck {
    public class MainApp {
        [STAThread]
        static void Main() {
            // Called before CheckForUpdate so that any controls it creates get visual styles.
            Application.EnableVisualStyles();
            WebVersionsInfo info = UpdateCheckGui.CheckForUpdate();
            if (info != null) // new version is available
                UpdateDownloader.DownloadAndRun(info);
        }
    }
}
