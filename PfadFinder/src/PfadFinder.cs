/*
 * A memory game form. Start builds a new path on the grid and shows it for learning. Los hides it
 * and lets the grid take clicks, and when the grid raises TaskSolved the result is scored, spoken,
 * saved and used to compute the next level. The GameState setter is the single place that ties
 * state to controls: Los works only while learning, and the grid only during the exercise. Start
 * stays enabled throughout, so pressing it again discards the current task without scoring it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace DordeNo
{
    /// <summary>
    /// Pfadfinder: einen gezeigten Pfad einprägen und ihn danach Feld für Feld anklicken.
    /// </summary>
    public class PfadFinder : GallaRenGameForm
    {
        private CsGameLevelNumErrors GameLevel;
        private Übung Übung = new Übung();
        private DateTime LernStart;
        /// <summary>
        /// Time from Start to Los; it is the only input to the points.
        /// </summary>
        private TimeSpan Lernzeit;
        private PfadFinderLayoutControl LayoutPanel;
        private CsStdButton buttonStart;
        private CsStdButton buttonLos;
        private CsStdButton buttonEnde;

        private GameStateEnum gameState;
        /// <summary>
        /// Der Zustand bestimmt, welche Buttons aktiv sind und ob das Spielfeld Klicks annimmt.
        /// </summary>
        private GameStateEnum GameState
        {
            get { return gameState; }
            set
            {
                gameState = value;
                buttonLos.Enabled = value == GameStateEnum.Lernen;
                LayoutPanel.Enabled = value == GameStateEnum.InDerÜbung;
            }
        }

        public PfadFinder() : base(EsGames.PfadFinder)
        {
            InitializeComponent();
            GameLevel = new CsGameLevelNumErrors(EsGames.PfadFinder);
            // The grid size and path length in each label match the last two numbers, for example
            // 4 and 5 for a 4 x 4 grid with a 5-field path.
            GameLevel.AddLevel(new LevelParameter("4 x 4 Felder, Pfad mit 5 Feldern", true, 0, 3, 4, 5));
            GameLevel.AddLevel(new LevelParameter("5 x 5 Felder, Pfad mit 7 Feldern", false, 0, 3, 5, 7));
            GameLevel.AddLevel(new LevelParameter("6 x 6 Felder, Pfad mit 9 Feldern", false, 0, 3, 6, 9));
            GameLevel.AddLevel(new LevelParameter("7 x 7 Felder, Pfad mit 12 Feldern", false, 0, 3, 7, 12));
            GameLevel.LevelSelection = LevelSelection;
            // Set after InitializeComponent, because the setter touches buttonLos and LayoutPanel,
            // which are null before it.
            GameState = GameStateEnum.Grundstellung;
        }

        #region Vom Designer generierter Code
        private void InitializeComponent()
        {
            this.LayoutPanel = new PfadFinderLayoutControl();
            this.buttonStart = new CsStdButton();
            this.buttonLos = new CsStdButton();
            this.buttonEnde = new CsStdButton();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.LabelText = "Pfadfinder";
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.BackColor = Color.Transparent;
            this.LayoutPanel.Location = new Point(10, 58);
            this.LayoutPanel.Size = new Size(620, 457);
            this.LayoutPanel.LayoutMode = PanelLayoutMode.FixedCenter;
            this.LayoutPanel.XGap = 0;
            this.LayoutPanel.YGap = 0;
            this.LayoutPanel.TaskSolved += new PfadFinderLayoutControl.TaskSolvedEventHandler(this.LayoutPanel_TaskSolved);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new Point(645, 70);
            this.buttonStart.Size = new Size(135, 45);
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // buttonLos
            // 
            this.buttonLos.Location = new Point(645, 125);
            this.buttonLos.Size = new Size(135, 45);
            this.buttonLos.Text = "Los";
            this.buttonLos.Click += new EventHandler(this.buttonLos_Click);
            // 
            // buttonEnde
            // 
            this.buttonEnde.Location = new Point(645, 465);
            this.buttonEnde.Size = new Size(135, 45);
            this.buttonEnde.Text = "Ende";
            this.buttonEnde.Click += new EventHandler(this.buttonEnde_Click);
            // 
            // PfadFinder
            // 
            this.Controls.Add(this.LayoutPanel);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonLos);
            this.Controls.Add(this.buttonEnde);
            this.Name = "PfadFinder";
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

        public override void Reset(bool StopTimer)
        {
            base.Reset(StopTimer);
            // After the base reset, Los is disabled and the grid stops taking clicks until Start
            // is pressed again.
            GameState = GameStateEnum.Grundstellung;
        }

        /// <summary>
        /// Start: der neue Pfad wird zum Lernen angezeigt.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            OnStartPlaying();
            Übung.NewTask(LayoutPanel, (LevelParameter)GameLevel.CurrentLevel);
            GameState = GameStateEnum.Lernen;
            // Taken after NewTask, so building the path does not count as learning time.
            LernStart = DateTime.Now;
        }

        /// <summary>
        /// Los: der Pfad wird verdeckt und muss angeklickt werden.
        /// </summary>
        private void buttonLos_Click(object sender, EventArgs e)
        {
            Lernzeit = DateTime.Now - LernStart;
            // Switching the display before enabling the grid means the path is already hidden when
            // clicks are first accepted.
            LayoutPanel.PathMode = DisplayMode.InputPath;
            GameState = GameStateEnum.InDerÜbung;
        }

        private void LayoutPanel_TaskSolved()
        {
            // Setting this state first disables the grid, so no more clicks arrive while the
            // result is handled.
            GameState = GameStateEnum.ErgebnisAnzeigen;
            LayoutPanel.PathMode = DisplayMode.Differences;

            LevelParameter Level = (LevelParameter)GameLevel.CurrentLevel;
            CsPlayResultPoints Result = new CsPlayResultPoints(CsUser.CurrentUserId);
            Result.Level = Level.Level;
            // Compares the error count with the level's limit: with a limit of 3, three errors
            // still count as success and four do not.
            Result.Successful = LayoutPanel.NumErrors <= Level.AnzahlFehlerFürAufstieg;
            Result.Points = Übung.GetPoints(Lernzeit);
            SpeechCol.EnqueueWave(Result.Successful ? "Richtig" : "Falsch");

            // Die Fehlerzahl bestimmt den nächsten Level
            GameLevel.NumErrors = LayoutPanel.NumErrors;
            // Saved before ComputeNextLevel, with the level that was played.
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
