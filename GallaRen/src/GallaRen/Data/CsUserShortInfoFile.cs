using System;
using System.IO;
using System.Text;
using GallaRen.Controls;
using LorroMex.Helper;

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
	internal class CsUserShortInfoFile
	{
		/// <summary>
		/// The name file is "user-&lt;id&gt;.name", and GetUidFromFileName relies on this same
		/// prefix to recover the id.
		/// </summary>
		private const string filePräfix = "user-";

		public static CsUserShortInfo LoadFromFile(string filePath)
		{
			CsUserShortInfo info = new CsUserShortInfo();
			// The id comes from the file name, not from the file contents; only the name is stored
			// in the file.
			info.Id = GetUidFromFileName(filePath);

			StreamReader reader = null;
			try
			{
				// The reader is opened inside the retry, so a temporary IO error does not drop the
				// user from the list.
				FileIO.RepeatOnIoException(delegate()
				{reader = new StreamReader(filePath, Encoding.Default);});

				info.Name = reader.ReadLine();

				// A null line means an empty file; returning null makes the caller skip this file.
				if (info.Name == null)
				{
					FmLogging.WriteLine( "Die Namensdatei '{0}' enthält keine Namenszeile--> ignorieren", filePath);
					return null;
				}
				return info;
			}
			catch (Exception ex)
			{
				FmExceptionHandling.LogException(ex, 
					string.Format("Fehler beim Einlesen der Namensdatei '{0}'", filePath));
				return null;
			}
			finally
			{
				if (reader != null)
					reader.Close();

			}
		}
		public static bool SaveToFile(CsUserShortInfo shortInfo, string directory)
		{
			string filePath = Path.Combine(directory, CreateFileName(shortInfo.Id));
			string errorMsg = string.Format("Die Anwenderdaten von '{0}' können nicht gespeichert werden.",
				shortInfo.Name);

			// Encoding.Default must match the reader in LoadFromFile, or names with umlauts come
			// back changed.
			StreamWriter writer = FileIOGui.OpenStreamWriterWithCheck(filePath, false, Encoding.Default, errorMsg);
			if (writer == null)
				return false;


			try
			{
				writer.WriteLine(shortInfo.Name);
				return true;
			}
			catch (Exception ex)
			{
				FmExceptionHandling.LogException(ex, errorMsg);
				FileCreationErrorHint.ShowHint(errorMsg, filePath);
				return false;
			}
			finally
			{
				writer.Close();
			}
		}
		
		public static bool DeleteFile(string userId, string directory)
		{
			string filePath = Path.Combine(directory, CreateFileName(userId));
			return FileIO.DeleteFile(filePath);
		}

		private static string GetUidFromFileName(string filePath)
		{
			string fileName = Path.GetFileNameWithoutExtension(filePath);
			// A file name no longer than the prefix is returned whole as the id. For "user-7.name"
			// the id is "7".
			if(fileName.Length > filePräfix.Length)
				return fileName.Substring(filePräfix.Length);
			return fileName;
		}
		private static string CreateFileName(string uid)
		{
			// Only logs; the name file is still created.
			if (uid == "1")
				FmLogging.WriteLine("Für den Standard-User (ID == 1) darf keine Namensdatei erzeugt werden.");

			return String.Format("{0}{1}.name", filePräfix, uid);
		}
	}
}
