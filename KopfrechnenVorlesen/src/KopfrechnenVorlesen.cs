/*
 * A Windows Forms mental-arithmetic game that reads random whole numbers aloud one at a time while
 * the player adds them up in their head, then asks for the total. Start reads the two level
 * selectors to set the number range and the time limit, starts the countdown and speaks the first
 * number. Each Weiter press speaks another number until the level's count is reached or the
 * countdown raises TimeOver. TimeOver asks for the sum and compares it with the running total; on
 * a wrong answer it lists the numbers that were read, and in both cases it scores and saves the
 * result. Every state change goes through the GameState property, which refreshes the enabled
 * buttons and the visible panels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen;
using GallaRen.SpeechAndSound;
using GallaRen.Data;
using GallaRen.Controls;
using LorroMex.Helper;
using NumberSpeaker;

namespace DordeNo
{
    public class KopfrechnenVorlesen : GallaRen.Controls.GallaRenGameForm
    {
        private IContainer components;
        private GallaRen.Controls.CsStdButton buttonEnde;
        private GallaRen.Controls.CsStdButton buttonStart;
		private GallaRen.Controls.CsStdButton buttonWeiter;
		private GallaRen.Controls.CsStdButton buttonWiederholen;
        public GallaRen.Controls.CsCounterImage Punkte;
        private GallaRen.Controls.CsCountdownImage Stoppuhr;
        private Label label1;
        private PictureBox pictureBoxBackground;
        private Panel panelErgebnis;
        private Label labelAnzahlAufgaben;
        private Label label7;
        private Label label8;
        private Label labelErrechneterWert;
        private Panel panel2;
        private Label labelPunkte;
        private Label label3;
        private Label label2;
        private GallaRen.Controls.CsFadingLabel labelAchtung;
        private GallaRen.Controls.CsStdButton buttonHelp;
		/// <summary>
		/// Grundstellung is idle, InDerÜbung lasts while numbers are being read, and
		/// Ergebnisanzeige is reached only after a correct answer, when the result panel is shown.
		/// </summary>
		enum GameStateEnum { Grundstellung, InDerÜbung, Ergebnisanzeige }
        private GameStateEnum gameState;
        /// <summary>
        /// Assign this property rather than the field, because the setter applies the matching
        /// button and panel state right away.
        /// </summary>
        private GameStateEnum GameState
        {
            set
            {
                gameState = value;
                SetButtonState();                
            }
            get { return gameState; }
        }
	    /// <summary>
	    /// Inclusive bounds for the spoken numbers, set in buttonStart_Click: MaxValue is the
	    /// chosen range limit and MinValue is that limit minus 50, clamped to 1. For example, "bis
	    /// 80" gives 30..80 and "bis 20" gives 1..20.
	    /// </summary>
	    private int MinValue;
        private int MaxValue = 100;

	    /// <summary>
	    /// Kept so Wiederholen can replay the number most recently spoken.
	    /// </summary>
	    int LastSpokenNumber;
	    /// <summary>
	    /// Running total of every number spoken this round; the player's answer is checked against
	    /// it.
	    /// </summary>
	    int Summe;
        /// <summary>
        /// All numbers spoken this round, in order. They are shown after a wrong answer, and a
        /// count of 1 marks the first number for the idle prompt.
        /// </summary>
        ArrayList VorgeleseneZahlen = new ArrayList();
        NumberSpeaker.CsNumberSpeaker Speaker = new CsNumberSpeaker();
        private GallaRen.Controls.CsLevelSelection controlWertebereich;
        WertebereichAuswahlForm WertebereichAuswahl;
        /// <summary>
        /// Interval of 8000 ms. SpeakNext stops this timer on every call and starts it only after
        /// the first number, so it fires only if the player waits 8 seconds after that first number
        /// without pressing Weiter.
        /// </summary>
        Timer timerNichtsGedrückt;

        /// <summary>
        /// Two independent level sets: GameLevel (how many numbers and how much time) drives the
        /// base LevelSelection, and GameLevelWertebereich (the number range) drives
        /// controlWertebereich.
        /// </summary>
        GallaRen.Data.CsGameLevel GameLevel;
        GallaRen.Data.CsGameLevel GameLevelWertebereich;

        public KopfrechnenVorlesen()
            : base(EsGames.Kopfrechnen)
        {
            InitializeComponent();
            TimerHelp.Stop();
            TimerHelp.Tick += new EventHandler(timerHelp_Tick);
            Punkte.BackgroundImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "PunkteBack.png");
            Punkte.NumberImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "Ziffern.png");
            Stoppuhr.BackgroundImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "StoppuhrBack.png");
            Stoppuhr.NumberImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "Ziffern.png");
            this.TimerCollection.Add(timerNichtsGedrückt);
			Stoppuhr.TimeOver += new CsCountdownImage.TimeOverEventHandler(TimeOver);
            // Runs after InitializeComponent because it binds the level sets to the selection
            // controls that method creates.
            SetGameLevel();
        }
        void SetGameLevel()
        {
            GameLevel = new CsGameLevel(EsGames.Kopfrechnen);
            GameLevelWertebereich = new CsGameLevel(EsGames.Kopfrechnen);

            // Each entry names its number count and has a two-minute limit. SpeakNext compares the
            // counter with the level's AnzahlAufgaben, and buttonStart_Click uses its Zeit as the
            // countdown length.
            GameLevel.AddLevel(new LevelParameter(" 3 Ziffern in 2 Minuten", false, 1, 1, 3, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter(" 5 Ziffern in 2 Minuten", false, 1, 1, 5, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter(" 7 Ziffern in 2 Minuten", false, 1, 1, 7, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter("10 Ziffern in 2 Minuten", true, 2, 1, 10, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter("15 Ziffern in 2 Minuten", false, 1, 2, 15, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter("20 Ziffern in 2 Minuten", false, 2, 2, 20, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter("25 Ziffern in 2 Minuten", false, 2, 2, 25, new TimeSpan(0, 2, 0)));
            GameLevel.AddLevel(new LevelParameter("Möglichst viele Ziffern in 2 Minuten", false, 3, 1, 0, new TimeSpan(0, 2, 0)));
            GameLevel.LevelSelection = LevelSelection;

            // Range levels named by their upper limit; buttonStart_Click reads the chosen level's
            // Wertebereich as MaxValue.
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 10", true, 10));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 20", false, 20));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 30", false, 30));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 40", false, 40));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 50", false, 50));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 60", false, 60));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 70", false, 70));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 80", false, 80));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 90", false, 90));
            GameLevelWertebereich.AddLevel(new LevelParameterWerte(" Zahlen bis 100", false, 100));
            GameLevelWertebereich.LevelSelection = controlWertebereich;
            GameLevelWertebereich.ActivateDefaultLevel();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KopfrechnenVorlesen));
            this.buttonStart = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonEnde = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonHelp = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonWeiter = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonWiederholen = new GallaRen.Controls.CsStdButton(this.components);
            this.Punkte = new GallaRen.Controls.CsCounterImage();
            this.Stoppuhr = new GallaRen.Controls.CsCountdownImage();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.controlWertebereich = new GallaRen.Controls.CsLevelSelection();
            this.timerNichtsGedrückt = new System.Windows.Forms.Timer(this.components);
            this.panelErgebnis = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.labelAnzahlAufgaben = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelErrechneterWert = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelPunkte = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelAchtung = new GallaRen.Controls.CsFadingLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.panelErgebnis.SuspendLayout();
            this.SuspendLayout();
            // 
            // Header
            // 
            resources.ApplyResources(this.Header, "Header");
            this.Header.LabelText = "Kopfrechnen";
            // 
            // Footer
            // 
            resources.ApplyResources(this.Footer, "Footer");
            // 
            // LevelSelection
            // 
            resources.ApplyResources(this.LevelSelection, "LevelSelection");
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.BackColor = System.Drawing.Color.Transparent;
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonEnde
            // 
            resources.ApplyResources(this.buttonEnde, "buttonEnde");
            this.buttonEnde.BackColor = System.Drawing.Color.Transparent;
            this.buttonEnde.Name = "buttonEnde";
            this.buttonEnde.UseVisualStyleBackColor = false;
            this.buttonEnde.Click += new System.EventHandler(this.buttonEnde_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.BackColor = System.Drawing.Color.Transparent;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = false;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonWeiter
            // 
			this.buttonWeiter.AllowKeyboadControl = true;
			resources.ApplyResources(this.buttonWeiter, "buttonWeiter");
			this.buttonWeiter.BackColor = System.Drawing.Color.Transparent;
			this.buttonWeiter.Name = "buttonWeiter";
			this.buttonWeiter.UseVisualStyleBackColor = false;
			this.buttonWeiter.Click += new System.EventHandler(this.buttonWeiter_Click);
			// 
			// buttonWiederholen
			// 
			resources.ApplyResources(this.buttonWiederholen, "buttonWiederholen");
			this.buttonWiederholen.BackColor = System.Drawing.Color.Transparent;
			this.buttonWiederholen.Name = "buttonWiederholen";
			this.buttonWiederholen.UseVisualStyleBackColor = false;
			this.buttonWiederholen.Click += new System.EventHandler(this.buttonWiederholen_Click);
			// 
			// Punkte
			// 
			resources.ApplyResources(this.Punkte, "Punkte");
			this.Punkte.BackgroundImageFile = null;
			this.Punkte.Clip = false;
			this.Punkte.CounterValue = 0;
			this.Punkte.Name = "Punkte";
			this.Punkte.NumberImageFile = null;
			this.Punkte.NumChars = 3;
			this.Punkte.Position = new System.Drawing.Point(105, 6);
			// 
			// Stoppuhr
			// 
			resources.ApplyResources(this.Stoppuhr, "Stoppuhr");
			this.Stoppuhr.BackgroundImageFile = null;
			this.Stoppuhr.Clip = false;
			this.Stoppuhr.HourPosition = new System.Drawing.Point(0, 0);
			this.Stoppuhr.MaxTime = System.TimeSpan.Parse("00:02:00");
			this.Stoppuhr.MinutePosition = new System.Drawing.Point(58, 6);
			this.Stoppuhr.Name = "Stoppuhr";
			this.Stoppuhr.NumberImageFile = null;
			this.Stoppuhr.SecondPosition = new System.Drawing.Point(95, 6);
			this.Stoppuhr.ShowHours = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Name = "label1";
			// 
			// pictureBoxBackground
			// 
			resources.ApplyResources(this.pictureBoxBackground, "pictureBoxBackground");
			this.pictureBoxBackground.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxBackground.Name = "pictureBoxBackground";
			this.pictureBoxBackground.TabStop = false;
			// 
			// controlWertebereich
			// 
			resources.ApplyResources(this.controlWertebereich, "controlWertebereich");
			this.controlWertebereich.BackColor = System.Drawing.SystemColors.Control;
			this.controlWertebereich.Name = "controlWertebereich";
			// 
			// timerNichtsGedrückt
			// 
			this.timerNichtsGedrückt.Interval = 8000;
			this.timerNichtsGedrückt.Tick += new System.EventHandler(this.timerNichtsGedrückt_Tick);
			// 
			// panelErgebnis
			// 
			resources.ApplyResources(this.panelErgebnis, "panelErgebnis");
			this.panelErgebnis.BackColor = System.Drawing.Color.White;
			this.panelErgebnis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelErgebnis.Controls.Add(this.label2);
			this.panelErgebnis.Controls.Add(this.labelAnzahlAufgaben);
			this.panelErgebnis.Controls.Add(this.label7);
			this.panelErgebnis.Controls.Add(this.label8);
			this.panelErgebnis.Controls.Add(this.labelErrechneterWert);
			this.panelErgebnis.Controls.Add(this.panel2);
			this.panelErgebnis.Controls.Add(this.labelPunkte);
			this.panelErgebnis.Controls.Add(this.label3);
			this.panelErgebnis.Name = "panelErgebnis";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Name = "label2";
			// 
			// labelAnzahlAufgaben
			// 
			this.labelAnzahlAufgaben.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelAnzahlAufgaben, "labelAnzahlAufgaben");
			this.labelAnzahlAufgaben.Name = "labelAnzahlAufgaben";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			this.label8.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// labelErrechneterWert
			// 
			this.labelErrechneterWert.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelErrechneterWert, "labelErrechneterWert");
			this.labelErrechneterWert.Name = "labelErrechneterWert";
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// labelPunkte
			// 
			this.labelPunkte.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelPunkte, "labelPunkte");
			this.labelPunkte.Name = "labelPunkte";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// labelAchtung
			// 
			resources.ApplyResources(this.labelAchtung, "labelAchtung");
			this.labelAchtung.BackColor = System.Drawing.Color.Transparent;
			this.labelAchtung.FadeOutTime = 2000;
			this.labelAchtung.ForeColor = System.Drawing.Color.Red;
			this.labelAchtung.Name = "labelAchtung";
			// 
			// KopfrechnenVorlesen
			// 
			this.AcceptButton = this.buttonWeiter;
			this.BackgroundImageControl = this.pictureBoxBackground;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelAchtung);
			this.Controls.Add(this.panelErgebnis);
			this.Controls.Add(this.controlWertebereich);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Punkte);
			this.Controls.Add(this.Stoppuhr);
			this.Controls.Add(this.buttonWeiter);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.buttonEnde);
			this.Controls.Add(this.buttonWiederholen);
			this.Controls.Add(this.pictureBoxBackground);
			this.Name = "KopfrechnenVorlesen";
			this.ShowHighscoreButton = true;
			this.ShowLevelSelection = true;
			this.ShowStatisticButton = true;
			this.Controls.SetChildIndex(this.LevelSelection, 0);
			this.Controls.SetChildIndex(this.pictureBoxBackground, 0);
			this.Controls.SetChildIndex(this.buttonWiederholen, 0);
			this.Controls.SetChildIndex(this.buttonEnde, 0);
			this.Controls.SetChildIndex(this.buttonStart, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.Header, 0);
			this.Controls.SetChildIndex(this.Footer, 0);
			this.Controls.SetChildIndex(this.buttonWeiter, 0);
			this.Controls.SetChildIndex(this.Stoppuhr, 0);
			this.Controls.SetChildIndex(this.Punkte, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.controlWertebereich, 0);
			this.Controls.SetChildIndex(this.panelErgebnis, 0);
			this.Controls.SetChildIndex(this.labelAchtung, 0);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
			this.panelErgebnis.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        protected override void OnLoad(EventArgs e)
		{
			// An invalid installation closes the form before base.OnLoad runs, so no game setup
			// happens.
			if (!FmLicenseManager.ValidInstallation)
			{
				this.Close();
				return;
			}

            base.OnLoad(e);
            this.controlWertebereich.Top = this.LevelSelection.Top;
            // Places the range selector 10 px to the left of the level selector. For example, a
            // Left of 400 and a width of 150 give a Left of 240.
            this.controlWertebereich.Left = this.LevelSelection.Left - 10 - this.controlWertebereich.Width;
            this.controlWertebereich.LevelComboBox.Text = "Wertebereich bis 10";
            this.WertebereichAuswahl = new WertebereichAuswahlForm(this.SpeechCol);
            // Puts the form into Grundstellung so the buttons start in the idle layout.
            this.Reset(false);
            TimerHelp.Start();
        }

        public override void StopAllTimer()
        {
            // The countdown is stopped here explicitly, in addition to the timers the base class
            // stops.
            Stoppuhr.Stop();
            base.StopAllTimer();
        }
        public override void Reset(bool StopTimer)
        {
            base.Reset(StopTimer);
            GameState = GameStateEnum.Grundstellung;
	    }
        /// <summary>
        /// First applies defaults and then overrides them per state. The range selector is locked
        /// only while numbers are being read, and the result panel is visible only in
        /// Ergebnisanzeige.
        /// </summary>
        public void SetButtonState()
        {
            buttonEnde.Enabled = true;
            buttonHelp.Enabled = false;
            buttonStart.Enabled = true;
            panelErgebnis.Visible = false;
            controlWertebereich.Editable = GameState != GameStateEnum.InDerÜbung;

            switch (GameState)
            {
                case GameStateEnum.Ergebnisanzeige:
                    buttonWeiter.Enabled = false;
                    buttonStart.Enabled = true;
                    buttonWiederholen.Enabled = false;
                    buttonHelp.Enabled = true;
                    panelErgebnis.Visible = true;
                    labelAchtung.Visible = false;
                    break;
                case GameStateEnum.Grundstellung:
                    buttonStart.Enabled = true;
                    buttonWeiter.Enabled = false;
                    buttonWiederholen.Enabled = false;
                    buttonHelp.Enabled = true;
                    labelAchtung.Visible = false;
                    break;
                case GameStateEnum.InDerÜbung:
                    buttonStart.Enabled = false;
                    buttonWeiter.Enabled = true;
                    buttonWiederholen.Enabled = true;
                    buttonHelp.Enabled = false;
                    labelAchtung.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Resets the game and queues a scripted walkthrough that plays in the order of the Add
        /// calls: pointer moves, named speech entries, and silences in milliseconds. Each combo box
        /// is opened before the pointer shows it and closed afterwards.
        /// </summary>
        private void ShowHelp()
        {
            Reset(true);
            Explanation.Clear();
            Explanation.AddSpeechEntry("HilfeEinführung");

            Explanation.AddSilence(500);
            Explanation.AddPointerOn(GameLevel.LevelSelection.LevelComboBox, 3000);
            Explanation.AddSpeechEntry("HilfeComboBoxLevelanzeige");
            Explanation.AddSilence(500);
            Explanation.AddPointerOff(0);
            Explanation.AddComboBoxOpen(GameLevel.LevelSelection.LevelComboBox, 500);
            Explanation.AddPointerOn(GameLevel.LevelSelection.LevelComboBox, 3000);
            Explanation.AddSpeechEntry("HilfeComboBoxLevelAuswahl");
            Explanation.AddSilence(500);
            Explanation.AddComboBoxClose(GameLevel.LevelSelection.LevelComboBox);
            Explanation.AddPointerOff(0);

            Explanation.AddComboBoxOpen(controlWertebereich.LevelComboBox, 500);
            Explanation.AddPointerOn(controlWertebereich, 3000);
            Explanation.AddSpeechEntry("HilfeComboBoxWertebereich");
            Explanation.AddSilence(500);
            Explanation.AddComboBoxClose(controlWertebereich.LevelComboBox);
            Explanation.AddPointerOff(0);

            Explanation.AddPointerOn(this.buttonWeiter, 3000);
            Explanation.AddSpeechEntry("HilfeWeiterButton");
            Explanation.AddPointerOff(0);
            Explanation.AddSilence(1000);
            Explanation.AddPointerOn(this.buttonWiederholen, 3000);
            Explanation.AddSpeechEntry("HilfeWiederholenButton");
            Explanation.AddPointerOff(0);
            Explanation.AddSilence(1000);
            Explanation.AddPointerOn(this.Stoppuhr, 3000);
            Explanation.AddSpeechEntry("HilfeUhrzeit");
            Explanation.AddPointerOff(0);
            Explanation.AddSilence(1000);
            Explanation.AddPointerOn(this.Punkte, 3000);
            Explanation.AddSpeechEntry("HilfeAufgaben");
            Explanation.AddPointerOff(0);
            Explanation.AddSilence(1000);
            Explanation.AddPointerOn(this.buttonStart, 3000);
            Explanation.AddSpeechEntry("HilfeStartButton");
            Explanation.AddPointerOff(0);
            Explanation.AddSilence(1000);
            Explanation.Start();
        }
        private void buttonEnde_Click(object sender, EventArgs e)
        {
			// Asks for confirmation only during an exercise; declining leaves the game running.
			if (GameState == GameStateEnum.InDerÜbung)
			{
				if (!FmGameInterruptQuestion.Ask())
					return;
			}

            this.StopAllTimer();
            CsSoundQueue.Stop();
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Stops any running round and returns to Grundstellung before the new settings are
            // read.
            StopAllTimer();
            GameState = GameStateEnum.Grundstellung;

            // Example: the range level "bis 40" gives MaxValue 40 and MinValue -10, which is
            // clamped to 1, so numbers fall in 1..40.
            MaxValue = ((LevelParameterWerte)GameLevelWertebereich.CurrentLevel).Wertebereich;
            this.MinValue = MaxValue - 50;
            if (MinValue < 1)
                MinValue = 1;


            GameState = GameStateEnum.InDerÜbung;
            Summe = 0;
            Punkte.CounterValue = 0;
            VorgeleseneZahlen.Clear();
            OnStartPlaying();
            Stoppuhr.MaxTime = ((LevelParameter)GameLevel.CurrentLevel).Zeit;
            Stoppuhr.Start();
            // The form is repainted and then the thread pauses one second before the first number
            // is spoken; the UI does not respond during the pause.
            this.Update();
	        System.Threading.Thread.Sleep(1000);
	        
            SpeakNext();
            labelAchtung.FadeOut();
		}

        /// <summary>
        /// Picks a number, adds it to the list and the total, queues it for speech and raises the
        /// counter. If the counter now equals the level's count, it ends the round at once.
        /// </summary>
        public void SpeakNext()
	    {
            timerNichtsGedrückt.Stop();
	        System.Random RandNum = new Random();
	        // Random.Next excludes its upper bound, so MaxValue + 1 makes MaxValue itself
	        // possible; a range of 30..80 calls Next(30, 81).
	        LastSpokenNumber = RandNum.Next(MinValue, MaxValue + 1);
			VorgeleseneZahlen.Add(LastSpokenNumber);
			Summe += LastSpokenNumber;
            this.Speaker.EnqueueWave(LastSpokenNumber);
			Punkte.CounterValue++;
			// Focus returns to Weiter, which is also the AcceptButton, so Enter speaks the next
			// number.
			this.ActiveControl = buttonWeiter;
            // The counter is raised before this check. On a three-number level, the third call
            // makes it 3 and runs TimeOver within this same call.
            if (Punkte.CounterValue == ((LevelParameter)GameLevel.CurrentLevel).AnzahlAufgaben)
				TimeOver();

			if (VorgeleseneZahlen.Count == 1)
				timerNichtsGedrückt.Start();
	    }
        /// <summary>
        /// Advances the count/time level through ComputeNextLevel. The range resets to its default
        /// when there is no result or the user changed the level, drops one step after a failed
        /// round, and stays unchanged after a success.
        /// </summary>
        public override void InitGameLevel(CsPlayDataBase result, int SuccessPercent, bool UserChanged)
        {
            GameLevel.ComputeNextLevel(result, SuccessPercent, UserChanged);
            if (result == null || UserChanged)
            {
                this.GameLevelWertebereich.ActivateDefaultLevel();
                return;
            }
            if (!result.Successful)
            {
                this.GameLevelWertebereich.DecreaseLevel();
                return;
            }
        }

        /// <summary>
        /// Reached either from the countdown's TimeOver event or from SpeakNext when the count is
        /// reached. It stops all timers, announces the end and opens a modal dialog for the
        /// player's sum.
        /// </summary>
        public void TimeOver()
        {
	        System.Threading.Thread.Sleep(1000);
            StopAllTimer();
			
            SpeechCol.EnqueueWave("ZeitIstUm");

            GameState = GameStateEnum.Grundstellung;
            ErgebnisAbfrageForm ErgebnisForm = new ErgebnisAbfrageForm();
            ErgebnisForm.SpeechCol = this.SpeechCol;
            ErgebnisForm.ShowDialog();
            // The typed answer must equal Summe exactly to count as correct.
            bool Ergebnis = (ErgebnisForm.Ergebnis == Summe);
            ErgebnisForm.Dispose();
            if (Ergebnis)
                SpeechCol.EnqueueWave("Korrektes Ergebnis");
            else
                SpeechCol.EnqueueWave("Falsches Ergebnis");

            // A wrong answer shows every number that was read, in order, and the form stays in
            // Grundstellung.
            if (!Ergebnis)
            {
                ErgebnisAnzeigeForm frm = new ErgebnisAnzeigeForm(this.SpeechCol);
                frm.Fill(VorgeleseneZahlen);
                frm.ShowDialog();
                frm.Dispose();
            }
            else
            {
                // Switching state here makes the result panel visible; its labels are filled just
                // below.
                GameState = GameStateEnum.Ergebnisanzeige;
            }

            CsPlayResultPoints result = new CsPlayResultPoints(GallaRen.Data.CsUser.CurrentUserId);
            result.Successful = Ergebnis;
            result.Level = GameLevel.CurrentLevel.Level;
            if (Ergebnis)
            {
                // The score is the sum plus two per number. For example, 12, 30 and 45 give a
                // Summe of 87 and a count of 3, so 87 + 6 = 93 points. A wrong answer scores 0.
                result.Points = Summe + (Punkte.CounterValue * 2);
                labelPunkte.Text = " = " + (Summe + (Punkte.CounterValue * 2)).ToString() + " Punkte";
                labelErrechneterWert.Text = Summe.ToString();
                labelAnzahlAufgaben.Text = Punkte.CounterValue.ToString();
            }
            else
            {
                result.Points = 0;
                GameState = GameStateEnum.Grundstellung;
            }
	        
            SavePlayResult(result);
        }

        private void timerHelp_Tick(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void buttonWeiter_Click(object sender, EventArgs e)
        {
            SpeakNext();
        }

        private void buttonWiederholen_Click(object sender, EventArgs e)
        {
            // Plays at once instead of joining the speech queue, and does not change the count or
            // the total.
            Speaker.PlayImmediate(LastSpokenNumber);
        }

        private void timerNichtsGedrückt_Tick(object sender, EventArgs e)
        {
            // Stopping itself here makes the reminder play at most once per round, since SpeakNext
            // restarts this timer only after the first number.
            timerNichtsGedrückt.Stop();
            Explanation.Clear();
            Explanation.AddPointerOn(buttonWeiter, 2000);
            Explanation.AddSpeechEntry("DrückMalWeiter");
            Explanation.AddSilence(800);
            Explanation.AddPointerOn(buttonWiederholen, 3000);
            Explanation.AddSpeechEntry("DrückMalWiederholen");
            Explanation.Start();
        }
    }
}
