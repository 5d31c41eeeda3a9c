using System;
using System.Management;      //WMI
using Microsoft.Win32;

namespace LorroMex.Helper
{
    /// <summary>
    /// Identifies the running Windows version from Environment.OSVersion, the registry and the
    /// machine's processor architecture.
    /// </summary>
    public class FmOsVersion
    {
        /// <summary>
        /// Aufzählung der möglichen Betriebssystem Enums
        /// </summary>
        public enum EFmOsVersion
        {
            Win98 = 0,
            WinME,
            WinNT4,
            Win2000,
            WinXP,
            Win2003,
            WinVistaServer2008,
            Win7,
            Win8,
            Win81,
            Win10,
            unknown
        };

        /// <summary>
        /// Gibt das aktuelle Windows Versions-Enume zurück
        /// </summary>
        /// <returns></returns>
        private static EFmOsVersion GetOsVersion()
        {
            // Under .NET Framework on Windows 8.1 and later, Environment.OSVersion reports only
            // versions the application manifest declares support for. The Win81 and Win10 branches
            // depend on that manifest.
            Version vs = Environment.OSVersion.Version;

            if (vs.Major == 4 && vs.Minor == 10)
                return EFmOsVersion.Win98;
            else if (vs.Major == 4 && vs.Minor == 90)
                return EFmOsVersion.WinME;
            else if (vs.Major == 4 && vs.Minor == 0)
                return EFmOsVersion.WinNT4;
            else if (vs.Major == 5 && vs.Minor == 0)
                return EFmOsVersion.Win2000;
            else if (vs.Major == 5 && vs.Minor == 1)
                return EFmOsVersion.WinXP;
            else if (vs.Major == 5 && vs.Minor == 2)
                return EFmOsVersion.Win2003;
            else if (vs.Major == 6 && vs.Minor == 0)
                return EFmOsVersion.WinVistaServer2008;
            else if (vs.Major == 6 && vs.Minor == 1)
                return EFmOsVersion.Win7;
            else if (vs.Major == 6 && vs.Minor == 2)
                return EFmOsVersion.Win8; 
            // Major 10 matches every minor version. Any combination not listed, e.g. 6.4, maps to
            // unknown.
            if (vs.Major == 6 && vs.Minor == 3)
                return EFmOsVersion.Win81;
            else if (vs.Major == 10)
                return EFmOsVersion.Win10;
            else
                return EFmOsVersion.unknown;
        }

        /// <summary>
        /// Gibt die spezifische Version als String zurück
        /// </summary>
        /// <returns></returns>
        public static string GetShortVersionString()
        {
            EFmOsVersion currentOs = GetOsVersion();

            if (currentOs == EFmOsVersion.Win98)
                return "Windows 98";

            if (currentOs == EFmOsVersion.WinME)
                return "Windows ME";

            if (currentOs == EFmOsVersion.WinNT4)
                return "Windows NT 4.0";

            if (currentOs == EFmOsVersion.Win2000)
                return "Windows 2000";

            if (currentOs == EFmOsVersion.WinXP)
                return "Windows XP";

            if (currentOs == EFmOsVersion.Win2003)
                return "Windows 2003";

            if (currentOs == EFmOsVersion.WinVistaServer2008)
                return "Windows Vista (Server 2008)";

            if (currentOs == EFmOsVersion.Win7)
                return "Windows 7";

            if (currentOs == EFmOsVersion.Win8)
                return "Windows 8";

            if (currentOs == EFmOsVersion.Win81)
                return "Windows 8.1";

            if (currentOs == EFmOsVersion.Win10)
                return "Windows 10";

            // Reached only for EFmOsVersion.unknown.
            return string.Empty;

        }

        /// <summary>
        /// Gibt die Windows Version aus der Registry zurück
        /// </summary>
        /// <returns></returns>
        public static string GetVersionStringFromRegistry()
        {
            try
            {
                // A missing key makes OpenSubKey return null, so GetValue throws and the catch
                // returns null. A missing or non-string value yields null through the 'as' cast.
                RegistryKey rkWinVers = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", false);
                return rkWinVers.GetValue("ProductName") as string;
            }
            catch (Exception)
            {
                // Falls kein Zugriff: null zurückgeben
                return null;
            }
        }

        /// <summary>
        /// Ermittelt ob 64Bit Software verwendet wird
        /// </summary>
        /// <returns></returns>
        public static bool Is64Bit()
        {
            // Soweit man zurückdenken kann, ist das Environment in der Secondary Registry auch auf einem 64bit System immer noch 32bit
            // Daher schauen wir uns an, wie die Architektur ausschaut: "AMD64" für 64bit, wohingegen bei 32bit ein "x86" zurückgegeben wird
            string sArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine);

            // Reads the machine-level variable, so the result describes the installed Windows, not
            // the bitness of this process. Only values starting with "x86" count as 32-bit. Any
            // other value, e.g. "AMD64" or "ARM64", counts as 64-bit.
            return !sArchitecture.StartsWith("x86");
        }

        /// <summary>
        /// Gibt die 64Bit basierende Architektur als String zurück
        /// </summary>
        /// <returns></returns>
        private static string GetArchitectureString()
        {
            if (Is64Bit())
            {
                return "64bit";
            }
            else
            {
                return "32bit";
            }
        }

        /// <summary>
        /// Gibt die komplette Betriebssystem-Version zurück
        /// </summary>
        /// <returns></returns>
        public static string GetVersionString()
        {
            // The registry product name is preferred. The enum-based short name is used only when
            // the registry read returned null.
            string sVers = GetVersionStringFromRegistry();
            if (sVers == null)
                sVers = GetShortVersionString();

            // Appends the architecture, then the raw OSVersion string and the revision in
            // brackets, with two spaces before the bracket.
            sVers += " " + GetArchitectureString() + "  [" + Environment.OSVersion.VersionString + ", rev " + Environment.OSVersion.Version.Revision.ToString() + "]";

            return sVers;
        }

        /// <summary>
        /// An instance method, unlike the others. It reads only Environment, so every instance
        /// returns the same text.
        /// </summary>
        public string GetNativeVersionString()
        {
            return String.Format("{0} {1}.{2} (Build {3}), {4}, {5}",
                            Environment.OSVersion.Platform,
                            Environment.OSVersion.Version.Major,
                            Environment.OSVersion.Version.Minor,
                            Environment.OSVersion.Version.Build,
                            Environment.OSVersion.ServicePack, GetArchitectureString());
        }
    }
}
