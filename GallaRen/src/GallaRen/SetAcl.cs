/*
 * Grants the well-known Everyone group (World SID) full control on a directory or a file, and
 * makes a directory tree pick that rule up through inheritance.
 * AddPermissionToDirectoryRecursively first adds an inheritable allow rule on the root. It then
 * walks the tree depth-first and switches every file and subdirectory to inherit from its parent.
 * Each step logs a failure and returns false instead of throwing, and the walk stops at the first
 * entry that fails. Explicit rules already present on children are left in place; only inheritance
 * is turned on.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using LorroMex.Helper;

namespace GallaRen
{
    public class SetAcl
    {
        public static bool AddPermissionToDirectoryRecursively(string dir)
        {
            // The && skips the tree walk when the rule on the root cannot be set.
            return AddPermissionsToDirectory(dir) && InheritPermissionsToSubDirs(dir);
        }

        public static bool AddPermissionsToDirectory(string dir)
        {
            // A missing directory is logged and reported as false rather than thrown.
            if (!Directory.Exists(dir))
            {
                FmLogging.WriteLine("AddPermissionToDirectory()- Verzeichnis {0} existiert nicht!", dir);
                return false;
            }

            DirectoryInfo dirInfo = null;
            DirectorySecurity dSecurity = null;

            try
            {
                dirInfo = new DirectoryInfo(dir);
                dSecurity = dirInfo.GetAccessControl();
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht ermitteln", dir));
                return false;
            }

            try
            {
                SecurityIdentifier sidWorld = new SecurityIdentifier (WellKnownSidType.WorldSid, null);
               // ContainerInherit | ObjectInherit with PropagationFlags.None lets the rule flow to
               // subdirectories and files at every depth, as long as those accept inheritance.
               dSecurity.AddAccessRule(new FileSystemAccessRule(
                    sidWorld,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityAccessRules nicht erzeugen {0} nicht setzen", dir));
                return false;
            }
            try
            {
                // AddAccessRule changed only the in-memory DirectorySecurity; nothing is written
                // to the directory until this call.
                dirInfo.SetAccessControl(dSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht setzen", dir));
                return false;
            }
            return true;
        }

    

        public static bool AddPermissionsToFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                FmLogging.WriteLine("AddPermissionToFile()- Datei {0} existiert nicht!", fileName);
                return false;
            }

            FileInfo fileInfo = null;
            FileSecurity fSecurity = null;

            try
            {
                fileInfo = new FileInfo(fileName);
                fSecurity = fileInfo.GetAccessControl();
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht ermitteln", fileName));
                return false;
            }

            try
            {
                SecurityIdentifier sidWorld = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Files have no children, so this rule carries no inheritance flags.
                fSecurity.AddAccessRule(new FileSystemAccessRule(
                    sidWorld,
                    FileSystemRights.FullControl,
                    InheritanceFlags.None,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityAccessRules nicht erzeugen {0} nicht setzen", fileName));
                return false;
            }
            try
            {
                fileInfo.SetAccessControl(fSecurity);                
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht setzen", fileName));
                return false;
            }
            return true;
        }

        public static bool InheritPermissionsToSubDirs(string parentDir)
        {
            if (!Directory.Exists(parentDir))
            {
                FmLogging.WriteLine("InheritPermissionsToSubDirs()- ParentVerzeichnis {0} existiert nicht!", parentDir);
                return false;
            }

            DirectoryInfo dirInfo = null;
            
            try
            {
                dirInfo = new DirectoryInfo(parentDir);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die Verzeichnisinfo von {0} nicht ermitteln", parentDir));
            }

            // Files are handled before subdirectories. Each subdirectory is switched to inherit
            // before the method recurses into it, so its children inherit from a parent that
            // already carries the rule.
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                if (!InheritPermissionsFromParent(fileInfo))
                {
                    return false;
                }
            }

            foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
            {
                if (!InheritPermissionsFromParent(subDirInfo))
                {
                    return false;
                }
                // Recursion depth equals the depth of the tree, and a failure at any level is
                // returned as false through every level above it.
                if (!InheritPermissionsToSubDirs(subDirInfo.FullName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the same inheritable Everyone full-control rule that AddPermissionsToDirectory
        /// adds inline.
        /// </summary>
        private static FileSystemAccessRule CreateFileSystemAccessRule()
        {
            SecurityIdentifier sidWorld = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            return new FileSystemAccessRule(
                sidWorld,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
        }

        private static bool InheritPermissionsFromParent(System.IO.FileInfo fi)
        {
            try
            {
                // isProtected false turns inheritance on. SetAccessRuleProtection ignores its
                // second argument when the first is false, so this overload and the directory
                // overload behave alike despite their different preserveInheritance values.
                const bool protectedDacl = false;
                const bool preserveInheritance = false;

                FileSecurity fSecurity = fi.GetAccessControl();
                fSecurity.SetAccessRuleProtection(protectedDacl, preserveInheritance);

                // Writing the DACL back is what makes the inherited rules take effect on this
                // file.
                fi.SetAccessControl(fSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht vom Parent übernehmen", fi.FullName));
                return false;
            }
            return true;
        }

        private static bool InheritPermissionsFromParent(DirectoryInfo dir)
        {        
            try
            {
                const bool protectedDacl = false;
                const bool preserveInheritance = true;

                DirectorySecurity dSecurity = dir.GetAccessControl();
                dSecurity.SetAccessRuleProtection(protectedDacl, preserveInheritance);

                dir.SetAccessControl(dSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht vom Parent übernehmen", dir.FullName));
                return false;
            }
            return true;
        }
   }
}
