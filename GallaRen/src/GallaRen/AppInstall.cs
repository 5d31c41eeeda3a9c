/*
 * Sets up and removes the application for the current user. Install creates the data and settings
 * folders and copies the license, start images and configuration out of the installer's temporary
 * folder. It then unpacks the data archive, restores a backed-up AppData.xml if one exists, and
 * creates the desktop and program-folder shortcuts. Last, depending on the license, it either sets
 * the working directory to the program folder or deletes the system counter file. Uninstall reads
 * the license first, releases the serial number, backs up AppData.xml only for a full single-user
 * license, and then deletes the shortcuts, copied files and program directories. Failures in
 * required steps are logged and rethrown as a plain Exception that ends the run, while optional
 * steps only log.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

using ZipUnzip;
using LorroMex.Helper;
using LorroMex.SerNum;
using GallaRen.Security;
using GallaRen.Data;
using GallaRen.Controls;
using GallaRen.Install;

namespace GallaRen
{
	//______________________________________________________________________________________AppInstall
	public class AppInstall
	{
		/// <summary>
		/// Install and Uninstall both build shortcut paths from these names, so renaming one
		/// changes what is created as well as what is deleted.
		/// </summary>
		static string LorroMexIconFile =				"LorroMex 2.lnk";
		static string ConfigEditIconFile =				"LorroMex 2 Einstellungen.lnk";
		static string ServerIconFile =					"LorroMex 2 - Server.lnk";
		static string ServerManualIconFile =			"LorroMex 2 - Server Handbuch.lnk";
		static string UninstallIconFile =				"LorroMex 2 deinstallieren.lnk";
		static string WartungIconFile =					"LorroMex 2 - Intern.lnk";
		/// <summary>
		/// Per-user data file that Uninstall copies into UserBackupPath and a later Install copies
		/// back from there.
		/// </summary>
		static string AppDataFile =						"AppData.xml";
        static string FmAppName =                       "LorroMex.exe";
        /// <summary>
        /// Archive inside the installer's temporary folder; Install unpacks it into the data root
        /// and then deletes it.
        /// </summary>
        static string DatenArchiv =                     "Daten.zip";
        static string LorroMexManualIconFile =       "LorroMex 2 - Handbuch.lnk";
		static string ActivationIconFile =				"LorroMex 2 - Aktivieren.lnk";
		/// <summary>
		/// Program started by the activation shortcut, which passes it the /s argument.
		/// </summary>
		static string ActivationExeName =				"Fm2Register.exe";

        //-----------------------------------------------------------------------------------Install
        public void Install()
        {
            // The log path is set before anything else, so the entries that follow in this run go
            // to the installation log.
            FmLogging.LogfilePath = FmInstPath.LogfileInstallation;
            FmLogging.WriteLine("\n--------------------------------------------------------------------------");
            FmLogging.Write("START: Userspezifische LorroMex Installation");

            // Anlegen der FM Verzeichnisse
            //   "..\Eigene Dateien\LorroMex 2"
            //   "..\Eigene Dateien\LorroMex 2\Eigene Daten"
            FileIO.CreateDirectory(FmInstPath.StateFilePath);
            FileIO.CreateDirectory(FmInstPath.SystemAndUserDataPath);
            // Access rights are widened on each folder as soon as it exists, so the files copied
            // into it below can be read and written later.
            SetAcl.AddPermissionsToDirectory(FmInstPath.SystemAndUserDataPath);
            SetAcl.AddPermissionsToDirectory(FmInstPath.StateFilePath);

            // Anlegen von ".. \Anwendungsdaten\LorroMex 2" und Setzen von Zugriffsrechten
            FileIO.CreateDirectory(FmInstPath.UserApplicationDataPath);
            SetAcl.AddPermissionsToDirectory(FmInstPath.UserApplicationDataPath);

            // Kopieren der Dateien der Lizenzdatei
            try
            {
				// A failed license copy aborts the installation. The original exception is only
				// logged, and the exception that is thrown carries just the German text, with no
				// inner exception.
				FileIO.CopyFile(FmInstPath.LicenseFileInstallTmpPath, FmInstPath.LicenseFile);
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Lizenzdatei nicht kopieren.");
            }

            // Setzen von Zugriffsrechten nach dem Kopieren
            SetAcl.AddPermissionsToFile(FmInstPath.LicenseFile);

            // Kopieren der Dateien des Startup- und Countersbildes
            try
            {
				// Both start images are required; the second one also carries the trial start
				// counter (see LorroMexCounter).
				FileIO.CopyFile(FmInstPath.ImageFile1InstallTmpPath, FmInstPath.ImageFile1);
            }
            catch (Exception e)
            {
				// This overload writes the first text to the log but throws with the second, so
				// the log and the text the caller sees differ.
				CsMessage.LogAndThrowException(e, "Kann StartupImagedatei nicht kopieren!", "Kann das Startbild1 nicht installieren");
            }
            SetAcl.AddPermissionsToFile(FmInstPath.ImageFile1);

            try
            {
				FileIO.CopyFile(FmInstPath.ImageFile2InstallTmpPath, FmInstPath.ImageFile2);
            }
            catch (Exception e)
            {
				CsMessage.LogAndThrowException(e, "Kann zweite StartupImagedatei nicht kopieren!", "Kann das Startbild2 nicht installieren");
            }
            SetAcl.AddPermissionsToFile(FmInstPath.ImageFile2);

            // Kopieren der Konfigurationsdatei
            try
            {
                // The configuration must be copied before the load-and-save step below, which
                // works on this copied file.
                FileIO.CopyFile(FmInstPath.ConfigFileInstallTmpPath, FmInstPath.UserApplicationConfigFile);
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann die Konfiguration nicht kopieren.");
            }
            SetAcl.AddPermissionsToFile(FmInstPath.UserApplicationConfigFile);

            // Damit Temp-Verzeichnis les- und schreibbar ist
            SetAcl.AddPermissionsToDirectory(Path.GetTempPath());

            // Programmoptionen anpassen (Error-, CommonFileDialog-SuppressInitialDir-Pfad)
            try
            {
                // The freshly copied configuration is loaded, filled with common default values
                // and saved back. A failure here is only logged, and installation goes on.
                CsApplicationConfig.Load();
                CsApplicationConfig.Data.InitCommonValues();
				CsApplicationConfig.Data.Save();
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann Konfigeinstellungen nicht anpassen!");
            }

            // A server configuration is handled only for multi-user licenses. It is copied only
            // when absent, so a reinstall keeps an existing one, but its permissions are set in
            // both cases.
            if (FmLicenseManager.IsMultiuserInstallation)
            {
                // Kopieren der Server-Konfigurationsdatei (falls sie noch nicht existiert)
                try
                {
                    if (!File.Exists(FmInstPath.ServerConfigFile))
                    {
                        FileIO.CopyFile(FmInstPath.ServerConfigFileInstallTmpPath, FmInstPath.ServerConfigFile);
                    }
                }
                catch (Exception e)
                {
                    CsMessage.LogAndThrowException(e, "Kann die Server-Konfiguration nicht kopieren.");
                }
                // Setzen von Zugriffsrechten nach dem Kopieren
                SetAcl.AddPermissionsToFile(FmInstPath.ServerConfigFile);
            }

            // Entpacken der Eigenen Daten (Verzeichnis: LorroMex 2\Eigene Daten)
            // Umkopieren der Internationalisierungsdaten in Daten\LorroMexCommon\... 
			string sourceData = Path.Combine(FmInstPath.InstallTmpPath, DatenArchiv);
			// The archive is unpacked into the data root, so the folder layout inside the archive
			// decides where each file ends up.
			string destData = FmInstPath.SystemAndUserDataRootPath;

			// Anlegen eines leeren Daten-Userverzeichnis, aufgrund (irrer)`Anmerkungen des ZippUnzipprogramms,
			// die ich nicht ganz verstanden habe.
			FileIO.CreateDirectory(FmInstPath.UserApplicationDataPath);

			try
			{
				// A failed unpack aborts the installation, and the archive and temporary folder
				// are then not deleted.
				ZipUnzipGui unzip = new ZipUnzipGui();
                unzip.Unzip(sourceData, destData);
			}
			catch (Exception e)
			{
				CsMessage.LogAndThrowException(e, "Kann Datenarchiv nicht entpacken!");
			}

			// Kopieren des FM-Logos für Screenshots (Nachzügler. Nicht sehr elegante Lösung.)
			string logo = "LorroMex2Logo.png";
			string logoInstallSource = Path.Combine(FmInstPath.InstallTmpPath, logo);
			string logoInstallDest = Path.Combine(FmGamePath.InternationalControls, logo);
			// The logo is optional: it is copied only when present in the temporary folder, and a
			// failed copy is only logged.
			if (File.Exists(logoInstallSource))
			{
				try
				{
					FileIO.CopyFile(logoInstallSource, logoInstallDest);
				}
				catch (Exception e)
				{
					FmExceptionHandling.LogException(e, "Kann LorroMex-Logo nicht kopieren!");
				}
			}

			// Zusammen gepackte CD-Daten löschen
			FileIO.DeleteFile(sourceData);
			// The temporary install folder is removed here, so any step that reads from
			// InstallTmpPath must stay above this point.
			FileIO.DeleteDirectory(FmInstPath.InstallTmpPath);

            // Alte Userdaten wiederherstellen, falls Backup existiert       
            try
            {
                // Alte Userdaten wiederherstellen, falls Backup existiert
                string oldUserData = Path.Combine(FmInstPath.UserBackupPath, AppDataFile);
                string newUserData = Path.Combine(FmInstPath.UserApplicationDataPath, AppDataFile);
                // A backup exists only if an earlier Uninstall of a full single-user license made
                // one. After the copy, the backup file and its whole folder are deleted, so the
                // backup is applied only once.
                if (File.Exists(oldUserData))
                {
                    FileIO.CopyFile(oldUserData, newUserData);
                    FmLogging.Write("Userdaten von vorheriger Fresh Minder2 Installation übernommen. (Backup-Verzeichnis)");
                    FileIO.DeleteFile(oldUserData);
                    Directory.Delete(FmInstPath.UserBackupPath, true);
                }
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann die alten Userdaten nicht wiederherstellen!");
            }


            //---------------------------------------------------------- Erzeugen des Starticons <<<
            try
            {
                // The program folder must exist before the shortcuts below are placed in it; if it
                // cannot be created, installation stops.
                FileIO.CreateDirectory(FmInstPath.ProgrammFolder);
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Verzeichnis '" + FmInstPath.ProgrammFolder + "' nicht erzeugen");
            }

            // Desktop Icon anlegen
            try
            {
				// The desktop shortcut and the program-folder shortcut below point at the same
				// executable and have the same description.
				CreateShortcut(Path.Combine(FmInstPath.DesktopFolder, LorroMexIconFile), Path.Combine(FmInstPath.SystemAppBinPath, FmAppName), "LorroMex");
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Desktop-Icon nicht erzeugen");
            }

            // Testversion-Icon anlegen
            try
            {
				CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, LorroMexIconFile), Path.Combine(FmInstPath.SystemAppBinPath, FmAppName), "LorroMex");
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann LorroMex-Icon nicht erzeugen");
            }

            // ProgrammEinstellungen-Icon anlegen
            try
            {
                CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, ConfigEditIconFile), 
                                Path.Combine(FmInstPath.SystemAppBinPath, "ConfigEditor.exe"), 
                                "LorroMex 2 Programmeinstellungen");
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann KonfigEditor-Icon nicht erzeugen");
            }

            // Wartung-Icon anlegen
            try
            {
                CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, WartungIconFile), 
                               Path.Combine(FmInstPath.SystemAppBinPath, "Fm2Wartung.exe"), 
                               "LorroMex 2 - Intern");
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Wartungsprogramm-Icon nicht erzeugen");
            }

            // Server-Icon anlegen
            try
            {
                // The server shortcut is created only for multi-user licenses; for single-user
                // ones this block does nothing.
                if (FmLicenseManager.IsMultiuserInstallation)
                {
                    CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, ServerIconFile), 
                                    Path.Combine(FmInstPath.SystemAppBinPath, "Fm2Server.exe"), 
                                    "Lizenz- und Netzwerkdienst");
                }
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Server-Icon nicht erzeugen");
            }

            // Server-Handbuch-Icon anlegen
            if (FmLicenseManager.IsMultiuserInstallation)
            {
                try
                {
					// The four-argument overload passes the PDF path as the viewer's argument. The
					// surrounding quotes keep a path that contains spaces together as one
					// argument, and the description stays empty.
					CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, ServerManualIconFile),
						Path.Combine(FmInstPath.SystemAppBinPath, "SumatraPdf.exe"),
						"\"" + Path.Combine(FmInstPath.SystemAppBinPath, "Handbuch LorroMex-Server.pdf") + "\"",
						string.Empty);
                }
                catch (Exception e)
                {
                    CsMessage.LogAndThrowException(e, "Kann Server-Handbuch-Icon nicht erzeugen");
                }
            }

			// Aktivieren-Icon anlegen
			try
			{
				// The /s argument is passed to the activation program each time this shortcut is
				// used.
				CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, ActivationIconFile),
					Path.Combine(FmInstPath.SystemAppBinPath, ActivationExeName),
					"/s",
					"LorroMex durch die Eingabe einer Seriennummer aktivieren");

			}
			catch (Exception e)
			{
				CsMessage.LogAndThrowException(e, "Kann Aktivieren-Icon nicht erzeugen");
			}

			// Aktivieren-Handbuch anlegen
			try
			{
				CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, LorroMexManualIconFile),
					Path.Combine(FmInstPath.SystemAppBinPath, "SumatraPdf.exe"),
					"\"" + Path.Combine(FmInstPath.SystemAppBinPath, "FM2Handbuch.pdf") + "\"",
					string.Empty);
			}
			catch (Exception e)
			{
				CsMessage.LogAndThrowException(e, "Kann LorroMex-Handbuch-Icon nicht erzeugen");
			}

            // LorroMexUninstall-Icon anlegen
            try
            {
                // The uninstall shortcut runs the Windows Installer with /x and the product code.
                // A failure here is only logged and does not stop the installation.
                CreateShortcut(Path.Combine(FmInstPath.ProgrammFolder, UninstallIconFile), "MsiExec.exe", 
                                "/x " + FmInstPath.ProductCode, "LorroMex deinstallieren");
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann LorroMexUninstall-Icon nicht erzeugen");
            }


            // Counterdatei an richtiger Stelle lassen, d.h.
            // wenn die Testversion erkannt wird, dann neues Einstiegsverzeichnis`festlegen
            // ... damit nicht bei jeden Zeitbestimmten Aufruf verwendet wird
            // Falls eine Vollversion oder Studentenversion vorliegt, dann den Counter löschen.
            try
            {
                // Only licenses with limited starts keep the system counter file; for all other
                // licenses it is deleted. A failure in either branch aborts the installation.
                if (FmLicenseManager.HasLimitedAppStart)
                {
                    // The working directory is set to the program folder, so relative lookups such
                    // as LorroMexCounter.CounterImageFile resolve there.
                    Environment.CurrentDirectory = FmInstPath.SystemAppBinPath;
                }
                else
                {
                    FileIO.DeleteFile(FmInstPath.SystemCounterFile);
                }
            }
            catch (Exception e)
            {
                CsMessage.LogAndThrowException(e, "Kann Counter nicht zurücksetzen.");
            }
            //---------------------------------------------------------- Erzeugen des Starticons >>>

            FmLogging.Write("ENDE: Userspezifische LorroMex Installation");
        }

        //------------------------------------------------------------------------------CreateShortcut
        public void CreateShortcut(string FileName, string Path, string Description)
        {
            // Passing null makes the four-argument overload leave the shortcut's Arguments unset.
            CreateShortcut(FileName, Path, null, Description);
        }

		//------------------------------------------------------------------------------CreateShortcut
		public void CreateShortcut(string FileName, string Path, string Arguments, string Description)
        {
            // Builds the .lnk file at FileName that targets Path, always using the program folder
            // as the working directory. Exceptions from creating or saving it are caught here and
            // reported by a message box and a log entry, instead of being passed to the caller.
            try
            {
                ShellShortcut link = new ShellShortcut(FileName);

                link.Path = Path;
                if (Arguments != null)
                {
                    link.Arguments = Arguments;
                }
                link.Description = Description;
                link.WorkingDirectory = FmInstPath.SystemAppBinPath;
                link.Save();

                // Save can return without an error and still leave no file; that case shows only
                // the message box and writes no log entry.
                if (!File.Exists(FileName))
                {
                    MessageBox.Show("Kann Icon '" + Path + "' nicht in \n'" + FileName + "' anlegen");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Kann Icon '" + Path + "' nicht in \n'" + FileName + "' anlegen");
                FmExceptionHandling.LogException(e, "Kann Shortcut nicht erzeugen.");
            }
        }

        //-------------------------------------------------------------------------------Uninstall
        public void Uninstall()
        {
            FmLogging.LogfilePath = FmInstPath.LogfileInstallation;
            FmLogging.WriteLine("\n--------------------------------------------------------------------------");
            FmLogging.Write("START: Userspezifische LorroMex Deinstallation");
            // These defaults apply when the license cannot be read. The installation then counts
            // as a test version, and no user data is backed up below.
            bool testVersion = true;
            bool multiuserInstallation = false;
            // Testversion?
            try
            {
                FmLicenseManager.OpenLicense();
                testVersion = FmLicenseManager.HasLimitedAppStart;
                multiuserInstallation = FmLicenseManager.IsMultiuserInstallation;
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann Lizenzdatei nicht lesen --> Testversion");
            }

            // Releasing the serial number is best effort: any failure is logged and the uninstall
            // goes on.
            try
            {
                // Versucht eine gültige Seriennummer aus der Registrierung auszulesen.
                // Falls vorhanden, wird versucht diese abzumelden
                // ohne dass ein Fehler geworfen wird.
                FmSerNumUninstall.UninstallWithGuiHint(FmLicenseManager.SerNum,
										CsComputerId.ID, "Seriennummer freigeben...");
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann die Seriennummer nicht freigeben...");
            }

            // ... AppData kopieren
            try
            {
                // User data is backed up only for a full single-user license. This backup is what
                // Install later restores and then deletes.
                if (!testVersion && !multiuserInstallation)
                {
                    FileIO.CreateDirectory(FmInstPath.UserBackupPath);
                    FileIO.CopyFile(Path.Combine(FmInstPath.UserApplicationDataPath, AppDataFile),
                        Path.Combine(FmInstPath.UserBackupPath, AppDataFile));
                }
                else
                {
                    FmLogging.Write("Testversion: Userdaten nicht aufheben!");
                }
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Uninstall: Kann Userdaten nicht sichern.");
            }

            // ... Verzeichnis ...No...fremde..Dateien.. löschen
            try
            {
                // All deletions share one try block, so an exception from one call skips every
                // deletion after it. Shortcuts and single files come before whole directories.
                FileIO.DeleteFile(Path.Combine(FmInstPath.DesktopFolder, LorroMexIconFile));
                FileIO.DeleteFile(Path.Combine(FmInstPath.ProgrammFolder, LorroMexIconFile));
                FileIO.DeleteFile(Path.Combine(FmInstPath.ProgrammFolder, ConfigEditIconFile));
                FileIO.DeleteFile(Path.Combine(FmInstPath.ProgrammFolder, UninstallIconFile));
                FileIO.DeleteFile(Path.Combine(FmInstPath.ProgrammFolder, ActivationIconFile));
                FileIO.DeleteFile(FmInstPath.LicenseFile);
                FileIO.DeleteFile(FmInstPath.UserApplicationConfigFile);
                FileIO.DeleteFile(FmInstPath.ImageFile1);
                FileIO.DeleteFile(FmInstPath.ImageFile2);
                FileIO.DeleteDirectory(FmInstPath.ProgrammFolder);
                FileIO.DeleteDirectory(FmInstPath.SystemAppBinPath);
                FileIO.DeleteDirectory(FmGamePath.InternationalSystemData);
                FileIO.DeleteDirectory(FmGamePath.NationalSystemData);
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Uninstall: Icons nicht löschen");
            }
            FmLogging.Write("ENDE: Userspezifische LorroMex Deinstallation");
        }

    //------------------------------------------------------------------------------------KillInstallation
    internal static void KillInstallation()
    {
    }

    //----------------------------------------------------------------------- LorroMexUninstall
    public static void LorroMexUninstall()
    {
        // Starts the Windows Installer to remove the product by its code, and returns without
        // waiting for it to finish.
        Process processMSI = new Process();
        processMSI.StartInfo.Arguments = "/x " + FmInstPath.ProductCode;
        processMSI.StartInfo.FileName = "MsiExec.exe";

        processMSI.Start();
    }

    //--------------------------------------------------------------------------- IsFm3Installed
    public static bool IsFm3Installed()
    {
		try
		{
			// Checks for a 'LorroMex 3' key under HKLM\Software, opened read-only. Any exception,
			// including one caused by a missing Software key, returns false.
			RegistryKey softwareRoot = Registry.LocalMachine.OpenSubKey("Software");
			RegistryKey FmRoot = softwareRoot.OpenSubKey("LorroMex 3", false);

			return (FmRoot != null);
		}
		catch
		{
			return false;
		}
    }
}


}
