/*
 * A dice-counting form. Each level has its own image folder under InternationalGameData. Start
 * picks a task from these folders within the current level's range, shows its image and enables
 * the input. Prüfen accepts only the right number: a wrong or unreadable entry is refused and the
 * task stays open. A correct entry saves a time result, which counts as successful only when
 * NumAnswers is 1. Enter in the text box triggers Prüfen, because it is the form's AcceptButton.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;

namespace DordeNo
{
    /// <summary>
    /// Würfel zählen: die Augen auf dem Würfelbild zählen und die Zahl eingeben.
    /// </summary>
    public class WuerfelZaehlen : GallaRenGameForm
    {
        private WuerfelZaehlenGameLevel GameLevel;
        private CsLevelFileCollection FileCollection = new CsLevelFileCollection();
        private Aufgabe Aufgabe;
        private DateTime StartZeit;
        private CsPictureBoxHQ pictureBoxWürfel;
        private TextBox textBoxAnzahl;
        private CsStdButton buttonStart;
        private CsStdButton buttonPrüfen;
        private CsStdButton buttonEnde;

        public WuerfelZaehlen() : base(EsGames.WuerfelZaehlen)
        {
            InitializeComponent();
            GameLevel = new WuerfelZaehlenGameLevel(EsGames.WuerfelZaehlen);
            GameLevel.AddLevel(new LevelParameter("Wenige Würfel", true, 0));
            GameLevel.AddLevel(new LevelParameter("Mehr Würfel", false, 1));
            GameLevel.AddLevel(new LevelParameter("Viele Würfel", false, 2));
            GameLevel.LevelSelection = LevelSelection;
            // Für jeden Level ein Verzeichnis mit Würfelbildern "<Augenzahl>-<x>.png"
            for (int i = 0; i <= GameLevel.GetMaxLevelNum(); i++)
            {
                FileCollection.AddLevel(i, Path.Combine(InternationalGameData, i.ToString()));
            }
        }

        #region Vom Designer generierter Code
        private void InitializeComponent()
        {
            this.pictureBoxWürfel = new CsPictureBoxHQ();
            this.textBoxAnzahl = new TextBox();
            this.buttonStart = new CsStdButton();
            this.buttonPrüfen = new CsStdButton();
            this.buttonEnde = new CsStdButton();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.LabelText = "Würfel zählen";
            // 
            // pictureBoxWürfel
            // 
            this.pictureBoxWürfel.BackColor = Color.Transparent;
            this.pictureBoxWürfel.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBoxWürfel.Location = new Point(10, 58);
            this.pictureBoxWürfel.Size = new Size(620, 457);
            // 
            // textBoxAnzahl
            // 
            this.textBoxAnzahl.Enabled = false;
            this.textBoxAnzahl.Font = new Font("Microsoft Sans Serif", 20F);
            this.textBoxAnzahl.Location = new Point(645, 180);
            this.textBoxAnzahl.Size = new Size(135, 38);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new Point(645, 70);
            this.buttonStart.Size = new Size(135, 45);
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // buttonPrüfen
            // 
            this.buttonPrüfen.Enabled = false;
            this.buttonPrüfen.Location = new Point(645, 235);
            this.buttonPrüfen.Size = new Size(135, 45);
            this.buttonPrüfen.Text = "Prüfen";
            this.buttonPrüfen.Click += new EventHandler(this.buttonPrüfen_Click);
            // 
            // buttonEnde
            // 
            this.buttonEnde.Location = new Point(645, 465);
            this.buttonEnde.Size = new Size(135, 45);
            this.buttonEnde.Text = "Ende";
            this.buttonEnde.Click += new EventHandler(this.buttonEnde_Click);
            // 
            // WuerfelZaehlen
            // 
            this.AcceptButton = this.buttonPrüfen;
            this.Controls.Add(this.pictureBoxWürfel);
            this.Controls.Add(this.textBoxAnzahl);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonPrüfen);
            this.Controls.Add(this.buttonEnde);
            this.Name = "WuerfelZaehlen";
            this.ShowHighscoreButton = true;
            this.ShowStatisticButton = true;
            this.ShowLevelSelection = true;
            this.ResumeLayout(false);
        }
        #endregion

        public override void InitGameLevel(CsPlayDataBase result, int SuccessPercent, bool UserChanged)
        {
            GameLevel.ComputeNextLevel(result, SuccessPercent, UserChanged);
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            OnStartPlaying();
            LevelParameter Level = (LevelParameter)GameLevel.CurrentLevel;
            // A new task is built on every Start and replaces the previous one.
            Aufgabe = new Aufgabe(FileCollection, Level.MinLevel, Level.MaxLevel, false);
            Aufgabe.LoadImage(pictureBoxWürfel);
            StartZeit = DateTime.Now;
            textBoxAnzahl.Text = string.Empty;
            textBoxAnzahl.Enabled = true;
            buttonPrüfen.Enabled = true;
            // Focus goes to the entry, so the user can type at once and confirm with Enter.
            textBoxAnzahl.Focus();
        }

        private void buttonPrüfen_Click(object sender, EventArgs e)
        {
            int Anzahl;
            // Eine falsche Zahl wird abgelehnt, die Aufgabe bleibt stehen
            if (!int.TryParse(textBoxAnzahl.Text, out Anzahl) || !Aufgabe.TestResult(Anzahl))
            {
                SpeechCol.EnqueueWave("Falsch");
                // Selecting the old entry lets the next attempt overwrite it directly.
                textBoxAnzahl.SelectAll();
                textBoxAnzahl.Focus();
                return;
            }
            SpeechCol.EnqueueWave("Richtig");
            textBoxAnzahl.Enabled = false;
            // Both are disabled after a correct answer, so the same task cannot be saved twice.
            buttonPrüfen.Enabled = false;

            CsPlayResultTime Result = new CsPlayResultTime(CsUser.CurrentUserId);
            Result.Level = GameLevel.CurrentLevel.Level;
            Result.Successful = Aufgabe.NumAnswers == 1;
            // Truncated to whole seconds: 12.9 seconds are stored as 12.
            Result.Time = (int)(DateTime.Now - StartZeit).TotalSeconds;
            SavePlayResult(Result);
        }

        private void buttonEnde_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            Close();
        }
    }
}
