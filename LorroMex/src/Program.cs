/*
 * Starts the Windows Forms application: it sets up rendering and logging and sends both kinds of
 * unhandled exception to the log. It stops early if the license check fails or if, in a multiuser
 * installation, the server cannot be set up and reached. Game definitions and user data are then
 * loaded and an online serial-number check runs in the background. The main menu opens only after
 * a user is selected, and application data is saved when it closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.FmServer;
using LorroMex.Helper;
using LorroMex.SerNum;
using Register;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LorroMex.Tests")]

namespace LorroMex
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
      // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
      // throws once a window exists.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      FmLogging.LogfilePath = FmInstPath.LogfileApplication;
      FmLogging.TruncateLogFile();

      // With this handler attached, an exception in a UI event handler is logged and the message
      // loop keeps running instead of showing the default error dialog; exceptions on other
      // threads reach the next handler, where an ExceptionObject that is not an Exception arrives
      // as null.
      Application.ThreadException += (sender, e) => FmExceptionHandling.LogException(e.Exception, "Unbehandelte Ausnahme");
      AppDomain.CurrentDomain.UnhandledException += (sender, e) => FmExceptionHandling.LogException(e.ExceptionObject as Exception, "Unbehandelte Ausnahme");

      // Die Seriennummer-Prüfung meldet sich über den Synchronisationskontext der Oberfläche.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      FmSynchronizer.Init();

      if (!CheckLicense())
        return;

      FmClientServerMode.IsActive = FmLicenseManager.IsMultiuserInstallation;
      // Connect runs only if Init succeeds; either failing ends the program here, outside the try
      // block, so Disconnect is not called.
      if (FmClientServerMode.IsActive && !(FmServerManager.Init() && FmServerManager.Connect()))
        return;

      try
      {
        CsGameProperties.AddAllGames();
        LoadUserData();

        if (FmLicenseManager.HasSerialNumber)
          FmSerNumOnlineCheck.AsyncCheck(FmLicenseManager.SerNum, false, (serNum, errorText) => CsMessageDlg.Show("Seriennummer-Prüfung", errorText));

        if (CsUserDlg.SelectUser())
          Application.Run(new MainMenuForm());

        // Data is saved even when SelectUser returns false. An exception from loading or from the
        // menu skips the save, but the finally block still disconnects.
        CsApplicationDataIO.Save();
      }
      finally
      {
        if (FmClientServerMode.IsActive)
          FmServerManager.Disconnect();
      }
    }

    /// <summary>
    /// Konfiguration und Anwenderdaten laden; das Laden zählt den Programmstart
    /// </summary>
    internal static void LoadUserData()
    {
      CsApplicationConfig.Load();
      CsApplicationDataIO.Load();
    }

    /// <summary>
    /// Die Lizenzprüfung: nur ApplicationStartValid gibt den Start frei. Verlangt die Lizenz die
    /// Freischaltung oder Aktivierung, wird der Dialog dazu angezeigt.
    /// </summary>
    static bool CheckLicense()
    {
      try
      {
        if (!FmLicenseManager.ApplicationStartValid())
          return false;
      }
      catch (Exception e)
      {
        FmExceptionHandling.LogException(e, "Lizenzprüfung");
        // An exception from the check is logged and blocks the start, just like an invalid
        // license.
        return false;
      }

      // ForceRegister takes precedence over ForceActivation, and the method returns true whatever
      // happens in either dialog.
      if (FmLicenseManager.ForceRegister)
      {
        using (FreischaltungForm form = new FreischaltungForm())
          form.ShowDialog();
      }
      else if (FmLicenseManager.ForceActivation)
      {
        NoSerialNumberInfoForm.Show();
      }
      return true;
    }
  }
}
