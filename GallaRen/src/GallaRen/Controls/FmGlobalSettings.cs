/*
 * Holds process-wide settings in static members: an alternative user data path that is checked
 * when it is set, and a string built by setting and appending parts.
 */
using LorroMex.Helper;

namespace GallaRen.Controls
{
    public class FmAlternativeUserDataPath
    {
        public static bool Set(string path)
        {
            // An empty path counts as success and leaves any earlier alternative path in place.
            if (string.IsNullOrEmpty(path))
            {
                return true;
            }

            // The path stays set even when the check fails and false is returned; only Reset
            // clears it.
            FmInstPath.AlternativeUserApplicationDataPath = path;
            return FmAlternativeUserDataPathCheck.Run();
        }

        public static void Reset()
        {
            FmInstPath.AlternativeUserApplicationDataPath = null;
        }
    }

    public class FmAlternativeUserDataPathCheck
    {
        public static bool Run()
        {
            // Fails only when an alternative path is active and the directory check on it fails.
            if (FmInstPath.IsAlternativeUserDataRootPathSet && !FileIOGui.CheckDirectoryExistenceAndPermission(FmInstPath.AlternativeUserApplicationDataPath))
            {
                return false;
            }

            return true;
        }
    }

    public static class FmLicenseGlobal
    {
        public static int MaxAllowedUser { get; set; }
        public static bool IsVorführversion { get; set; }

        private static string LizenzStr = string.Empty;

        public static void Set(string str)
        {
            // Null or empty input clears the string to empty, so Get never returns null.
            if (string.IsNullOrEmpty(str))
            {
                LizenzStr = string.Empty;
                return;
            }

            LizenzStr = str;
        }

        public static void Append(string str, string separator)
        {
            if (!string.IsNullOrEmpty(str))
            {
                LizenzStr = LizenzStr.Append(separator, str);
            }
        }

        public static string Get()
        {
            if (string.IsNullOrEmpty(LizenzStr))
            {
                return string.Empty;
            }

            return LizenzStr;
        }
    }
}
