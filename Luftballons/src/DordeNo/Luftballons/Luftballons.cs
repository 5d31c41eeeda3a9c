/*
 * Runs a timed balloon-shooting round inside a shared game form. The constructor points the
 * countdown and score displays at their image files and gives the play field a landscape. Load
 * then adds the sprites. Start resets the score and the 90-second countdown and runs the field.
 * When the countdown fires TimeOver, the field's tallies fill the result panel and the score is
 * saved. The help path stops everything and queues a spoken explanation with pointers to the
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Data;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;
using LorroMex.Helper;

namespace DordeNo.Luftballons
{
    public partial class Luftballons : GallaRenGameForm
    {
        #region Fields (20) 

        /// <summary>
        /// The play field; it is initialised in the constructor, gets its sprites in Load, and
        /// keeps the balloon and duck tallies that TimeOver shows.
        /// </summary>
        private BalloonWorld World;

        private Panel panelErgebnis;
        private Label label7;
        private Label label8;
        private Panel panel2;
        private Label labelPunkte;
        private Label label4;
        private Label label3;
        private Label labelAnzahlAnzahlBallons;
        private Label labelFalschGeplatzt;
        private Label labelKorrektGeplatzt;
        private Label label1;
        private Label label6;
        private Label labelPunkteKorrekt;
        private Label labelPunkteFalsch;
        private Label label2;
        private Label labelTrefferEnte;
        private Label labelPunkteEnte;
        private Label label5;
        private Panel panel1;

        #endregion Fields 

        #region Constructors (1) 

        public Luftballons()
            : base(EsGames.Ballonjagd)
        {
            InitializeComponent();

            // These image paths are set after InitializeComponent because the designer code sets
            // all four to null; setting them earlier would be overwritten.
            Stoppuhr.BackgroundImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(GetType()), "StoppuhrBack.png");
            Stoppuhr.NumberImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(GetType()), "Ziffern.png");
            Punkte.BackgroundImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(GetType()), "PunkteBack.png");
            Punkte.NumberImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(GetType()), "Ziffern.png");

            // The landscape is a file matching "La*.jpg" in the landscape folder; Image.FromFile
            // throws if no readable file is returned, which aborts construction.
            World.Init(Image.FromFile(CsFileSelector.GetFile(FmGamePath.Landscapes, "La*.jpg")));
            // The designer turns level selection on, but this game hides it again.
            LevelSelection.Visible = false;
            // The end of the countdown is what ends a round; without this handler no result would
            // be shown or saved.
            Stoppuhr.TimeOver += new CsCountdownImage.TimeOverEventHandler(this.TimeOver);

            TimerStart.Start();
            TimerHelp.Start();
        }
        #endregion Constructors 

        #region Methods (10) 

        #region Protected Methods (1) 

            /// <summary>
            /// Verwendete Ressourcen bereinigen.
            /// </summary>
            /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

        #endregion Protected Methods 

        /// <summary>
        /// Die Objekte auf dem Bildschirm anhalten.
        /// </summary>
        public override void StopAllTimer()
        {
            // The field and countdown are stopped before the base timers; help, start and
            // time-over all go through here.
            World.Stop();
            Stoppuhr.Stop();
            base.StopAllTimer();
        }

        /// <summary>
        /// Hilfe/Erklärung anzeigen
        /// </summary>
        private void ShowHelp()
        {
            panelErgebnis.Visible = false;

            StopAllTimer();

            World.HelpRunning = true;

            // The queue is cleared so entries from an earlier help run are not played again;
            // entries run in the order they are added.
            Explanation.Clear();
            Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(World.ShowBalloonsForHelp), 0);

            Explanation.AddSpeechEntry("Help1");
            Explanation.AddSilence(2000);

            Explanation.AddSpeechEntry("Help2");
            Explanation.AddSilence(2000);

            Explanation.AddPointerOff(3000);

            Explanation.AddPointerOn(labelHinweis);
            Explanation.AddSpeechEntry("Help3");
            Explanation.AddSilence(2000);
            Explanation.AddPointerOff(0);

            Explanation.AddSpeechEntry("Help4");
            Explanation.AddSilence(2000);

            // The balloons shown for help are hidden again before the pointer moves on to the
            // stopwatch, score and start button.
            Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(World.HideBalloonsForHelp), 1);


            Explanation.AddPointerOn(Stoppuhr);
            Explanation.AddSpeechEntry("Help5");
            Explanation.AddSilence(1000);

            Explanation.AddPointerOn(Punkte);
            Explanation.AddSpeechEntry("Help6");
            Explanation.AddSilence(1000);

            Explanation.AddPointerOn(buttonStart);
            Explanation.AddSpeechEntry("Help7");
            Explanation.AddSilence(2000);

            Explanation.Start();
        }

        /// <summary>
        /// Schwierigkeitsgrad (Level) initialisieren
        /// </summary>
        /// <param name="result">Das Ergebnis aus dem vorhergegangenen 
        /// Spiel (kann <code>null</code> sein).</param>
        /// <param name="SuccessPercent">Der Prozentsatz der Erfolge aus 
        /// dem vorhergegangenen Spiel.</param>
        /// <param name="UserChanged">Muss auf <code>true</code> eingestellt werden, 
        /// falls beim letzten Mal ein anderer Benutzer gearbeitet hat.</param>
        public override void InitGameLevel(CsPlayDataBase result, int SuccessPercent, bool UserChanged)
        {
            // The counter resets on every level init, but speed resets only for a first game or a
            // new user. For example, the same user's second game keeps the previous speed.
            BalloonSprite.ResetCounter();
            if (result == null || UserChanged)
            {
                BalloonSprite.ResetSpeed();
            }
        }
        /// <summary>
        /// Wird ausgeführt, nachdem die Spielzeit abgelaufen ist.
        /// </summary>
        public void TimeOver()
        {
            // Everything is stopped first so the tallies no longer change while they are copied.
            StopAllTimer();

            CsSoundQueue.PlayImmediate(System.IO.Path.Combine(InternationalGameData, "saxbr2.wav"));

            // If application data or the current user is missing, the method logs and returns; the
            // result panel stays hidden and nothing is saved.
            if (!CsApplicationData.IsApplicationDataLoaded)
            {
                FmLogging.WriteLine("Luftballons.TimeOver(): CsApplication.Data == null");
                return;
            }

            if (CsUser.CurrentUserId == null)
            {
                FmLogging.WriteLine("Luftballons.TimeOver(): CsApplication.Data.CurrentUser.Id == null");
                return;
            }


            CsPlayResultPoints result = new CsPlayResultPoints(CsUser.CurrentUserId);
            // The saved score is the value on the score display, while the labels below show the
            // field's own tallies.
            result.Points = Punkte.CounterValue;



            this.labelAnzahlAnzahlBallons.Text = World.AnzahlBallons.ToString();
            this.labelFalschGeplatzt.Text = World.AnzahlFalschAbgeschossenBallons.ToString();
            this.labelKorrektGeplatzt.Text = World.AnzahlKorrektAbgeschossenBallons.ToString();
            this.labelPunkte.Text = World.Points.ToString();
            this.labelPunkteEnte.Text = World.PunkteEnten.ToString();
            this.labelPunkteFalsch.Text = World.MinusPunkte.ToString();
            this.labelPunkteKorrekt.Text = World.PlusPunkte.ToString();
            this.labelTrefferEnte.Text = World.AnzahlEnten.ToString();
            // The panel is raised above the play field, which would otherwise cover it.
            this.panelErgebnis.BringToFront();
            this.panelErgebnis.Visible = true;

            SavePlayResult(result);
        }

        #region Event-Methods (5) 

        /// <summary>
        /// Wird beim Laden der Form aufgerufen.
        /// </summary>
        private void Luftballons_Load(object sender, EventArgs e)
        {
            // The data folder is assigned before the sprites are created.
            World.DataDir = InternationalGameData;

            // With an invalid installation, the form closes before any sprites exist.
            if (!FmLicenseManager.ValidInstallation)
            {
                Close();
                return;
            }
            if (!World.CreateSprites())
            {
                Close();
            }
            World.GameForm = this;
        }

        /// <summary>
        /// Start-Button anklicken.
        /// </summary>
        private void ButtonStart_Click(object sender, EventArgs e)
        {
            // Stopping first ends any running round or help sequence before a new round begins.
            StopAllTimer();

            OnStartPlaying();

            // The help flag is cleared before Run so the field plays a real round.
            World.HelpRunning = false;

            World.Run();

            Punkte.CounterValue = 0;
            // The countdown is set back to one minute thirty on each start, matching the designer
            // value.
            Stoppuhr.MaxTime = new TimeSpan(0, 1, 30);
            Stoppuhr.Start();
            panelErgebnis.Visible = false;
        }
        /// <summary>
        /// Hilfe-Button anklicken.
        /// </summary>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
            this.panelErgebnis.Visible = false;
        }
        /// <summary>
        /// Cancel-Button anklicken.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Closing goes through Luftballons_Closed, which frees the field's resources.
            World.Stop();
            StopAllTimer();
            Close();
        }

        private void Luftballons_Closed(object sender, EventArgs e)
        {
            // Runs once the form has closed, after all timers were stopped by Cancel or time-over.
            World.FreeAllResources();
        }
        #endregion Event-Methods 
        #endregion Methods 
    }
}
