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
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      FmLogging.LogfilePath = FmInstPath.LogfileApplication;
      FmLogging.TruncateLogFile();

      Application.ThreadException += (sender, e) => FmExceptionHandling.LogException(e.Exception, "Unbehandelte Ausnahme");
      AppDomain.CurrentDomain.UnhandledException += (sender, e) => FmExceptionHandling.LogException(e.ExceptionObject as Exception, "Unbehandelte Ausnahme");

      // Die Seriennummer-Prüfung meldet sich über den Synchronisationskontext der Oberfläche.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      FmSynchronizer.Init();

      if (!CheckLicense())
        return;

      FmClientServerMode.IsActive = FmLicenseManager.IsMultiuserInstallation;
      if (FmClientServerMode.IsActive && !(FmServerManager.Init() && FmServerManager.Connect()))
        return;

      try
      {
        RegisterGames();
        LoadUserData();

        if (FmLicenseManager.HasSerialNumber)
          FmSerNumOnlineCheck.AsyncCheck(FmLicenseManager.SerNum, false, (serNum, errorText) => CsMessageDlg.Show("Seriennummer-Prüfung", errorText));

        if (CsUserDlg.SelectUser())
          Application.Run(new MainMenuForm());

        CsApplicationDataIO.Save();
      }
      finally
      {
        if (FmClientServerMode.IsActive)
          FmServerManager.Disconnect();
      }
    }

    /// <summary>
    /// Die Spiele mit Titel und Flags anmelden, wie FmExporter sie anmeldet (Highscore, Statistik,
    /// Level); alle vierzehn, denn das automatische Tagesprogramm wählt die Ids 1 bis Games.Count.
    /// </summary>
    internal static void RegisterGames()
    {
      CsGameProperties.Add(EsGames.Ballonjagd, "Ballonjagd", false, false, true);
      CsGameProperties.Add(EsGames.Ballonlandung, "Ballonlandung", false, true, true);
      CsGameProperties.Add(EsGames.Einkaufsliste, "Einkaufsliste", true, false, true);
      CsGameProperties.Add(EsGames.FastClick, "Der schnelle Klick", false, false, true);
      CsGameProperties.Add(EsGames.Tonspiel, "Melodiespiel", true, false, true);
      CsGameProperties.Add(EsGames.Wortanfang, "Wortanfang suchen", false, false, false);
      CsGameProperties.Add(EsGames.Zitate, "Zitate", false, false, false);
      CsGameProperties.Add(EsGames.Kopfrechnen, "Kopfrechnen", true, true, true);
      CsGameProperties.Add(EsGames.Zahlenkette, "Zahlenkette", true, false, true);
      CsGameProperties.Add(EsGames.GesichterMerken, "Gesichter merken", false, false, true);
      CsGameProperties.Add(EsGames.WuerfelZaehlen, "Würfel zählen", false, false, true);
      CsGameProperties.Add(EsGames.SymboleSuchen, "Symbole suchen", false, false, true);
      CsGameProperties.Add(EsGames.Wortpaare, "Buchstabenpaare", false, false, true);
      CsGameProperties.Add(EsGames.PfadFinder, "Pfadfinder", false, false, true);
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
        return false;
      }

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
