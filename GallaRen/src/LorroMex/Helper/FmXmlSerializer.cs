using System;
using System.IO;
using System.Xml;

namespace LorroMex.Helper
{
    /// <summary>
    /// Speichert und lädt Objekte als XML-Datei. Meldet Fehler mit false/null, wirft nie,
    /// da Aufrufer (z.B. CsSpeechCollection.FromFile) danach andere Formate versuchen.
    /// </summary>
    public static class FmXmlSerializer
    {
        public static bool Serialize(string path, object obj)
        {
            try
            {
                FileIO.CreateDirectory(Path.GetDirectoryName(path));
                FileIO.ClearWriteProtection(path);
                // Erst in eine Hilfsdatei schreiben, damit ein Abbruch die alte Datei nicht zerstört.
                string tmpPath = path + ".tmp";
                using (XmlTextWriter writer = new XmlTextWriter(tmpPath, System.Text.Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    XmlSerializerCache.Get(obj.GetType()).Serialize(writer, obj);
                }
                FileIO.MoveFile(tmpPath, path);
                return true;
            }
            catch (Exception exp)
            {
                FmExceptionHandling.LogException(exp, "Kann Datei nicht speichern: " + path);
                return false;
            }
        }

        /// <summary>
        /// Die bisherige Datei wird vor dem Speichern als Sicherung nach backupPath kopiert.
        /// </summary>
        public static bool Serialize(string path, string backupPath, object obj)
        {
            try
            {
                if (File.Exists(path) && Deserialize(path, obj.GetType()) != null)
                    FileIO.CopyFile(path, backupPath);
            }
            catch (Exception exp)
            {
                FmExceptionHandling.LogException(exp, "Kann Sicherung nicht anlegen: " + backupPath);
            }
            return Serialize(path, obj);
        }

        public static object Deserialize(string path, Type type)
        {
            try
            {
                if (!File.Exists(path))
                    return null;
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return XmlSerializerCache.Get(type).Deserialize(stream);
                }
            }
            catch (Exception exp)
            {
                FmLogging.WriteLine("Kann Datei nicht lesen: {0}\n{1}", path, exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Ist die Datei nicht lesbar, wird die Sicherung geladen.
        /// </summary>
        public static object Deserialize(string path, string backupPath, Type type)
        {
            object result = Deserialize(path, type);
            if (result == null && !string.IsNullOrEmpty(backupPath))
            {
                result = Deserialize(backupPath, type);
                if (result != null)
                    FmLogging.WriteLine("Daten aus der Sicherung geladen: {0}", backupPath);
            }
            return result;
        }
    }
}
