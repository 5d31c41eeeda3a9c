/*
 * Runs the export program as a separate mono process against a data file built in the constructor,
 * then checks the CSV it writes. Each test instance gets its own temp folder: the constructor
 * saves two users and three results, Run starts the exporter with the data file, the CSV path and
 * a mode flag, and the tests compare the CSV lines with Rows. Mode "-a" must replace an existing
 * line, "+a" must keep it and append after it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using GallaRen.Data;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// FmExport.exe started as its user starts it, on a user data file written by the program's own
    /// CsApplicationData: two users, results of two games (points and time).
    /// </summary>
    [Collection("Data")]
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix keeps folders of separate test instances apart; Dispose removes the
        /// folder with everything in it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FmExportTests_" + Guid.NewGuid().ToString("N"));
        private readonly string appData;
        private readonly string csv;
        /// <summary>
        /// A fixed date lets Rows format the expected date with ToShortDateString in the current
        /// culture.
        /// </summary>
        private readonly DateTime date = new DateTime(2026, 3, 14, 10, 0, 0);

        public ExportTests()
        {
            Directory.CreateDirectory(dir);
            appData = Path.Combine(dir, "AppData.xml");
            csv = Path.Combine(dir, "Daten.csv");

            // the single-user program writes the file (as a fresh process starts)
            FmClientServerMode.IsActive = false;
            CsApplicationData data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
            CsUser anna = new CsUser { Name = "Anna" };
            anna.CreateId();
            CsUser bert = new CsUser { Name = "Bert" };
            bert.CreateId();
            data.UserCollection.Add(anna);
            data.UserCollection.Add(bert);
            data.AllPlayData[EsGames.Ballonjagd].PlayResults.Add(new CsPlayResultPoints(anna.Id) { Points = 42, Level = 2, Date = date });
            data.AllPlayData[EsGames.Ballonjagd].PlayResults.Add(new CsPlayResultPoints(bert.Id) { Points = 30, Level = 1, Date = date });
            // A time result, so its expected row ends in "Sekunden" where the two points results
            // end in "Punkte".
            data.AllPlayData[EsGames.Zitate].PlayResults.Add(new CsPlayResultTime(anna.Id) { Time = 17, Level = 3, Date = date });
            // Asserting the save stops the test here rather than letting the exporter run on a
            // missing file.
            Assert.True(CsApplicationDataIO.Save(data, appData, null));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Run(string mode)
        {
            // Both paths are quoted so a temp path with spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" \"{2}\" {3}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FmExport.exe"), appData, csv, mode));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process p = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the child;
                // the 60 s limit fails a hung export.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                return output;
            }
        }

        private string[] Rows
        {
            get
            {
                // Rows follow insertion order: Anna and Bert for Ballonjagd, then Anna for Zitate.
                string d = date.ToShortDateString();
                return new[] {
                    "\"Anna\";\"Ballonjagd\";" + d + ";2;42;Punkte",
                    "\"Bert\";\"Ballonjagd\";" + d + ";1;30;Punkte",
                    "\"Anna\";\"Zitate\";" + d + ";3;17;Sekunden" };
            }
        }

        [Fact]
        public void MinusA_RecreatesTheFileWithOneRowPerResult()
        {
            File.WriteAllText(csv, "alte Zeile\n", Encoding.Default);

            Assert.Contains("Export ok", Run("-a"));

            Assert.Equal(Rows, File.ReadAllLines(csv, Encoding.Default));
        }

        [Fact]
        public void PlusA_AppendsToTheExistingFile()
        {
            File.WriteAllText(csv, "alte Zeile\n", Encoding.Default);

            Assert.Contains("Export ok", Run("+a"));

            string[] lines = File.ReadAllLines(csv, Encoding.Default);
            // Four lines are the old line plus one row for each of the three results.
            Assert.Equal(4, lines.Length);
            Assert.Equal("alte Zeile", lines[0]);
            Assert.Equal(Rows, new[] { lines[1], lines[2], lines[3] });
        }
    }
}
