using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;
using TalraDor.Update;

namespace LorroMex
{
  /// <summary>
  /// Hauptmenü: je Spiel ein Knopf, dazu Anwender und Programmende
  /// </summary>
  public class MainMenuForm : GallaRenForm
  {
    /// <summary>
    /// Die Spiele in der Reihenfolge des Tagesprogramms
    /// </summary>
    public static readonly Tuple<string, Func<GallaRenGameForm>>[] Games =
    {
      Tuple.Create<string, Func<GallaRenGameForm>>("Melodiespiel", () => new DordeNo.Tonspiel.Tonspiel()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Ballonjagd", () => new DordeNo.Luftballons.Luftballons()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Ballonlandung", () => new DordeNo.Ballonlandung.Ballonlandung()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Wortanfang suchen", () => new DordeNo.Wortkombination.Wortkombination()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Zitate", () => new DordeNo.Textlesung.Textlesung()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Kopfrechnen", () => new DordeNo.KopfrechnenVorlesen()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Pfadfinder", () => new DordeNo.PfadFinder()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Wortpaare suchen", () => new DordeNo.Wortpaare()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Würfel zählen", () => new DordeNo.WuerfelZaehlen()),
      Tuple.Create<string, Func<GallaRenGameForm>>("Symbole suchen", () => new DordeNo.SymboleSuchen()),
    };

    private readonly Label labelUser = new Label();
    private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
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
      Controls.Add(panel);
      Controls.Add(labelUser);

      foreach (var game in Games)
      {
        var create = game.Item2;
        AddButton(game.Item1, () => StartGame(create));
      }
      AddButton("Anwender", () => { CsUserDlg.SelectUser(); ShowUser(); });
      AddButton("Programm beenden", Close);
      ShowUser();
    }

    private void AddButton(string text, Action action)
    {
      Button button = new Button { Text = text, Size = new Size(190, 48) };
      button.Click += (sender, e) => action();
      panel.Controls.Add(button);
    }

    private void ShowUser()
    {
      labelUser.Text = CsUser.CurrentUser != null ? "Anwender: " + CsUser.CurrentUser.Name : string.Empty;
    }

    /// <summary>
    /// Startet ein Spiel modal; ein Anwenderwechsel im Spiel wird danach übernommen.
    /// </summary>
    public void StartGame(Func<GallaRenGameForm> create)
    {
      using (GallaRenGameForm game = create())
      {
        game.ShowDialog(this);
      }
      ShowUser();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      FmAppStartActions.Run();

      updateCheck = new UpdateCheckBackground(this);
      updateCheck.UpdateFound += OnUpdateFound;
      updateCheck.StartCheck();
    }

    private void OnUpdateFound(WebVersionsInfo update)
    {
      if (CsYesNoMessageDlg.Show("Programmaktualisierung", string.Format("Eine neue Version ist verfügbar:\r\n{0}\r\n\r\nJetzt aktualisieren?", update.VersionsText), true))
        System.Diagnostics.Process.Start(GallaRen.FmInstPath.CheckUpdateProgPath);
    }
  }
}
