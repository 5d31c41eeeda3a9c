/*
 * A word-pair search form. Start fills the grid with a task sized by the current level's letter
 * count and grid dimensions, and records the start time. Fertig marks the pairs that were not
 * found, then scores the result from the elapsed time and level, speaks it, saves it and
 * recomputes the level from the error count. Fertig is enabled only between Start and Fertig, so a
 * task is scored at most once; Start stays enabled and can replace an unscored task.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace DordeNo
{
    /// <summary>
    /// Wortpaare suchen: im Raster die Paare mit gleichen Buchstabenfolgen anklicken.
    /// </summary>
    public class Wortpaare : GallaRenGameForm
    {
        private CsGameLevelNumErrors GameLevel;
        private Übung Übung = new Übung();
        private DateTime StartZeit;
        private CsPanelLayoutManager LayoutPanel;
        private CsStdButton buttonStart;
        private CsStdButton buttonFertig;
        private CsStdButton buttonEnde;

        public Wortpaare() : base(EsGames.Wortpaare)
        {
            InitializeComponent();
            GameLevel = new CsGameLevelNumErrors(EsGames.Wortpaare);
            // The last two numbers in each level multiply to the pair count in its label: 3 x 4 =
            // 12, 4 x 4 = 16, 4 x 5 = 20, 5 x 5 = 25.
            GameLevel.AddLevel(new LevelParameter("3 Buchstaben, 12 Paare", true, 0, 3, 3, 3, 4));
            GameLevel.AddLevel(new LevelParameter("4 Buchstaben, 16 Paare", false, 0, 3, 4, 4, 4));
            GameLevel.AddLevel(new LevelParameter("5 Buchstaben, 20 Paare", false, 0, 3, 5, 4, 5));
            GameLevel.AddLevel(new LevelParameter("6 Buchstaben, 25 Paare", false, 0, 3, 6, 5, 5));
            GameLevel.LevelSelection = LevelSelection;
        }

        #region Vom Designer generierter Code
        private void InitializeComponent()
        {
            this.LayoutPanel = new CsPanelLayoutManager();
            this.buttonStart = new CsStdButton();
            this.buttonFertig = new CsStdButton();
            this.buttonEnde = new CsStdButton();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.LabelText = "Wortpaare suchen";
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
            // Wortpaare
            // 
            this.Controls.Add(this.LayoutPanel);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonFertig);
            this.Controls.Add(this.buttonEnde);
            this.Name = "Wortpaare";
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
            Übung.NewTask(LayoutPanel, Level.NumChars, Level.NumSpalten, Level.NumZeilen);
            // Taken after NewTask, so building the grid is not counted in the time.
            StartZeit = DateTime.Now;
            buttonFertig.Enabled = true;
        }

        private void buttonFertig_Click(object sender, EventArgs e)
        {
            buttonFertig.Enabled = false;
            // Missed pairs are marked before AllElementsFound and NumElementsNotFound are read.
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
