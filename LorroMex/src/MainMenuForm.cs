/*
 * Builds the main menu in code: one button per entry of Games, then buttons for the daily
 * programme, the user, the proxy settings and exit, all in a flow panel below a user label.
 * ShowUser refreshes that label, which game buttons are enabled and the daily-programme button; it
 * runs after construction, after choosing a user, after toggling and after every game. Once the
 * form is shown, start actions run and a background update check begins whose events ask before
 * launching the update program.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;
using TalraDor.Update;

namespace LorroMex
{
  /// <summary>
  /// Hauptmenü: je Spiel ein Knopf, dazu Tagesprogramm, Anwender, Internetverbindung und Programmende
  /// </summary>
  public class MainMenuForm : GallaRenForm
  {
    /// <summary>
    /// Die Spiele in der Reihenfolge des Tagesprogramms
    /// </summary>
    public static readonly Tuple<string, EsGames, Func<GallaRenGameForm>>[] Games =
    {
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Melodiespiel", EsGames.Tonspiel, () => new DordeNo.Tonspiel.Tonspiel()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Ballonjagd", EsGames.Ballonjagd, () => new DordeNo.Luftballons.Luftballons()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Ballonlandung", EsGames.Ballonlandung, () => new DordeNo.Ballonlandung.Ballonlandung()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Wortanfang suchen", EsGames.Wortanfang, () => new DordeNo.Wortkombination.Wortkombination()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Zitate", EsGames.Zitate, () => new DordeNo.Textlesung.Textlesung()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Kopfrechnen", EsGames.Kopfrechnen, () => new DordeNo.KopfrechnenVorlesen()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Pfadfinder", EsGames.PfadFinder, () => new DordeNo.PfadFinder()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Wortpaare suchen", EsGames.Wortpaare, () => new DordeNo.Wortpaare()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Würfel zählen", EsGames.WuerfelZaehlen, () => new DordeNo.WuerfelZaehlen()),
      Tuple.Create<string, EsGames, Func<GallaRenGameForm>>("Symbole suchen", EsGames.SymboleSuchen, () => new DordeNo.SymboleSuchen()),
    };

    private readonly Label labelUser = new Label();
    private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
    /// <summary>
    /// Lets ShowUser enable or disable each game button by its game.
    /// </summary>
    private readonly Dictionary<EsGames, Button> gameButtons = new Dictionary<EsGames, Button>();
    private readonly Button buttonTagesprogramm;
    /// <summary>
    /// Kept in a field so the running update check and its event handlers stay referenced by the
    /// form.
    /// </summary>
    private UpdateCheckBackground updateCheck;

    public MainMenuForm()
    {
      CreateSpeechCollectionAndExplanation = false;
      Text = "LorroMex 2";
      ClientSize = new Size(640, 520);
      StartPosition = FormStartPosition.CenterScreen;

      labelUser.Dock = DockStyle.Top;
      labelUser.Height = 32;
      labelUser.TextAlign = ContentAlignment.MiddleCenter;
      panel.Dock = DockStyle.Fill;
      panel.Padding = new Padding(16);
      // The label is added after the filling panel, so it is docked first and the panel takes the
      // space below it.
      Controls.Add(panel);
      Controls.Add(labelUser);

      foreach (var game in Games)
      {
        var create = game.Item3;
        // Each click handler captures the factory of its own game; buttons appear in the order of
        // Games.
        gameButtons[game.Item2] = AddButton(game.Item1, () => StartGame(create));
      }
      // Its text is set by ShowUser.
      buttonTagesprogramm = AddButton(string.Empty, ToggleTagesprogramm);
      AddButton("Anwender", () => { CsUserDlg.SelectUser(); ShowUser(); });
      AddButton("Internetverbindung", RenreVio.CsProxyInputForm.ShowProxyConfig);
      AddButton("Programm beenden", Close);
      // Sets the initial label, game buttons and daily-programme button.
      ShowUser();
    }

    private Button AddButton(string text, Action action)
    {
      Button button = new Button { Text = text, Size = new Size(190, 48) };
      button.Click += (sender, e) => action();
      panel.Controls.Add(button);
      return button;
    }

    /// <summary>
    /// Zeigt den Anwender und sein Tagesprogramm: gesperrte Spiele, Starten oder Beenden des Programms.
    /// </summary>
    private void ShowUser()
    {
      labelUser.Text = CsUser.CurrentUser != null ? "Anwender: " + CsUser.CurrentUser.Name : string.Empty;

      CsTagesprogramm tagesprogramm = CsUser.CurrentUser != null ? CsUser.CurrentUser.Tagesprogramm : null;
      // With no user or no daily programme, every game button stays enabled.
      foreach (var game in gameButtons)
        game.Value.Enabled = tagesprogramm == null || tagesprogramm.ShouldBeEnabled(game.Key);
      buttonTagesprogramm.Text = CsTagesprogramm.TagesprogrammIsRunning ? "Tagesprogramm beenden" : "Tagesprogramm starten";
      buttonTagesprogramm.Enabled = CsTagesprogramm.TagesprogrammActiveStateMayChange;
    }

    private void ToggleTagesprogramm()
    {
      // Sets Active to false while the programme runs and to true otherwise; this needs a current
      // user.
      CsUser.CurrentUser.Tagesprogramm.Active = !CsTagesprogramm.TagesprogrammIsRunning;
      ShowUser();
    }

    /// <summary>
    /// Startet ein Spiel modal; ein Anwenderwechsel im Spiel wird danach übernommen.
    /// </summary>
    public void StartGame(Func<GallaRenGameForm> create)
    {
      // A new form is created for each start and disposed once the modal dialog closes.
      using (GallaRenGameForm game = create())
      {
        game.ShowDialog(this);
      }
      // Ein erfülltes Tagesprogramm wird dabei gespeichert und beendet.
      if (CsTagesprogramm.TagesprogrammIsRunning)
        CsUser.CurrentUser.CheckTagesprogrammErfüllt();
      // Refreshes the menu, since the user or the programme state may have changed during the
      // game.
      ShowUser();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // Runs after the first display of the form, before the update check starts.
      FmAppStartActions.Run();

      updateCheck = new UpdateCheckBackground(this);
      updateCheck.UpdateFound += OnUpdateFound;
      updateCheck.ShowManualUpdateHint += OnShowManualUpdateHint;
      // Started only after both handlers are attached, so no event is lost.
      updateCheck.StartCheck();
    }

    private void OnUpdateFound(WebVersionsInfo update)
    {
      // Launches the separate update program only if the user agrees; the menu stays open.
      if (CsYesNoMessageDlg.Show("Programmaktualisierung", string.Format("Eine neue Version ist verfügbar:\r\n{0}\r\n\r\nJetzt aktualisieren?", update.VersionsText), true))
        System.Diagnostics.Process.Start(GallaRen.FmInstPath.CheckUpdateProgPath);
    }

    private void OnShowManualUpdateHint()
    {
      if (CsYesNoMessageDlg.Show("Programmaktualisierung", "Es besteht keine Internetverbindung, und seit über 30 Tagen wurde nicht nach einer neuen Version gesucht.\r\n\r\nJetzt nach einer Aktualisierung suchen?", true))
        System.Diagnostics.Process.Start(GallaRen.FmInstPath.CheckUpdateProgPath);
    }
  }
}
