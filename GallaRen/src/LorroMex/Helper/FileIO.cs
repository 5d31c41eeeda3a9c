/*
 * Static helpers over System.IO for deleting, copying and moving files and directories, clearing
 * or testing the read-only flag, checking write rights, building extended file names and retrying
 * actions on IO errors. Copy and move clear the destination's read-only flag before and after the
 * operation, and DeleteFile clears it before deleting. Error handling varies by method: some log
 * and return false or nothing, some log and throw a new Exception wrapping the cause, and some log
 * and rethrow. Logging goes through FmLogging and FmExceptionHandling, and rights checks through
 * FmUserFileAccessRights.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Principal;

namespace LorroMex.Helper
{
	public class FileIO
	{
		/// <summary>
		/// Returns true when the file is absent or was deleted, and false only after logging an
		/// exception from clearing or deleting. The read-only flag is cleared first because
		/// File.Delete refuses read-only files.
		/// </summary>
		public static bool DeleteFile(string filePath)
		{
			try
			{
				if (!File.Exists(filePath))
					return true;

				ClearWriteProtection(filePath);
				File.Delete(filePath);

				return true;
			}

			catch (Exception Exp)
			{
				FmLogging.WriteLine("Kann die Datei {0} nicht löschen.\n{1}", filePath, Exp.Message);
				return false;
			}
		}

		/// <summary>
		/// Entfernt den Schreibschutz für eine Datei
		/// </summary>
		/// <param name="filePath"></param>
		public static void ClearWriteProtection(string filePath)
		{
			try
			{
				if (!File.Exists(filePath))
					return;

				FileAttributes fa = File.GetAttributes(filePath);

				if ((int)fa == -1)
					return;

				// Only the ReadOnly bit is removed and the other attributes are kept, so
				// ReadOnly|Archive becomes Archive.
				fa = fa & ~FileAttributes.ReadOnly;
				File.SetAttributes(filePath, fa);
			}

			catch (Exception exp)
			{
				// Failures are logged, not thrown, so callers such as CopyFile carry on and any
				// real problem shows up in their next step.
				FmExceptionHandling.LogException(exp, string.Format("Kann Schreibschutz nicht entfernen.\n{0}", filePath));
			}
		}

		/// <summary>
		/// Ermittelt, ob eine Datei schreibgeschützt ist
		/// </summary>
		/// <param name="filePath"></param>
		public static bool IsFileReadOnly(string filePath)
		{
			try
			{
				if (!File.Exists(filePath))
					return false;

				FileAttributes fa = File.GetAttributes(filePath);

				if ((int)fa == -1)
					return false;

				// For example, ReadOnly|Hidden masked with ReadOnly equals ReadOnly, so the result
				// is true. A missing file or a failed lookup yields false.
				return (fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
			}

			catch (Exception exp)
			{
				FmExceptionHandling.LogException(exp, string.Format("Kann Schreibschutz nicht ermitteln.\n{0}", filePath));
				return false;
			}
		}




		/// <summary>
		/// Ermittelt, ob ein Verzeichnis/eine Datei 
		/// für den aktuellen user
		/// schreibgeschützt ist
		/// </summary>
		/// <param name="path"></param>
		public static bool IsWriteDeniedForCurrentUser(string path)
		{
			// A path that does not exist is reported as not denied.
			if (!Directory.Exists(path) && !File.Exists(path))
				return false;

			try
			{
				FmUserFileAccessRights userFileRights = new FmUserFileAccessRights(path);

				// Denied if any one of the three rights is missing. An exception while reading the
				// rights is treated as not denied.
				return (!userFileRights.CanModify
						||
						!userFileRights.CanWrite
						||
						!userFileRights.CanWriteData);

			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Ermittelt das Rights-Object in Textform 
		/// für den aktuellen user
		/// </summary>
		/// <param name="path"></param>
		public static string GetPermissionString(string path)
		{
			// An empty string is returned both for a missing path and for a failure, so callers
			// cannot tell these apart.
			if (!Directory.Exists(path) && !File.Exists(path))
				return "";

			try
			{
				FmUserFileAccessRights userFileRights = new FmUserFileAccessRights(path);
				return userFileRights.ToString();

			}
			catch (Exception)
			{
				return "";
			}
		}



		/// <summary>
		/// Depth-first: files from subdirectories are appended before the directory's own files, so
		/// for D containing S the list gets S's files, then D's. With no catch, an unreadable
		/// directory throws out of the whole walk and leaves FileList partly filled.
		/// </summary>
		public static void GetFileListRecursive(System.Collections.ArrayList FileList, string DirPath)
		{
			string[] SubDirList;
			string[] FileNames;

			SubDirList = Directory.GetDirectories(DirPath);

			if (SubDirList != null)
			{
				for (int DirNum = 0; DirNum < SubDirList.GetLength(0); DirNum++)
				{
					GetFileListRecursive(FileList, SubDirList[DirNum]);
				}
			}

			FileNames = Directory.GetFiles(DirPath);
			FileList.AddRange(FileNames);
		}

		public static void CopyFile(string Source, string Dest)
		{
			// Cleared first so that File.Copy with overwrite set can replace a read-only
			// destination.
			ClearWriteProtection(Dest);

			// The source directory is checked before the source file so that the log says which
			// one is missing. Both cases log and then throw.
			string dirPath = Path.GetDirectoryName(Source);

			if (!Directory.Exists(dirPath))
			{
				string logMessage = string.Format("Kann Datei nicht kopieren! Quellverzeichnis fehlt\nQuelle: {0}", dirPath);
				FmLogging.Write(logMessage);
				throw new Exception("Dateikopierfehler: Quellverzeichnis nicht vorhanden");
			}

			if (!File.Exists(Source))
			{
				string strLogMessage = string.Format("Kann Datei nicht kopieren! Quelle fehlt\nQuelle: {0}", Source);
				FmLogging.Write(strLogMessage);
				throw new Exception("Dateikopierfehler: Quelle nicht vorhanden");
			}

			try
			{
				File.Copy(Source, Dest, true);
			}
			catch (Exception Exp)
			{
				string strLogMessage = string.Format("Kann Datei nicht kopieren!\nQuelle: {0}\nZiel: {1}", Source, Dest);
				FmExceptionHandling.LogException(Exp, strLogMessage);
				throw new Exception("Dateikopierfehler", Exp);
			}

			// Cleared again so that a read-only flag carried over from the source does not remain
			// on the copy.
			ClearWriteProtection(Dest);
		}

		public static void MoveFile(string Source, string Dest)
		{
			// A missing source returns silently, whereas CopyFile throws in that case.
			if (!File.Exists(Source))
			{
				return;
			}

			ClearWriteProtection(Dest);

			try
			{
				// The destination is deleted only when it is a different file, comparing full
				// paths case-insensitively, because deleting it when the paths match would remove
				// the source. DeleteFile does not throw, so a destination it could not remove
				// makes File.Move fail, and that failure is wrapped below.
				if (!string.Equals(Path.GetFullPath(Source), Path.GetFullPath(Dest), StringComparison.OrdinalIgnoreCase))
					DeleteFile(Dest);

				File.Move(Source, Dest);
			}
			catch (Exception Exp)
			{
				string strLogMessage = string.Format("Kann Datei nicht verschieben!\nQuelle: {0}\nZiel {1}", Source, Dest);
				FmExceptionHandling.LogException(Exp, strLogMessage);
				throw new Exception("Dateikopierfehler", Exp);
			}

			ClearWriteProtection(Dest);
		}


		/// <summary>
		/// Erweitert einen Dateipfad um einen Zeitstempel, behält die Dateiendung bei
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static string ExtendFileNameWithTimeStamp(string filePath)
		{
			// Adds an underscore and the current time before the extension, using ExtendFileName.
			return ExtendFileName(filePath, "_" + DateTime.Now.ToSortableDateTimeString());
		}

		/// <summary>
		/// Erweitert einen Dateipfad um einen spezifischen Text, behält die Dateiendung bei
		/// </summary>
		/// <param name="filePath">Die zu erweiternde Datei, inkl. Pfad und Endung</param>
		/// <param name="additionalText">Zusätzlich Text in der Form "Text"</param>
		/// <returns></returns>
		public static string ExtendFileName(string filePath, string additionalText)
		{
			// For example, "C:\data\report.csv" with "_x" gives "C:\data\report_x.csv", and
			// "a.tar.gz" gives "a.tar_x.gz" because only the last extension is kept. A bare
			// "report.csv" has an empty directory and gives "report_x.csv".
			string dirPath = Path.GetDirectoryName(filePath);
			string extension = Path.GetExtension(filePath);
			string fileName = Path.GetFileNameWithoutExtension(filePath);
			string extendedFileName = fileName + additionalText + extension;
			return Path.Combine(dirPath, extendedFileName);
		}


		/// <summary>
		/// An existing directory is left alone. A creation failure is logged and the original
		/// exception is rethrown.
		/// </summary>
		public static void CreateDirectory(string Dir)
		{
			if (Directory.Exists(Dir))
			{
				return;
			}

			try
			{
				Directory.CreateDirectory(Dir);
			}
			catch (Exception Exp)
			{
				FmExceptionHandling.LogException(Exp, "Kann Verzeichnis '" + Dir + "' nicht erzeugen");
				throw;
			}
		}

		public static void DeleteDirectory(string Dir)
		{
			if (!Directory.Exists(Dir))
			{
				return;
			}

			try
			{
				// Deletes recursively. Failures are only logged and never reach the caller.
				Directory.Delete(Dir, true);
			}
			catch (Exception exp)
			{
				FmLogging.Write("Kann Verzeichnis '" + Dir + "' nicht löschen\n" + exp.Message);
			}
		}
		/// <summary>
		/// Empties the directory but keeps it. Files go through DeleteFile, which clears read-only
		/// flags, and subdirectories go through DeleteDirectory. Both log their own failures
		/// without stopping the loop, so this catch sees only enumeration errors.
		/// </summary>
		public static void DeleteFilesInDirectory(string directoryToDelete)
		{
			if (!Directory.Exists(directoryToDelete))
			{
				return;
			}

			try
			{
				string[] FileNames = Directory.GetFiles(directoryToDelete);
				foreach (string filename in FileNames)
				{
					DeleteFile(filename);
				}

				string[] DirNames = Directory.GetDirectories(directoryToDelete);
				foreach (string Dirname in DirNames)
				{
					DeleteDirectory(Dirname);
				}
			}
			catch (Exception exp)
			{
				FmLogging.Write("Kann Dateien im Verzeichnis '" + directoryToDelete + "' nicht löschen\n" + exp.Message);
			}
		}


		public static void CopyDirectory(string sourceDir, string destDir, string pattern)
		{
			if (!Directory.Exists(sourceDir))
			{
				string logMessage = string.Format("Kann Datei nicht kopieren! Quellverzeichnis fehlt\nQuelle: {0}", sourceDir);
				FmLogging.Write(logMessage + "\n");
				throw new Exception("Verzeichniskopierfehler: Quellverzeichnis nicht vorhanden");
			}

			//-- Prüfen, Pfadnamen normalisieren
			sourceDir = Path.GetFullPath(sourceDir);
			// Both paths are made absolute so the prefix replaced below matches the form in which
			// GetFiles returns paths.
			destDir = Path.GetFullPath(destDir);

			// The destination is created even when no file matches the pattern.
			CreateDirectory(destDir);

			//-- Quellverzeichnis rekursiv einlesen
			string[] SourceFileList = Directory.GetFiles(sourceDir, pattern, SearchOption.AllDirectories);

			//-- Wenn keine Daten vorhanden dann OK
			if (SourceFileList == null || SourceFileList.Length == 0)
			{
				return;
			}


			//-- Alle Dateien kopieren
			try
			{
				foreach (string NextSourceFile in SourceFileList)
				{
					// With source C:\a and destination C:\b, the file C:\a\sub\x.txt maps to
					// C:\b\sub\x.txt.
					string NextDestFile = NextSourceFile.Replace(sourceDir, destDir);

					// Subdirectories are created only for the files being copied, so empty source
					// subdirectories are not reproduced.
					CreateDirectory(Path.GetDirectoryName(NextDestFile));
					CopyFile(NextSourceFile, NextDestFile);
				}
			}
			catch (Exception exp)
			{
				FmLogging.Write(string.Format("Fehler beim Kopieren des Verzeichnisses\n'{0}' nach \n'{1}'\n\n{2}",sourceDir,destDir,exp.Message));
				// Files copied before the failure remain in the destination.
				throw;
			}
		}

		/// <summary>
		/// Erzeugt ein temporäres Verzeichnis
		/// </summary>
		/// <returns>Der Pfad zum Verzeichnis</returns>
		public static string CreateTempDirectory()
		{
			// The name is the current tick count in hex under the temp path. Sleeping 1 ms before
			// each attempt lets the tick count advance, and the loop repeats until it finds an
			// unused name.
			string sTempFolder = System.IO.Path.GetTempPath();
			string sFolderName = string.Empty;
			do
			{
				//-- Verzeichnisname in Anlehnung an Ticks erzeugen
				System.Threading.Thread.Sleep(1);
				sFolderName = System.DateTime.Now.Ticks.ToString("x");
				//-- Verzeichnisnamen mit Temp-Pfad kombinieren
				sFolderName = System.IO.Path.Combine(sTempFolder, sFolderName);
			} while (System.IO.Directory.Exists(sFolderName)); //-- Prüfen, ob das Verzeichnis schon existiert. Falls ja, erneut versuchen

			//-- Verzeichnis erzeugen
			System.IO.Directory.CreateDirectory(sFolderName);
			return sFolderName;
		}

		/// <summary>
		/// Löscht alte Dateien in einem Verzeichnis
		/// </summary>
		/// <param name="destFolder"></param>
		/// <param name="numDays"></param>
		public static bool DeleteOldBackups(string destFolder, int numDays)
		{
			// Only files directly in destFolder are considered, whatever their name. With numDays
			// 7, a file last written more than seven days ago is deleted. The first failure stops
			// the loop and returns false, and deletions already made stay done.
			try
			{
				string[] files = Directory.GetFiles(destFolder);
				foreach (string s in files)
				{
					if (File.GetLastWriteTime(s) < DateTime.Now.AddDays(-numDays))
						File.Delete(s);
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Ermittelt die Dateizeiten einer Datei
		/// </summary>
		/// <param name="FileName"></param>
		/// <returns></returns>
		public static CsFileTimes GetFileTimes(string FileName)
		{
			// For a missing file or a failed read, the object is returned as its constructor left
			// it.
			CsFileTimes Times = new CsFileTimes();

			try
			{
				if (File.Exists(FileName))
				{
					Times.CreationTime = File.GetCreationTime(FileName);
					Times.LastAccessTime = File.GetLastAccessTime(FileName);
					Times.LastWriteTime = File.GetLastWriteTime(FileName);
				}
			}

			catch
			{
			}

			return Times;
		}

		/// <summary>
		/// Setzt die Dateizeiten einer Datei 
		/// </summary>
		/// <param name="FileName"></param>
		/// <param name="Times"></param>
		public static void SetFileTimes(string FileName, CsFileTimes Times)
		{
			// Errors are swallowed. If one setter throws, the remaining times are not set.
			try
			{
				if (File.Exists(FileName))
				{
					File.SetCreationTime(FileName, Times.CreationTime);
					File.SetLastAccessTime(FileName, Times.LastAccessTime);
					File.SetLastWriteTime(FileName, Times.LastWriteTime);
				}
			}

			catch
			{
			}
		}


		/// <summary>
		/// Wiederholt eine Aktion bei IO-Fehlern bis zum Ablauf der Wartezeit
		/// </summary>
		public static void RepeatOnIoException(float retryTimeoutSeconds, Callback action)
		{
			// Runs the action until it completes, and a null action counts as success. The timeout
			// is checked only after a failure, so the action always runs at least once and the
			// last exception is what surfaces.
			DateTime start = System.DateTime.Now;

			while (true)
			{
				try
				{
					if (action != null)
						action();
					break;
				}
				catch (IOException exp)
				{
					// Only exactly IOException is retried. Subtypes such as FileNotFoundException
					// are rethrown at once.
					if (exp.GetType() == typeof (IOException))
					{
						System.Threading.Thread.Sleep(1);
						if ((DateTime.Now - start).TotalSeconds > retryTimeoutSeconds)
						{
							throw;
						}
					}
					else
						throw;
					continue;
				}
			}
		}

		/// <summary>
		/// Uses a default retry window of 10 seconds.
		/// </summary>
		public static void RepeatOnIoException(Callback action)
		{
			RepeatOnIoException(10, action);
		}

	}
}
