using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using LorroMex.Helper;

namespace TalraDor.Mail
{
    /// <summary>
    /// Schickt eine Datei (z.B. die Logdatei) an die Fehleradresse des Herstellers (OnlineCred.ErrorEmailUrl).
    /// </summary>
    public class CsErrorMail
    {
        /// <summary>
        /// Versendet die Datei über den eingestellten Proxy. Ist sie größer als maxKb Kilobyte,
        /// werden nur ihre letzten maxKb Kilobyte verschickt.
        /// </summary>
        /// <returns>true, wenn der Server den Empfang bestätigt hat.</returns>
        public static bool SendFile(string file, int maxKb)
        {
            if (!File.Exists(file))
            {
                FmLogging.Write("SendFile: Datei existiert nicht: \n" + file);
                return false;
            }

            string tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string tempFile = Path.Combine(tempDir, Path.GetFileName(file));
            try
            {
                Directory.CreateDirectory(tempDir);
                CopyEnd(file, tempFile, maxKb * 1024L);

                using (CsHttpRequest request = new CsHttpRequest())
                {
                    request.Proxy = CsProxy.Proxy;
                    request.Credentials = new NetworkCredential(OnlineCred.UploadUser, OnlineCred.Uploadpwd);
                    request.CreateRequest(OnlineCred.ErrorEmailUrl)
                        .PostData(new CsFileUploadData(tempFile, new Dictionary<string, string>(), "file", "text/plain"))
                        .CreateResponse()
                        .CheckResponseStatusErrorHeaderAndOkHeader("Die Datei '{0}' konnte nicht versendet werden.", file);
                }
                FmLogging.Write("Dateiversand abgeschlossen: " + file);
                return true;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Die Datei '{0}' konnte nicht versendet werden.", file));
                MessageBox.Show("Die Datei konnte nicht übertragen werden!\n\n" + ex.Message);
                return false;
            }
            finally
            {
                try
                {
                    Directory.Delete(tempDir, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Kopiert die letzten maxBytes der Datei; die Quelle darf dabei zum Schreiben geöffnet sein (Logdatei).
        /// </summary>
        private static void CopyEnd(string source, string dest, long maxBytes)
        {
            using (FileStream input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream output = new FileStream(dest, FileMode.Create, FileAccess.Write))
            {
                if (input.Length > maxBytes)
                {
                    input.Seek(-maxBytes, SeekOrigin.End);
                }
                input.CopyTo(output);
            }
        }
    }
}
