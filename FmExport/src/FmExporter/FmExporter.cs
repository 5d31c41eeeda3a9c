/*
 * Copies stored play results from an application data file into a semicolon-separated text file,
 * one line per result. Export first loads the file into the shared static CsApplicationData.Data,
 * then opens the target writer, then walks the registered games and hands each to ExportData,
 * which writes rows through ExportRow. Failures are shown to the user in a message box and
 * reported as a false return rather than thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace FmExporter {
	public class FmExporter {
		#region Konstruktor

		/// <summary>
		/// Only the games registered by CsGameProperties.AddAllGames are exported, in its order.
		/// </summary>
		public FmExporter() {
			CsGameProperties.AddAllGames();
		}

		#endregion

		#region Implementierung

		/// <summary>
		/// Führt die Exportierung durch.
		/// </summary>
		/// <param name="AppDataFile">Quelldatei (Abfrageergebnis)</param>
		/// <param name="OutputFile">Zieldatei.</param>
		/// <param name="Append">True: Die Datei am Ende erweitern, False: Die Datei neu anlegen.</param>
		/// <returns>True: Daten wurden exportiert, False: Es ist ein Fehler aufgetreten.</returns>
		public bool Export(string AppDataFile, string OutputFile, bool Append) {


			// Loading must come first: ExportRow looks users up in CsApplicationData.Data, which
			// this call replaces.
			if (!this.OpenLorroMexAppData(AppDataFile)) {
				return false;
			}
			
			var Out = this.OpenOutputFile(OutputFile, Append);
			if (Out == null) {
				return false;
			}

			bool Ret = true;
			foreach (CsGameProperties GameProps in CsGameProperties.Games) {
				if (!this.ExportData(Out, GameProps.GameId)) {
					Ret = false;
					// The first failing game ends the loop; rows already written for earlier games
					// stay in the file.
					break;
				}
			}

			// Close flushes the buffered rows; ExportData catches its own exceptions, so this line
			// is reached once the writer is open.
			Out.Close();

			return Ret;
		}

		private bool OpenLorroMexAppData(string FileName) {
			if (!File.Exists(FileName)) {
				MessageBox.Show(string.Format("Die Datei\n\n{0}\n\nexistiert nicht oder kann nicht zugegriffen werden",
						FileName));
				return false;
			}

			try {
				CsApplicationData.Data = CsApplicationDataSingleUser.Load(FileName);
			} catch (Exception e) {
				MessageBox.Show(string.Format("Die Datei\n\n{0}\n\nkann nicht eingelesen werden\n\nFehler: {1}",
							FileName, e.Message));
				return false;
			}

			return true;
		}

		public string GetAppDataDirectory() {
			return (FmGamePath.ApplicationData);
		}

		private StreamWriter OpenOutputFile(string FileName, bool Append) {
			string Dir = Path.GetDirectoryName(FileName);

			if (!Directory.Exists(Dir)) {
				MessageBox.Show(string.Format("Das Zielverzeichnis\n\n{0}\n\nexistiert nicht oder kann nicht zugegriffen werden",
						Dir));
				return null;
			}

			try {
				// With Append false an existing file is overwritten; Encoding.Default writes in
				// the system's default code page.
				StreamWriter sw = new StreamWriter(FileName, Append, Encoding.Default);
				return sw;
			} catch (Exception e) {
				MessageBox.Show(string.Format("Die Datei\n\n{0}\n\nkann nicht geöffnet werden\n\nFehler: {1}",
							FileName, e.Message));
				return null;
			}
		}

		private bool ExportData(StreamWriter Writer, EsGames GameId) {
			try {
				string GameName = CsGameProperties.Find(GameId).Name;

				foreach (CsPlayDataBase Data in CsApplicationData.GetGamePlayResults(GameId)) {
					ExportRow(Writer, Data, GameName);
				}
				return (true);
			} catch (Exception e) {
				MessageBox.Show(string.Format("Fehler beim Erstellen der Daten.\n\n\nFehler: {0}", e.Message));
				return (false);
			}
		}

		private void ExportRow(StreamWriter Writer, CsPlayDataBase Data, string GameName) {
			CsUser User = CsApplicationData.Data.GetUserObject(Data.UserID);
			// Results whose user cannot be resolved are skipped without a message.
			if (User == null)
				return;

			string Result = "";
			string ResultMetric = "";

			// The type is tested as points, then time, then points-with-time; the last exports
			// only its points. Any other result type leaves both fields empty but still produces a
			// line.
			CsPlayResultPoints PointsData = Data as CsPlayResultPoints;
			if (PointsData != null) {
				Result = PointsData.Points.ToString();
				ResultMetric = "Punkte";

			} else {
				CsPlayResultTime TimeData = Data as CsPlayResultTime;
				if (TimeData != null) {
					Result = TimeData.Time.ToString();
					ResultMetric = "Sekunden";

				} else {
					CsPlayResultPointsTime PointsTimeData = Data as CsPlayResultPointsTime;
					if (PointsTimeData != null) {
						Result = PointsTimeData.Points.ToString();
						ResultMetric = "Punkte";

					}
				}
			}

			// The doubled quotes in the verbatim string emit single quotes, so only user and game
			// name are quoted; the date uses the current culture's short format.
			Writer.WriteLine(@"""{0}"";""{1}"";{2};{3};{4};{5}",
					User.Name, GameName, Data.Date.ToShortDateString(),
					Data.Level, Result, ResultMetric);
		}

		#endregion

	}
}
