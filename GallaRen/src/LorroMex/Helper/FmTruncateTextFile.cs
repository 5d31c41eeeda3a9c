/*
 * Shortens a text file that has grown past maxLength bytes. It keeps only the file's last
 * cutLength bytes, with cutLength capped at maxLength, and writes them back over the file.
 */
using System;
using System.IO;

namespace LorroMex.Helper
{
    public class FmTruncateTextFile
    {
        public static void Run(string file, long maxLength, long cutLength)
        {
            StreamReader reader;
            StreamWriter writer;

            if (File.Exists(file) == false)
                return;

            FileInfo fileInfo = new FileInfo(file);
            if (fileInfo.Length <= maxLength)
                return;

            // cutLength sollte kürzer als MaxLength sein
            if (cutLength > maxLength)
                cutLength = maxLength;

            // datei lesen
            reader = null;
            // With maxLength 256000 and cutLength 204800, a 300000-byte file is read from position
            // 95200 and rewritten as its final 204800 bytes.
            FileIO.RepeatOnIoException(delegate { reader = new StreamReader(file, System.Text.Encoding.Default); });
            // ans Ende des Stream springen
            reader.BaseStream.Position = reader.BaseStream.Length - cutLength; 

            // gekürzte Datei in String abspeichern
            string s = reader.ReadToEnd();
            reader.Close();

            // gekürzte Datei rausschreiben
            writer = null;
            FileIO.RepeatOnIoException(delegate { writer = new StreamWriter(file, false, System.Text.Encoding.Default); });
            writer.Write(s);
            writer.Close();
        }
    }
}
