/*
 * Works out whether the current user may modify or write a path. The constructor reads the access
 * rules once, merges the allow and deny rights of the rules that apply to the user, and stores
 * three flags. When no rules can be read, all three flags follow the read-only attribute.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LorroMex.Helper
{
    /// <summary>
    /// Die Zugriffsrechte des aktuellen Anwenders auf eine Datei oder ein Verzeichnis.
    /// Wo keine Zugriffsliste gelesen werden kann (z.B. unter Mono), gelten die Dateiattribute.
    /// </summary>
    public class FmUserFileAccessRights
    {
        private readonly string path;

        public bool CanModify { get; private set; }
        public bool CanWrite { get; private set; }
        public bool CanWriteData { get; private set; }

        public FmUserFileAccessRights(string path)
        {
            this.path = path;
            AuthorizationRuleCollection rules = null;
            try
            {
                FileSystemSecurity security = Directory.Exists(path) ? (FileSystemSecurity)Directory.GetAccessControl(path) : File.GetAccessControl(path);
                rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            }
            catch (Exception)
            {
            }

            // Having no rules, whether from an exception or an empty list, means the read-only
            // attribute alone decides, and all three flags get the same value.
            if (rules == null || rules.Count == 0)
            {
                bool writable = !FileIO.IsFileReadOnly(path);
                CanModify = CanWrite = CanWriteData = writable;
                return;
            }

            WindowsIdentity user = WindowsIdentity.GetCurrent();
            FileSystemRights allowed = 0, denied = 0;
            foreach (FileSystemAccessRule rule in rules)
            {
                // Only rules for the user's own SID or one of the user's group SIDs count;
                // inherited rules are included, and rules for other accounts are skipped.
                if (!user.User.Equals(rule.IdentityReference) && !user.Groups.Contains(rule.IdentityReference))
                    continue;
                if (rule.AccessControlType == AccessControlType.Deny)
                    denied |= rule.FileSystemRights;
                else
                    allowed |= rule.FileSystemRights;
            }
            CanModify = Has(allowed, denied, FileSystemRights.Modify);
            CanWrite = Has(allowed, denied, FileSystemRights.Write);
            CanWriteData = Has(allowed, denied, FileSystemRights.WriteData);
        }

        private static bool Has(FileSystemRights allowed, FileSystemRights denied, FileSystemRights right)
        {
            // A right counts only if all of its bits are allowed and none is denied, so Deny wins
            // over Allow. For example, Modify contains Write, which contains WriteData, so a Deny
            // on WriteData alone makes all three flags false.
            return (allowed & right) == right && (denied & right) == 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: Modify={1}, Write={2}, WriteData={3}", path, CanModify, CanWrite, CanWriteData);
        }
    }
}
