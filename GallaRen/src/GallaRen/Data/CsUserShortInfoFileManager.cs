using System.Collections.Generic;
using System.IO;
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
	internal class CsUserShortInfoFileManager
	{
		/// <summary>
		/// Any "*.name" file in the directory counts as a user, not only files with the "user-"
		/// prefix.
		/// </summary>
		private const string FileSearchPattern = "*.name";

		#region Verzeichnisfestlegungen
		public static string StandardDirectory
		{ get { return GallaRen.Controls.FmGamePath.UserNameDataPath; } }
		#endregion
		
		public static List<CsUserShortInfo> FindAllUsers()
		{
			return FindAllUsers(StandardDirectory);
		}
		public static List<CsUserShortInfo> FindAllUsers(string directory)
		{
			// Null here means the directory is not usable, as opposed to an empty list, which
			// means no users.
			if( ! FileIOGui.CheckDirectoryExistenceAndPermission(directory))
				return null;

			List<CsUserShortInfo> result = new List<CsUserShortInfo>();
			string[] files = Directory.GetFiles(directory, FileSearchPattern, SearchOption.TopDirectoryOnly);
			foreach (string file in files)
			{
				// An unreadable file is skipped, so one damaged file does not hide the other
				// users.
				CsUserShortInfo shortInfo = CsUserShortInfoFile.LoadFromFile(file);
				if (shortInfo != null)
					result.Add(shortInfo);
				else
				{
					// Setzt der Anwender eine frühere auswählte Anwendung auf einem Netlaufwerk ein,
					// kann es sein, dass das Laufwerk ausgefallen ist. Dann liest es "sich durch ein Meer
					// von Fehlern".
					if (!FileIOGui.CheckDirectoryExistence(directory))
						break;
				}

			}

			return result;
		}
		
		public static bool SaveUser(CsUser user)
		{
			return SaveUser(user, StandardDirectory); 
		}
		public static bool SaveUser(CsUser user, string directory)
		{
			CsUserShortInfo shortInfo = CsUserShortInfo.CreateFrom(user);
			return CsUserShortInfoFile.SaveToFile(shortInfo, directory);
		}
		public static void DeleteUser(CsUser user)
		{
			CsUserShortInfoFile.DeleteFile(user.Id, StandardDirectory);
		}
		/// <summary>
		/// Returns the result of the file deletion; DeleteUser(CsUser) drops it.
		/// </summary>
		public static bool DeleteUser(CsUser user, string directory)
		{
			return CsUserShortInfoFile.DeleteFile(user.Id, directory);
		}

	}
}
