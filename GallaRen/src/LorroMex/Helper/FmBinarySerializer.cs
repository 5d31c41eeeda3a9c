/*
 * Saves and loads single objects with BinaryFormatter. A failed write logs its exception and
 * returns false, while a failed read or a missing file only returns null, so callers cannot tell a
 * missing file from an unreadable one.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorroMex.Helper
{
    /// <summary>
    /// Speichert und lädt Objekte binär (BinaryFormatter). Fehler: false bzw. null.
    /// </summary>
    public static class FmBinarySerializer
    {
        public static bool Serialize(string path, object obj)
        {
            try
            {
                // The directory is created and ClearWriteProtection is called before
                // FileMode.Create, which creates the file or truncates an existing one.
                FileIO.CreateDirectory(Path.GetDirectoryName(path));
                FileIO.ClearWriteProtection(path);
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    new BinaryFormatter().Serialize(stream, obj);
                }
                return true;
            }
            catch (Exception exp)
            {
                FmExceptionHandling.LogException(exp, "Kann Datei nicht speichern: " + path);
                return false;
            }
        }

        public static object Deserialize(string path)
        {
            try
            {
                // A missing file returns null without a log line. FileShare.Read lets other
                // readers keep the file open during the read.
                if (!File.Exists(path))
                    return null;
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception exp)
            {
                FmLogging.WriteLine("Kann Datei nicht lesen: {0}\n{1}", path, exp.Message);
                return null;
            }
        }
    }
}
