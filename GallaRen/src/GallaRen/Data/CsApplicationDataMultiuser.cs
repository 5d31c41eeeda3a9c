/*
 * Moves users between one combined CsApplicationData and a directory of per-user files. Each user
 * gets a data file, handled by CsUserSpecificAppDataFile, and a name file, handled by
 * CsUserShortInfoFileManager. Saving writes the data file first and the name file second. Deleting
 * removes the user from memory first, then deletes the name file and then the data file. Failures
 * show a dialog and are logged.
 */
using System.Collections.Generic;
using LorroMex.Helper;
using GallaRen.Controls;

namespace GallaRen.Data
{
	public class CsApplicationDataMultiuser
	{
		/// <summary>
		/// Returns CsUser objects that carry only Id and Name, read from the name files. Returns
		/// null when the directory check inside FindAllUsers fails.
		/// </summary>
		public static List<CsUser> ReadUserList()
		{
			List<CsUserShortInfo> allFoundUsers = CsUserShortInfoFileManager.FindAllUsers();
			
			if (allFoundUsers == null)
				return null;

			List<CsUser> allUsers = new List<CsUser>();
			foreach (CsUserShortInfo shortInfo in allFoundUsers)
			{
				CsUser user = new CsUser();
				user.Id = shortInfo.Id;
				user.Name = shortInfo.Name;

				allUsers.Add(user);
			}
			return allUsers;
		}

	
		/// <param name="fullAppData">
		/// enthält alle Daten, so wie sie physikalisch vorhanden sind.
		/// </param>
		public static bool SaveUser(CsApplicationData fullAppData, CsUser user, string directory)
		{
			// The name file is written only when the data file was saved.
			bool result = CsUserSpecificAppDataFile.Save(fullAppData, user, directory);
			if (result)
				result = result && CsUserShortInfoFileManager.SaveUser(user, directory);

			if (!result)
			{
				CsMessageDlg.Show("Datenspeicherung", string.Format("Die Daten des Anwenders '{0}' konnten nicht gespeichert werden.", user.Name));
				FmLogging.WriteLine("Die Daten für {0} konnten nicht geschrieben werden!", user.Name);
			}
			return result;
		}
		
		public static bool DeleteUser(CsApplicationData data, CsUser user, string directory)
		{
			if( ! FileIOGui.CheckDirectoryExistenceAndPermission(directory))
				return false;


			// Daten aus Gesamt-Datei löschen
			data.DeleteUser(user.Id);
			// These in-memory and state-directory removals happen before any file is deleted, so
			// they remain in effect even if the file deletion below fails.
			CsApplicationDataIO.DeleteUserStateAndConfigDirectory(user.Id);

			// Anwenderdateien löschen
			bool result = CsUserShortInfoFileManager.DeleteUser(user, directory);
			// The data file is deleted only after the name file was removed.
			if (result)
				result = result && CsUserSpecificAppDataFile.Delete(user, directory);

			if (!result)
			{
				string msg = string.Format( "Die Daten des Anwenders '{0}' konnten nicht gelöscht werden.", user.Name);
				CsMessageDlg.Show("Anwender löschen", msg);
				FmLogging.WriteLine(msg);
			}
			return result;
		}
		


		public static CsApplicationData LoadUser(CsUser user, string directory, bool showErrorHint)
		{
			return CsUserSpecificAppDataFile.Load(user, directory, showErrorHint);
		}
		
		/// <summary>
		/// Counts the users for whom SaveUser was called, whatever it returned. The standard user
		/// is always skipped. For example, 3 users including the standard user, with one untrained
		/// and the flag set, gives 1. Returns 0 if the directory cannot be created or written.
		/// </summary>
		public static int ExportAllUserFromASingleUserAppData(CsApplicationData fullAppData, string dataDir, bool userMussTrainiertHaben)
		{
			int numSavedUsers = 0;

			if ( ! FileIOGui.CreateDirectoryAndCheckWritePermission(dataDir))
				return 0;

			foreach (CsUser user in fullAppData.UserCollection)
			{
				if ((userMussTrainiertHaben && (! fullAppData.UserHasTrained(user.Id))) || user.IsStandardUser)
					continue;

				SaveUser(fullAppData, user, dataDir);
				numSavedUsers++;
			}

			return numSavedUsers;
		}
	}
}
