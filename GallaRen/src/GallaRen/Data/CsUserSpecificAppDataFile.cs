using System;
using LorroMex.Helper;
using System.IO;
using GallaRen.Controls;

namespace GallaRen.Data
{
	/// <summary>
	/// Siehe http://www.xteq.ch/de/entwickler/kb/plattform-osystem/microsoft-windows-produkte/windows/filenames.html
	/// 
	///	Verbotene Zeichen: \ ? % * : | " < >
	/// Problematisch für HTML-Pfade: # &= Leerzeichen, Notbehelfe:  0x20 &#x20 _ +
	/// 
	/// 
	/// Je nach Format der Datei ist mind. der Umlaut ä und ebenso das Λ (Lambda) in dem
	/// Namen nicht enthalten.
	/// Dass Lambda nicht enhalten ist, überrascht mich am meisten, "korrekte Umlaute"
	/// sind teilweise verloren gegangen - siehe DateNameClass bzw. wie das label in FM_Setup.
	/// zusammengesetzt wird.
	/// Daher darf man das Format "Text" verwenden, dann werden alle Umlaute korrekt hin
	/// und zurück geschrieben.
	/// Test: siehe Account: Der Λ-Anwender
	/// </summary>
	public class CsUserSpecificAppDataFile
	{
		public static bool Save(CsApplicationData fullAppData, CsUser user, string directory)
		{
			try
			{
				// Works on a clone so that removing the other users does not change the data held
				// by the caller.
				CsApplicationData dataForSave = fullAppData.DeepClone();
				dataForSave.DeleteAllButThisUser(user.Id);
				// The standard user goes back into the saved file so the data loads with the
				// standard user at index 0.
				dataForSave.AddStandardUser();
				dataForSave.CurrentUserId = user.Id;

				string path = Path.Combine(directory, CreateFileName(user.Id));
				// No backup path: per-user files are written without a backup copy.
				return CsApplicationDataIO.Save(dataForSave, path, null);
			}
			catch (Exception)
			{
				string path = Path.Combine(directory, CreateFileName(user.Id));
				FmLogging.WriteLine("Die Daten des Anwenders '" + user.Name + "' konnten nicht gespeichert werden: \r\n " + path);
				// The exception is logged and rethrown, so callers see it rather than a false
				// result.
				throw;
			}
		}
		
		
		public static CsApplicationData Load(CsUser user, string directory, bool showErrorHint)
		{
			string userFilePath = Path.Combine(directory, CreateFileName(user.Id));

			// A missing directory gives null with no message, even when showErrorHint is set.
			if ( ! FileIOGui.CheckDirectoryExistence(directory))
				return null;

			if ( ! CheckFileExistance(user, userFilePath, showErrorHint))
				return null;

			CsApplicationData userData = (CsApplicationData)  FmXmlSerializer.Deserialize(userFilePath, typeof(CsApplicationData));
			if(userData == null)
			{
				FmLogging.WriteLine("Fehler beim Einlesen der Anwenderdaten '{0}'\n Pfad:{1}", user.Name, userFilePath);
				if (showErrorHint)
				{
					string msg1 = string.Format("Beim Einlesen der Anwenderdaten von '{0}' ist ein Fehler aufgetreten. " +
						"Evtl. ist die zugehörige Anwenderdatei defekt.\n\n" + 
						"Bitte versuchen Sie es noch einmal. Tritt der Fehler wieder auf, sollten Sie (soweit vorhanden) " +
						"die Anwenderdatei von Ihrer letzten Datensicherung wiederherstellen.\n\n" +
						"Ansonsten haben Sie die Möglichkeit, den Anwender zu löschen und neu anlegen.", user.Name);
					
					string msg2 = string.Format("Die Datendatei des Anwenders '{0}' finden Sie im Verzeichnis:\n\n"+
						"{1}\n\n"+ "Die Datei heißt:\n\n{2}",   user.Name, directory, Path.GetFileName(userFilePath));
					
					CsMessageDlg.Show("Ladefehler", msg1, msg2);
				}
				return null;
			}
			// The current user is set from the requested user, not from the file, so a file with a
			// different stored current id still opens for this user.
			userData.CurrentUserId = user.Id;
			userData.AddStandardUser();

			return userData;
		}

		/// <summary>
		/// Löscht die Anwenderdatendatei, nicht die Beschreibungsdatei
		/// </summary>
		public static bool Delete(CsUser user, string directory)
		{
			string filePath = Path.Combine(directory, CreateFileName(user.Id));
			return FileIO.DeleteFile(filePath);
		}

		private static string CreateFileName(string userId)
		{
			// Same "user-<id>" prefix as the name file, but a different ending, so the "*.name"
			// search never finds these files.
			return String.Format("user-{0}-AppData.xml", userId);
		}

		private static bool CheckFileExistance( CsUser user, string filePath, bool showHintIfFileDoesNotExists)
		{
			if (File.Exists(filePath))
				return true;

			FmLogging.WriteLine("Keine Datendatei zum Anwender '{0}'({1}) gefunden.\n Pfad:{2}",
				user.Name, user.Id, filePath);
			if (showHintIfFileDoesNotExists)
			{
				string msg = string.Format( "Zum ausgewählten Anwender '{0}' wurden keine Daten gefunden.\n\n" +
					"Eventuell wurde der Anwender zwischenzeitlich von einem anderen Arbeitsplatz aus gelöscht.\n\n",
					user.Name);
				
				CsMessageDlg.Show("Anwenderdaten nicht gefunden", msg);
			}
			
			return false;
		}
	}
}
