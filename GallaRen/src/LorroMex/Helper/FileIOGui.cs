/*
 * Wraps FileIO checks and directory creation so that each failure is written to FmLogging and
 * shown in one message box, and the caller gets false or null instead of an exception. The checks
 * build on each other: CreateDirectoryAndCheckWritePermission ends in
 * CheckDirectoryExistenceAndPermission, which first calls CheckDirectoryExistence, and
 * OpenStreamWriterWithCheck first runs PrepareForFileWrite.
 */
using System;
using System.IO;
using System.Text;
using GallaRen.Controls;

namespace LorroMex.Helper
{
    /// <summary>
    /// Dateioperationen von FileIO, die bei einem Fehler eine Meldung anzeigen
    /// </summary>
    public static class FileIOGui
    {
        public static bool CheckDirectoryExistence(string directory)
        {
            if (Directory.Exists(directory))
                return true;
            ShowError("Das Verzeichnis ist nicht vorhanden.", directory);
            return false;
        }

        public static bool CheckDirectoryExistenceAndPermission(string directory)
        {
            if (!CheckDirectoryExistence(directory))
                return false;
            // Permission is tested only once existence is confirmed; a missing directory has
            // already shown its own message, so a failure here never produces two dialogs.
            if (!FileIO.IsWriteDeniedForCurrentUser(directory))
                return true;
            ShowError("Keine Schreibberechtigung für das Verzeichnis.", directory);
            return false;
        }

        public static bool CreateDirectoryAndCheckWritePermission(string directory)
        {
            try
            {
                FileIO.CreateDirectory(directory);
            }
            catch (Exception)
            {
                // Any exception from creating the directory ends here without the write check, so
                // a failed create shows only this message.
                ShowError("Das Verzeichnis kann nicht angelegt werden.", directory);
                return false;
            }
            return CheckDirectoryExistenceAndPermission(directory);
        }

        /// <summary>
        /// Legt das Zielverzeichnis an und entfernt den Schreibschutz der Datei
        /// </summary>
        public static bool PrepareForFileWrite(string path, string errMsg)
        {
            // Every failure, whether an exception or denied write access, falls through to the
            // single ShowError below with the caller's errMsg. The exception itself is swallowed
            // and is not logged here.
            try
            {
                FileIO.CreateDirectory(Path.GetDirectoryName(path));
                FileIO.ClearWriteProtection(path);
                if (!FileIO.IsWriteDeniedForCurrentUser(path))
                    return true;
            }
            catch (Exception)
            {
            }
            ShowError(errMsg, path);
            return false;
        }

        public static StreamWriter OpenStreamWriterWithCheck(string path, bool append, Encoding encoding, string errMsg)
        {
            if (!PrepareForFileWrite(path, errMsg))
                return null;
            try
            {
                // If the path passed the checks but opening still throws, the exception is logged
                // and the user sees errMsg. The caller must handle a null writer.
                return new StreamWriter(path, append, encoding);
            }
            catch (Exception exp)
            {
                FmExceptionHandling.LogException(exp, errMsg);
                ShowError(errMsg, path);
                return null;
            }
        }

        private static void ShowError(string msg, string path)
        {
            FmLogging.WriteLine("{0} {1}", msg, path);
            CsMessageDlg.Show("Fehler", string.Format("{0}\r\n\r\n{1}", msg, path));
        }
    }

    /// <summary>
    /// Hinweis, wenn eine Datei nicht angelegt werden kann
    /// </summary>
    public static class FileCreationErrorHint
    {
        public static void ShowHint(string msg, string path)
        {
            FmLogging.WriteLine("{0} {1}", msg, path);
            CsMessageDlg.Show("Datei kann nicht angelegt werden", string.Format("{0}\r\n\r\n{1}\r\n\r\nBitte prüfen Sie die Zugriffsrechte auf dieses Verzeichnis.", msg, path));
        }
    }
}
