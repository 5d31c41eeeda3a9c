/*
 * Appends one semicolon-separated row per call to a CSV file named after the game in the user's
 * Personal folder. The row starts with the current date and time and the current user's name,
 * followed by the given entries. A header row is written only when the file did not exist before
 * the call, so callers must keep the same entries in the same order for the columns to line up.
 * Errors are logged and rethrown wrapped with the file path.
 */
using System;
using System.Text;
using System.IO;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Export
{
    public class CsManualCsvExport
    {
        public static void Export(string gameName, params CsExportEntry[] items)
        {
            // These two fixed columns always come first, so a call with 3 entries writes 5 fields.
            CsExportEntry Date = new CsExportEntry("Datum/Uhrzeit", DateTime.Now.ToShortDateShortTimeString() );
            CsExportEntry Name = new CsExportEntry("Anwender", CsUser.CurrentUser.Name);

            CsExportEntry[] Items = new CsExportEntry[items.Length + 2];
            Items[0] = Date;
            Items[1] = Name;
            for (int i = 0; i < items.Length; i++ )
            {
                Items[i + 2] = items[i];
            }

            string filePath = GetExportFileName(gameName);
            // Checked before the writer opens, because opening in append mode creates the file and
            // would make a later check always true.
            bool filePathDoesNotExist = !(File.Exists(filePath));

            try
            {
                StreamWriter writer = null;
                // Only opening the file goes through RepeatOnIoException; the writes and Dispose
                // run outside it.
                FileIO.RepeatOnIoException( delegate()
                {
                    writer = new StreamWriter(filePath, true, Encoding.Default);
                } );

                if (filePathDoesNotExist)
                {
                    WriteHeader(writer, Items);
                }

                WriteLine(writer, Items);

                writer.Dispose();

            }
            catch (Exception ex)
            {
                string msg = string.Format("Kann die Datei {0} nicht erzeugen!", filePath);
                FmExceptionHandling.LogException(ex, msg);
                throw new Exception(msg, ex);
            }

        }

        static void WriteLine(StreamWriter writer, CsExportEntry[] items)
        {
            string row = string.Empty;
            foreach (CsExportEntry item in items)
            {
                // Every entry's Value must be non-null, since ToString is called on it. Values are
                // written as they are, without quoting.
                row = row.Append(";", item.Value.ToString());
            }

            writer.WriteLine(row);
        }

        static void WriteHeader(StreamWriter writer, CsExportEntry[] items)
        {
            string row = string.Empty;
            foreach (CsExportEntry item in items )
            {
                row = row.Append(";", item.Header);
            }

            writer.WriteLine(row);
        }

        public static string GetExportFileName(string gameName)
        {
            string docuPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // gameName must not be null. The file always lands directly in the Personal folder
            // with a .csv extension.
            return Path.Combine(docuPath, string.Format("{0}.csv", gameName.RemoveInvalidPathChars()));
        }
    }

    public class CsExportEntry
    {
        public string Header { get; set; }
        public object Value { get; set; }
        public CsExportEntry(string Header, object Value)
        {
            this.Header = Header;
            this.Value = Value;
        }
    }
}
