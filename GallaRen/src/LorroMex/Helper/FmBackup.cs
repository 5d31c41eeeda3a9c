using System;
using System.IO;

namespace LorroMex.Helper
{
    public class FmBackup
    {
        public static bool BackupFileAndCleanOldBackups(string filePath, string backupDir, int numDaysToKeepFiles)
        {
            // Cleanup runs only after a successful copy, so a failed backup never removes the
            // older ones.
            if (Backup(filePath, backupDir) == false)
                return false;

            return CleanOldBackupFile(filePath, backupDir, numDaysToKeepFiles);
        }

        public static bool Backup(string filePath, string backupDir)
        {
            try
            {
                if (Directory.Exists(backupDir) == false)
                {
                    Directory.CreateDirectory(backupDir);
                }
                string backupFilePath = CreateBackupFileName(filePath, backupDir, DateTime.Now);
                FileIO.CopyFile(filePath, backupFilePath);
                // Stamping the copy with the current time makes the age test in CleanOldBackupFile
                // count from when the backup was made.
                File.SetLastWriteTime(backupFilePath, DateTime.Now);
                return true;
            }
            catch(Exception e)
            {
                // Wenn es nicht klappt, dann eben nicht!
                FmExceptionHandling.LogException(e, "Fehler bei der Datensicherung");
                return false;
            }
        }

        public static bool CleanOldBackupFile(string filePath, string backupDir, int numDaysToKeepFiles)
        {
            try
            {

                string searchPattern = CreateBackupFileSearchPattern(filePath);
                string[] fileNames = Directory.GetFiles(backupDir, searchPattern);

                // The cutoff is now minus numDaysToKeepFiles days. With 0, every matching file is
                // older than the cutoff and is deleted, including the backup just made.
                foreach (string backupFileName in fileNames)
                {
                    // Ältere Datensicherungen löschen
                    if (File.GetLastWriteTime(backupFileName) < DateTime.Now.AddDays(-numDaysToKeepFiles))
                    {
                        FileIO.DeleteFile(backupFileName);
                    }
                }
                return true;
            }
            catch(Exception e)
            {
                // Wenn es nicht klappt, dann eben nicht!
                FmExceptionHandling.LogException(e, "Fehler beim Löschen der alten Sicherungen");
                return false;
            }
        }

        private static string CreateBackupFileName(string orgFilePath, string backupDir, DateTime backupDate)
        {
            return string.Format("{0}\\{1} - {2}.{3}.{4} - {5}.{6}", backupDir, Path.GetFileName(orgFilePath), backupDate.Year, backupDate.Month.ToString("d2"), 
                                                                       backupDate.Day.ToString("d2"), backupDate.Hour.ToString("d2"), backupDate.Minute.ToString("d2"));
        }

        private static string CreateBackupFileSearchPattern(string filePath)
        {
            return Path.GetFileName(filePath) + " - *"; 
        }
    }
}
