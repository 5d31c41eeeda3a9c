using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GallaRen;

namespace LorroMex.Helper
{
    /// <summary>
    /// Zeigt PDF-Dateien mit dem mitgelieferten PDF-Viewer an, der neben dem Programm liegt.
    /// </summary>
    public class FmPDFViewer
    {
        /// <returns>false, wenn die Datei oder der Viewer fehlt oder der Viewer nicht startet</returns>
        public static bool ShowPdf(string pdfFilePath)
        {
            try
            {
                string viewer = Path.Combine(Application.StartupPath, FmInstPath.PdfViewerFileName);
                if (!File.Exists(pdfFilePath) || !File.Exists(viewer))
                {
                    FmLogging.WriteLine("PDF kann nicht angezeigt werden: {0} / {1}", pdfFilePath, viewer);
                    return false;
                }

                // Pfad in Anführungszeichen, da er Leerzeichen enthalten kann
                Process.Start(viewer, "\"" + pdfFilePath + "\"");
                return true;
            }
            catch (Exception ex)
            {
                FmLogging.WriteLine("PDF-Viewer konnte nicht gestartet werden: {0}", ex.Message);
                return false;
            }
        }
    }
}
