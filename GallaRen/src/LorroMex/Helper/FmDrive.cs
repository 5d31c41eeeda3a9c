/*
 * Lists the machine's drives of one DriveType, optionally only the ready ones, and leaves out any
 * drive whose name starts with 'a'. It uses that list to find a folder or file on such a drive.
 * GetDrivesPath and GetDriveWithFileOnIt both filter through GetDrives, while GetDriveType falls
 * back to Unknown when GetDriveInfo cannot build a DriveInfo.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LorroMex.Helper
{
    public class FmDrive
    {
        public static List<DriveInfo> GetDrives(DriveType driveType, bool onlyReadyDrives)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            List<DriveInfo> selectedDrives = new List<DriveInfo>();

            foreach (DriveInfo d in allDrives)
            {
                // The letter check is case-insensitive, and IsReady is consulted only when
                // onlyReadyDrives is true.
                if (d.Name.ToLower()[0] != 'a' && d.DriveType == driveType && (onlyReadyDrives == false || d.IsReady == true))
                {
                    selectedDrives.Add(d);
                }
            }
            return selectedDrives;
        }

        public static List<string> GetDrivesPath(DriveType driveType, bool onlyReadyDrives)
        {
            List<string> paths = new List<string>();

            List<DriveInfo> drives = GetDrives(driveType, onlyReadyDrives);

            foreach (DriveInfo d in drives)
            {
                paths.Add(d.Name);
            }

            return paths;
        }

        public static DriveType GetDriveType(string drive)
        {
            DriveInfo info = GetDriveInfo(drive);

            if (info != null)
                return info.DriveType;
            else
                return DriveType.Unknown;
        }

        public static DriveInfo GetDriveInfo(string drive)
        {
            try
            {
                // Only the first character is kept, so "D:\Data" becomes "D". An empty or null
                // string throws here, and the method returns null.
                drive = drive.Substring(0, 1);
                return new DriveInfo(drive);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the directory path when no pattern is given, otherwise the first file GetFiles
        /// lists for the pattern, taken from the first ready drive where a match is found. Returns
        /// null if none matches.
        /// </summary>
        public static string GetDriveWithFileOnIt(DriveType driveType, string directory, string pattern)
        {
            if (directory == null)
                directory = string.Empty;

            // ggf. voranstehendes Laufwerk entfernen
            if (directory.Length > 3 && directory[1] == ':')
                directory = directory.Substring(2).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // A leading drive has already been cut off, so "D:\Lessons" becomes "Lessons" and the
            // same relative path is tried on every drive of the type.
            List<DriveInfo> drives = GetDrives(driveType, true);

            foreach (DriveInfo d in drives)
            {
                string fullDir = Path.Combine(d.Name, directory);

                // bei vorhandenem Directory
                if (directory.Length == 0 || Directory.Exists(fullDir))
                {
                    if (String.IsNullOrEmpty(pattern))
                        return fullDir;

                    string[] files = Directory.GetFiles(fullDir, pattern, SearchOption.TopDirectoryOnly);

                    if (files != null && files.Length > 0)
                        return files[0];
                }
            }
            return null;
        }
    }
}
