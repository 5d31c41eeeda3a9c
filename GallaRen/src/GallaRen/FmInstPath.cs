/*
 * Builds the file and folder locations the application uses from three sources: fixed names below
 * a data root, Windows special folders, and values under the application's key in
 * HKEY_LOCAL_MACHINE\Software. The data root is resolved once and cached, and most derived paths
 * hang off it through SystemAndUserDataPath. Properties that read the registry go through
 * GetAppKey and turn a failure, including a missing key or value, into an Exception whose message
 * marks an incomplete installation. The InstallTmpPath variants point into the tempFMInst folder
 * of the installed path, while their counterparts point at the data folders.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using GallaRen.Controls;
using GallaRen.Config;

namespace GallaRen
{
  /// <summary>
  /// enthält die von der Installationsroutine ermittelten pfade
  /// </summary>
  public class FmInstPath
  {
    public const string ServerManualFileName = "Handbuch LorroMex-Server.pdf";
    public const string LorroMexManualFileName = "FM2Handbuch.pdf";
    public const string PdfViewerFileName = "SumatraPdf.exe";

    static string imageFile1Name = "StartUpDialog.jpg";
    static string imageFile2Name = "StartUpDialog2.jpg";  
    static string configFileName = "LorroMex.acg2";
    static string licenseFileName = "LorroMex.lsc2";
    static string systemCounterFileName = "cntfmls2.dat";
    static string fMStartupDateFileName = "fmlsdt.dat";
    static string serverConfigFileName = "FmServerConfig.xml";

    /// <summary>
    /// Filled on the first read of SystemAndUserDataRootPath and never reset, so later changes to
    /// design mode or to the executable location have no effect.
    /// </summary>
    static string systemAndUserDataRootPath;
    /// <summary>
    /// Stays null until set. The getter treats null and empty alike and then falls back to
    /// UserApplicationDataPath.
    /// </summary>
    static string alternativeUserApplicationDataPath;

    public static string AppName
    {
      get { return "LorroMex 2"; }
    }

    public static string AppNameNoSpace
    {
      // Yields "LorroMex2", which is used as a folder and log file name.
      get { return AppName.Replace(" ", ""); }
    }

    public static string SystemAndUserDataRootPath
    {
      get
      {
        // Resolution order: design mode uses a fixed folder, a developer build uses the folder two
        // levels above the executable, and anything else uses CommonApplicationData plus
        // AppNameNoSpace. For example, an executable at C:\src\App\bin\App.exe gives C:\src\App.
        if (systemAndUserDataRootPath == null)
        {
          if (CsDesignMode.IsActive)
          { 
              systemAndUserDataRootPath = @"F:\garmetec\Firma\Develop\Projekte\LorroMex\LorroMex 2";
              return systemAndUserDataRootPath;
          }
          if (IsLocalDeveloperInstallation())
            systemAndUserDataRootPath = Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath));
          else
            systemAndUserDataRootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppNameNoSpace);
        }
        return systemAndUserDataRootPath;
      }
    }

    /// <summary>
    /// gibt das Verzeichnis der Systemdaten an
    /// </summary>
    public static string SystemAndUserDataPath
    {
      get
      {
          // The Daten subfolder below the root; the license, configuration and startup image files
          // sit directly in it.
          return Path.Combine(SystemAndUserDataRootPath, "Daten");
      }
    }

    /// <summary>
    /// gibt das Verzeichnis der Systemdaten an
    /// </summary>
    public static string UserApplicationDataPath
    {
      get
      {
          return Path.Combine(SystemAndUserDataPath, @"common\user\AppData");
        }
    }

    /// <summary>
    /// gibt das alternative Verzeichnis der Systemdaten an
    /// </summary>
    public static string AlternativeUserApplicationDataPath
    {
      get
      {
        if (string.IsNullOrEmpty(alternativeUserApplicationDataPath))
          return UserApplicationDataPath;
        return alternativeUserApplicationDataPath;
      }
      set
      {
        alternativeUserApplicationDataPath = value;
      }
    }

    /// <summary>
    /// gibt an ob für die AlternativeUserDataPath eingestellt wurde
    /// </summary>
    public static bool IsAlternativeUserDataRootPathSet
    {
      get { return alternativeUserApplicationDataPath != null; }
    }

    public static string HwIdPath
    {
      // A per-user location, LocalApplicationData\<AppNameNoSpace>\Id, independent of the data
      // root.
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.Combine(AppNameNoSpace, @"Id")); }
    }

    public static string UserBackupPath
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FMBackup2"); }
    }

    public static string LogfileDir
    {
      get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
    }

    public static string LogfileInstallation
    {
        // Log files go to the user's Personal (Documents) folder and are named after
        // AppNameNoSpace.
        get { return Path.Combine(LogfileDir, string.Format(@"{0}Installation.log", AppNameNoSpace)); }
    }

    public static string LogfileApplication
    {
      get
      {
        return Path.Combine(LogfileDir, string.Format("{0}.log", AppNameNoSpace));
      }
    }

    public static string SystemAppPath
    {
      get
      {
        try
        {
          // GetAppKey yields null when the key is absent, and GetValue yields null when the value
          // is absent. Either way the ToString chain throws, and the catch replaces that with the
          // incomplete-installation message, dropping the original exception.
          return GetAppKey(false).GetValue("Path").ToString();
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (bin)");
        }
      }
    }

    public static string SystemAppBinPath
    {
      get
      {
        //app ist im Devenv gestartet
        if (IsLocalDeveloperInstallation())
          return Path.GetDirectoryName(Application.ExecutablePath);

        try
        {
          return Path.Combine(GetAppKey(false).GetValue("Path").ToString(), "Bin");
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (bin)");
        }
      }
    }

    public static string InstallTmpPath
    {
      get
      {
        try
        {
          // The tempFMInst staging folder below the installed path; the InstallTmpPath properties
          // combine their file names into it.
          return Path.Combine(GetAppKey(false).GetValue("Path").ToString(), "tempFMInst");
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (temp)");
        }
      }
    }

    public static string ConfigFileInstallTmpPath
    {
      get
      {
        try
        {
          // The catch only sees failures of InstallTmpPath, so its (temp) message is replaced by
          // one naming this file.
          return Path.Combine(InstallTmpPath, configFileName);
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (ConfigFile)");
        }
      }
    }

    public static string UserApplicationConfigFile
    {
      get
      {
        return Path.Combine(SystemAndUserDataPath, configFileName);
      }
    }

    public static string LicenseFileInstallTmpPath
    {
      get
      {
        try
        {
          return Path.Combine(InstallTmpPath, licenseFileName);
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (Lizenzdatei)");
        }
      }
    }

    public static string LicenseFile
    {
      get
      {
        return Path.Combine(SystemAndUserDataPath, licenseFileName);
      }
    }

    public static string ServerConfigFileInstallTmpPath
    {
      get
      {
        try
        {
          return Path.Combine(InstallTmpPath, serverConfigFileName);
        }
        catch (Exception ex)
        {
          // Unlike the other properties, this one keeps the cause as the inner exception.
          throw new Exception("Unvollständige Installation: (ServerConfig)", ex);
        }
      }
    }

    public static string ServerConfigFile
    {
      get
      {
        // Uses UserApplicationDataPath directly, not AlternativeUserApplicationDataPath.
        return Path.Combine(UserApplicationDataPath, serverConfigFileName);
      }
    }

    public static string ImageFile1InstallTmpPath
    {
      get
      {
        try
        {
          return Path.Combine(InstallTmpPath, imageFile1Name);
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (ImageFile1)");
        }
      }
    }

    public static string ImageFile1
    {
      get
      {
        return Path.Combine(StartupImagePath, imageFile1Name);
      }
    }

    public static string ImageFile2InstallTmpPath
    {
      get
      {
        try
        {
          return Path.Combine(InstallTmpPath, imageFile2Name);
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (ImageFile2)");
        }
      }
    }

    public static string ImageFile2
    {
      get
      {
        return Path.Combine(StartupImagePath, imageFile2Name);
      }
    }
    
    /// <summary>
    /// Startup images share the data folder with the configuration and license files.
    /// </summary>
    static string StartupImagePath
    {
      get 
      {
        return SystemAndUserDataPath;
      }
    }

    public static string StateFilePath
    {
      get
      {
        // Fixed below CommonApplicationData and independent of the data root, so the counter and
        // startup-date files stay in one place in developer builds too.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FStat"); 
      }
    }

    public static string SystemCounterFile
    {
      get
      {
        return Path.Combine(StateFilePath, systemCounterFileName);
      }
    }

    public static string FMStartupDateFile
    {
      get
      {
        return Path.Combine(StateFilePath, fMStartupDateFileName);
      }
    }

    public static string SourcePath
    {
      get
      {
        try
        {
          // The Source value holds a file path; only its folder is returned.
          return Path.GetDirectoryName(GetAppKey(false).GetValue("Source").ToString());
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (Source)");
        }
      }
    }

    public static string OptionalFilePath
    {
        get
        {
          try
          {
              // Goes two folders up from SourcePath. For example, SourcePath D:\Setup\Disk1\Data
              // gives D:\Setup\Disk1 and then D:\Setup. Any failure, including running out of
              // parent folders, returns null instead of throwing.
              return Directory.GetParent(SourcePath).Parent.FullName;
          }
          catch (Exception)
          {
              return null;
          }
        }
    }

    public static string OldUserAppDataFile
    {
      get
      {
        try
        {
          // Reads the "LorroMex" key rather than AppName. Returns an empty string, not an
          // exception, when that key or value is absent.
          return Path.Combine(Registry.LocalMachine.OpenSubKey(@"Software").OpenSubKey("LorroMex", (false)).GetValue("Path").ToString(), @"Daten\common\user\AppData\AppData.xml");
        }
        catch
        {
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// gibt das Desktop-Verzeichnis an
    /// </summary>
    public static string DesktopFolder
    {
      get
      {
        try
        {
          return GetAppKey(false).GetValue("Desktop").ToString();
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (Desktop)");
        }
      }
    }

    /// <summary>
    /// gibt das Programmgruppen-Verzeichnis an
    /// </summary>
    public static string ProgrammFolder
    {
      get
      {
        try
        {
          // The program group folder read from the registry, with AppName appended as a subfolder.
          return Path.Combine(GetAppKey(false).GetValue("ProgrammGroup").ToString(), AppName);
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (ProgramGroup)");
        }
      }
    }

    /// <summary>
    /// gibt den Produkt-Code an
    /// </summary>
    public static string ProductCode
    {
      get
      {
        try
        {
          return GetAppKey(false).GetValue("ProductCode").ToString();
        }
        catch
        {
          throw new Exception("(1) Unvollständige Installation! (ProductCode)");
        }
      }
    }

    /// <summary>
    /// gibt das Datum der Installation an
    /// </summary>
    public static DateTime InstallationDate
    {
      get
      {
        try
        {
          string installDate = GetAppKey(false).GetValue("Install").ToString();
          // Parsed with the current culture. A missing value or unparsable text yields 1 January
          // 2000 instead of an exception.
          return DateTime.Parse(installDate);
        }
        catch (Exception)
        {
          return new DateTime(2000, 1, 1);
        }
      }
    }

    public static string VersionsInfoFileName
    {
      get 
      {
        // Both file name properties return the same text; VersionsInfoLocalPath and
        // VersionsInfoWebPath use them separately.
        return "Version.txt";
      }
    }

    public static string VersionsInfoFileNameWeb
    {
      get
      {
        return "Version.txt";
      }
    }

    public static string VersionsInfoWebPath
    {
      get
      {
        // The web location of the version file, built from a fixed base address plus
        // VersionsInfoFileNameWeb.
        return "http://www.update-host.example/update/" + VersionsInfoFileNameWeb;
      }
    }

    public static string VersionsInfoLocalPath
    {
      get
      {
        // The local version file sits next to the binaries, so it follows the developer-build rule
        // of SystemAppBinPath.
        return Path.Combine(SystemAppBinPath, VersionsInfoFileName);
      }
    }

    public static string UpdateFileLocalDirectory
    {
      get
      {
        // Update downloads go to the current user's temp folder.
        return Path.GetTempPath();
      }
    }

    public static string CheckUpdateProgPath
    {
      get {
        return Path.Combine(SystemAppBinPath, "FmUpdateCheck.exe");
      }
    }

    /// <summary>
    /// Opens Software\&lt;AppName&gt; below HKEY_LOCAL_MACHINE, and WriteFlag requests write
    /// access. OpenSubKey returns null rather than throwing when the key is missing, so callers get
    /// null. Only thrown exceptions, such as denied write access, become the
    /// incomplete-installation message.
    /// </summary>
    public static RegistryKey GetAppKey(bool WriteFlag)
    {
      try
      {
        return Registry.LocalMachine.OpenSubKey("Software").OpenSubKey(AppName, WriteFlag);
      }
      catch
      {
        throw new Exception("(1) Unvollständige Installation! (LorroMex Key)");
      }
    }

    static bool IsLocalDeveloperInstallation()
    {
      // Both strings are lowered so the checks ignore case. The build counts as a developer build
      // when the executable is named devenv or its path contains a fixed folder fragment.
      string runInDevenv = Application.ExecutablePath.ToLower();
      string productName = Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower();
      return (productName.CompareTo("devenv") == 0 || (runInDevenv.IndexOf(@"garmetec\firma\develop") >= 0));
    }
  }
  /// <summary>
  /// Versucht das Objekt freizugeben.
  /// </summary>
  public class Disposer
  {
    /// <summary>
    /// Versucht das Objekt freizugeben.
    /// </summary>
    public static void Dispose(IDisposable objectToDispose)
    {
      // A null argument is accepted and ignored.
      if (
        objectToDispose == null)
        return;

      try
      {
        // Any exception from Dispose is swallowed, so callers get no signal of a failed release.
        objectToDispose.Dispose();
      }
      catch { }
    }
  }
}
