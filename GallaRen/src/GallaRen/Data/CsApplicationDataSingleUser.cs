using LorroMex.Helper;
using System.IO;
using System.Management;
using GallaRen.Controls;

namespace GallaRen.Data
{
	/// <summary>
	/// Enthält Funktionen, die bei Einbenutzeranwendungen gebraucht werden. Im Laufe der Zeit sollten die Multiuser-Funktionen
	/// in diese Klasse verschoben werden.
	/// </summary>
	public class CsApplicationDataSingleUser
	{
		// Die Schnittstelle soll minimal bleiben. Daher werden Funktionen, die ggf. in LorroMex.Helper torgelegt werden sollten,
		// nur hier unnd zunächst ganz minimal untergebracht.
		public static void Load()
		{
			LoadIntoStaticDataMember(GetPath());
		}
		public static void LoadIntoStaticDataMember(string appDataFilePath)
		{
			Data.CsApplicationData.Data = Load(appDataFilePath);
		}
		public static CsApplicationData Load(string path)
		{
			bool success;
			return Load(path, out success);
		}
		public static CsApplicationData Load(string path, out bool success)
		{
			CsApplicationData data = null;
			success = true;
			// If either the main file or the backup exists, the serializer gets both paths, so a
			// damaged or missing main file can still load from the backup.
			if (File.Exists(path) || File.Exists(GetBackupPath()))
			{
				data = (CsApplicationData) FmXmlSerializer.Deserialize(path, GetBackupPath(), typeof(CsApplicationData));
				if (data == null)
				{
					FmLogging.Write("Kann Application Data nicht laden! --> Initialisierung");
					success = false;
				}
			}
			// Missing and unreadable data both end here; success stays true when no file existed,
			// and is false only when reading failed.
			if (data == null)
				data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
			
			// Runs on loaded data too, because the stored current user may no longer be in the
			// user list.
			CorrectCurrentUser(data);
			data.InitAppCounter();

			return data;
		}

		private static bool CorrectCurrentUser(CsApplicationData data)
		{
			if (data.UserCollection.Count == 0)
			{
				// Setze auf std user
				data.ActivateStandardUser();
				return false;
			}

			// The standard user is added first so that FirstRealUserOrStandardUser can never
			// return null here.
			if (!data.UserExists(data.CurrentUserId))
			{
				// Solche Situationen tauchen auf, wenn mehrere Rechner zum Einsatz kommen und der aktuelle user
				// auf einem Rechner zwischenzeitlich gelöscht wurde
				data.ActivateStandardUser();
				data.CurrentUserId = data.FirstRealUserOrStandardUser.Id;
			}
			return !data.CurrentUserIsStandardUser;
		}
		public static string GetPath()
		{
			return Path.Combine(FmGamePath.ApplicationData, "AppData.xml");
		}
		private static string GetBackupPath()
		{
			return Path.Combine(FmGamePath.ApplicationData, "AppData.bak");
		}

		public static bool Save(CsApplicationData data)
		{
			return CsApplicationDataIO.Save(data, GetPath(), GetBackupPath());
		}


		public static void DeleteUser(CsApplicationData data, CsUser user)
		{
			// Daten aus Gesamt-Datei löschen
			data.DeleteUser(user.Id);
			CsApplicationDataIO.DeleteUserStateAndConfigDirectory(user.Id);
		}
	}

}
