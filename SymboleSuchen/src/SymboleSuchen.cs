/*
 * A symbol search form. The constructor collects the PNG symbol files once and gives the same list
 * to all three levels. Start prepares the exercise for the current level and fills the grid, while
 * the template panel passed to Übung at construction shows what to look for. Fertig marks elements
 * that were missed, then scores, speaks, saves the result and recomputes the level. Fertig is
 * enabled only from Start until it is pressed, so each task is scored at most once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace DordeNo
{
    /// <summary>
    /// Symbole suchen: unter Varianten alle Symbole finden, die der Vorlage gleichen.
    /// </summary>
    public class SymboleSuchen : GallaRenGameForm
    {
        private CsGameLevelNumErrors GameLevel;
        private Übung Übung;
        private DateTime StartZeit;
        private Panel panelVorlage;
        private CsPanelLayoutManager LayoutPanel;
        private CsStdButton buttonStart;
        private CsStdButton buttonFertig;
        private CsStdButton buttonEnde;

        public SymboleSuchen() : base(EsGames.SymboleSuchen)
        {
            InitializeComponent();
            // Created after InitializeComponent, because panelVorlage exists only from then on.
            Übung = new Übung(panelVorlage);
            CsFileCollectionAdmin FileAdmin = new CsFileCollectionAdmin();
            FileAdmin.ReadFileNames(FmGamePath.Symbole, "*.png", true);
            GameLevel = new CsGameLevelNumErrors(EsGames.SymboleSuchen);
            // In each level the last two numbers multiply to the symbol count in its label: 4 x 3
            // = 12, 5 x 4 = 20, 6 x 5 = 30.
            GameLevel.AddLevel(new LevelParameter("12 Symbole", true, 0, 3, 4, 3, FileAdmin));
            GameLevel.AddLevel(new LevelParameter("20 Symbole", false, 0, 3, 5, 4, FileAdmin));
            GameLevel.AddLevel(new LevelParameter("30 Symbole", false, 0, 3, 6, 5, FileAdmin));
            GameLevel.LevelSelection = LevelSelection;
        }

        #region Vom Designer generierter Code
        private void InitializeComponent()
        {
            this.panelVorlage = new Panel();
            this.LayoutPanel = new CsPanelLayoutManager();
            this.buttonStart = new CsStdButton();
            this.buttonFertig = new CsStdButton();
            this.buttonEnde = new CsStdButton();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.LabelText = "Symbole suchen";
            // 
            // panelVorlage
            // 
            this.panelVorlage.BackColor = Color.Transparent;
            this.panelVorlage.Location = new Point(645, 180);
            this.panelVorlage.Size = new Size(135, 135);
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.BackColor = Color.Transparent;
            this.LayoutPanel.Location = new Point(10, 58);
            this.LayoutPanel.Size = new Size(620, 457);
            this.LayoutPanel.LayoutMode = PanelLayoutMode.FixedCenter;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new Point(645, 70);
            this.buttonStart.Size = new Size(135, 45);
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // buttonFertig
            // 
            this.buttonFertig.Enabled = false;
            this.buttonFertig.Location = new Point(645, 125);
            this.buttonFertig.Size = new Size(135, 45);
            this.buttonFertig.Text = "Fertig";
            this.buttonFertig.Click += new EventHandler(this.buttonFertig_Click);
            // 
            // buttonEnde
            // 
            this.buttonEnde.Location = new Point(645, 465);
            this.buttonEnde.Size = new Size(135, 45);
            this.buttonEnde.Text = "Ende";
            this.buttonEnde.Click += new EventHandler(this.buttonEnde_Click);
            // 
            // SymboleSuchen
            // 
            this.Controls.Add(this.panelVorlage);
            this.Controls.Add(this.LayoutPanel);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonFertig);
            this.Controls.Add(this.buttonEnde);
            this.Name = "SymboleSuchen";
            this.ShowHighscoreButton = true;
            this.ShowStatisticButton = true;
            this.ShowLevelSelection = true;
            this.ResumeLayout(false);
        }
        #endregion

        public override void InitGameLevel(CsPlayDataBase result, int SuccessPercent, bool UserChanged)
        {
            // Ohne aktuellen Level (beim Laden) wird wie beim Anwenderwechsel der letzte Level übernommen.
            GameLevel.ComputeNextLevel(result, SuccessPercent, UserChanged || GameLevel.CurrentLevel == null);
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            OnStartPlaying();
            LevelParameter Level = (LevelParameter)GameLevel.CurrentLevel;
            // Init runs on each Start, so a level changed since the last task takes effect.
            Übung.Init(Level.Level, Level.FileAdmin);
            Übung.NewTask(LayoutPanel, Level.NumSpalten, Level.NumZeilen);
            StartZeit = DateTime.Now;
            buttonFertig.Enabled = true;
        }

        private void buttonFertig_Click(object sender, EventArgs e)
        {
            buttonFertig.Enabled = false;
            // Missed elements are marked before the counts and the success flag are read below.
            Übung.ElemCollection.MarkNotFoundElements();

            CsPlayResultPoints Result = new CsPlayResultPoints(CsUser.CurrentUserId);
            Result.Level = GameLevel.CurrentLevel.Level;
            Result.Successful = Übung.ElemCollection.AllElementsFound;
            Result.Points = Übung.ElemCollection.GetPoints(DateTime.Now - StartZeit, Result.Level);
            SpeechCol.EnqueueWave(Result.Successful ? "Richtig" : "Falsch");

            // Die Fehlerzahl (falsche Klicks und nicht gefundene Elemente) bestimmt den nächsten Level
            GameLevel.NumErrors = Übung.ElemCollection.NumErrors + Übung.ElemCollection.NumElementsNotFound;
            SavePlayResult(Result);
            GameLevel.ComputeNextLevel(Result, 0, false);
        }

        private void buttonEnde_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            Close();
        }
    }
}
