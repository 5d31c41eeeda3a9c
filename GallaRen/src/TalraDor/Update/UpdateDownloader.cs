/*
 * Downloads an update setup into the update folder through a modal DownloadForm, then starts the
 * downloaded file as a new process. The result is true only when the dialog closed with OK and the
 * process started. A cancelled or failed download returns false silently; a failed start returns
 * false after logging the error and showing a message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using GallaRen;
using GallaRen.Data;
using LorroMex.Helper;
using TalraDor.Download;


namespace TalraDor.Update
{
    /// <summary>
    /// Lädt ein Setup von der LorroMex-Webseite in den Update-Ordner.
    /// </summary>
    public class UpdateDownloader
    {
       /// <summary>
       /// Lädt die Update-Datei herunter und führt sie anschließend aus.
       /// </summary>
       public static bool DownloadAndRun(WebVersionsInfo version)
       {
          using (DownloadForm form = new DownloadForm(version.DownloadUrl, 
             FmInstPath.UpdateFileLocalDirectory, 
             true, 
             "LorroMex - Download",
             string.Format("Lädt das LorroMex Update {0} von der LorroMex Webseite...", 
             version.VersionsText), 
             null))
          {
              if (form.ShowDialog() == DialogResult.OK)
              {
                  // The local file name is the last segment of the download URL after slashes
                  // become backslashes, e.g. ".../setup/upd.exe" gives "upd.exe" in the update
                  // directory.
                  string path =
                      Path.Combine(FmInstPath.UpdateFileLocalDirectory,
                          Path.GetFileName(version.DownloadUrl.Replace('/', '\\')));

                  try
                  {
                      Process.Start(path);
                      return true;
                  }
                  catch (Exception e)
                  {
                      FmLogging.Write(string.Format("Update '{0}' kann nicht gestartet werden:\n{1}", path,
                         e.Message));
                      MessageBox.Show(
                          "Das heruntergeladene Update konnte nicht gestartet werden.");
                      return false;
                  }
              }
              return false;
          }
       }
    }
}
