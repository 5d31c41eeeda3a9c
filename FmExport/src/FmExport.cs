/*
 * Console entry point that validates three arguments, turns the third into an append flag and
 * hands source path, target path and flag to FmExporter.Export, then prints the outcome.
 */
using System;
using System.Windows.Forms;
using FmExporter;

namespace FmExportConsole
{
    class FmExport
    {
        [STAThread]
        static void Main(string[] args)
        {

            // Any other argument count shows the usage message box and returns before any export.
            if (args.GetLength(0) != 3)
            {
                MessageBox.Show("Ungültiger Programmaufruf:\n\nRichtig wäre:\n\nFmExport <FreshMindeDaten> <ZielDatei> +a/-a\n\n+a = die Daten an die Zieldatei anhängen\n-a = die Zieldatei neu erstellen\n\n\nBeispiel:\n\nFmExport \"C:\\Programme\\LorroMex 2\\Daten\\common\\user\\AppData\\AppData.xml\" c:\\Daten.csv +a\n( = die Übungsdaten an die Daten.csv Datei anhängen)\n\nFmExport \"C:\\Programme\\LorroMex 2\\Daten\\common\\user\\AppData\\AppData.xml\" c:\\Daten.csv -a\n( = die Zieldatei Daten.csv mit den exportierten Daten neu erstellen)");
                return;
            }

            bool blnappendFile = false;

            // Only "+a" or "+A" set the flag; "-a" and any other value pass false.
            if (args[2] == "+a" || args[2] == "+A")
            {
                blnappendFile = true;            
            }

            FmExporter.FmExporter fmExporter = new FmExporter.FmExporter();
            Console.WriteLine("Exportiere {0} nach {1}",args[0],args[1]);
            
            // Failure is only printed; the exit code stays unchanged.
            if (fmExporter.Export(args[0], args[1], blnappendFile))
            {
                Console.WriteLine("Export ok\n");
            }
            else
            {
                Console.WriteLine("Fehler beim Export\n");
            }
        }
    }
}
