/*
 * A memory game in which the player repeats a melody of four possible tones by clicking the
 * matching coloured buttons. A random sequence is drawn once per game. A timer plays its first
 * LastTone+1 tones, lighting and sounding each button in turn. The player then repeats them. Each
 * fully correct round adds one tone and replays from the start. A wrong tone ends the game, shows
 * and speaks the count reached, and saves it as points. Playback, input checking and the hint
 * timers share the Tones, ActPos and LastTone fields and the Playing and RecordMode flags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Data;
using System.Resources;
using GallaRen;

namespace DordeNo.Tonspiel
{
    /// <summary>
    /// Melodiespiel
    /// </summary>
    public class Tonspiel : GallaRenGameForm
    {
        /// <summary>
        /// True while the player is expected to enter tones; clicks made outside this state only
        /// trigger a hint to press Start.
        /// </summary>
        private bool RecordMode;
        /// <summary>
        /// True from the start of playback until its last tone; tone-button clicks are ignored
        /// while it is set.
        /// </summary>
        private bool Playing;
        /// <summary>
        /// Random tone values 0 to 3, one per position; a round uses only indices 0 to LastTone.
        /// </summary>
        private int[] Tones;
        /// <summary>
        /// Index of the last tone in the current round, so a round has LastTone+1 tones; after a
        /// failure it holds the count that is reported and saved.
        /// </summary>
        private int LastTone;
        /// <summary>
        /// Position inside the melody, shared by playback and input checking, and reset to 0 before
        /// each.
        /// </summary>
        private int ActPos;
        /// <summary>
        /// Indexed by tone value: 0 yellow, 1 blue, 2 red, 3 green, each with its own sound file.
        /// </summary>
        private TonButtonStruct[] Buttons;
        private CsBmpButton buttonGelb;
        private CsBmpButton buttonBlau;
        private CsBmpButton buttonRot;
        private CsBmpButton buttonGruen;
        private PictureBox pictureBox1;
        private System.ComponentModel.IContainer components;
        private CsStdButton buttonEnde;
        private CsStdButton buttonStart;
        private CsStdButton buttonHelp;
        private Label labelAnzahl;
        private Label labelEnde1;
        private Label labelEnde2;
        private Label labelSieSindDran;
        /// <summary>
        /// Capacity of Tones, fixed when the array is allocated in the constructor.
        /// </summary>
        private int MaxTones = 500;
        private int StartLength = 1;
        /// <summary>
        /// Gap between played tones; each tone also blocks for 400 ms while its button is shown
        /// pressed.
        /// </summary>
        private int Pause = 600; // in ms
        /// <summary>
        /// The following times are in milliseconds; IncompleteTime is the idle time after a correct
        /// but unfinished input before the first hint.
        /// </summary>
        private int IncompleteTime = 8000;
        private int EndTime = 25000;
        private int StartTime = 12000;
        private int NoReactionTime = 15000;
        private int HelpTime = 15000;
        private CsHelpTimer timerIncomplete2;
        private CsHelpTimer timerNoReaction;
        private Timer timerPlay;
        private CsHelpTimer timerEnde;
        private CsHelpTimer timerIncomplete;

        /// <summary>
        /// Builds the controls, pairs buttons with sounds, registers the game timers with the base
        /// form's TimerCollection and arms the help timer for StartTime (12 s).
        /// </summary>
        public Tonspiel() : base(EsGames.Tonspiel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Tones = new int[MaxTones];
            // Array order must match the tone values passed by the four click handlers to
            // TestTone.
            Buttons = new TonButtonStruct[4] { new TonButtonStruct(buttonGelb, System.IO.Path.Combine(InternationalGameData, "ton1.wav")),
                                          new TonButtonStruct(buttonBlau, System.IO.Path.Combine(InternationalGameData, "ton2.wav")),
                                          new TonButtonStruct(buttonRot, System.IO.Path.Combine(InternationalGameData, "ton3.wav")),
                                          new TonButtonStruct(buttonGruen, System.IO.Path.Combine(InternationalGameData, "ton4.wav"))
                                        };

            TimerCollection.Add(timerIncomplete2);
            TimerCollection.Add(timerNoReaction);
            TimerCollection.Add(timerPlay);
            TimerCollection.Add(timerEnde);
            TimerCollection.Add(timerIncomplete);
            TimerHelp.Interval = StartTime;
            TimerHelp.Start();

            // Hidden even though ShowLevelSelection is set in InitializeComponent, because the
            // start length comes from InitGameLevel instead.
            LevelSelection.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer-generated layout that reads most control properties from the form's resources.
        /// The SetChildIndex(…, 0) calls run in order, so each later control ends up in front and
        /// pictureBox1 ends up at the back.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new System.Resources.ResourceManager(typeof(Tonspiel));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timerIncomplete = new CsHelpTimer(this.components);
            this.labelEnde1 = new System.Windows.Forms.Label();
            this.labelEnde2 = new System.Windows.Forms.Label();
            this.labelSieSindDran = new System.Windows.Forms.Label();
            this.labelAnzahl = new System.Windows.Forms.Label();
            this.buttonStart = new CsStdButton(this.components);
            this.buttonEnde = new CsStdButton(this.components);
            this.buttonGelb = new CsBmpButton(this.components);
            this.buttonBlau = new CsBmpButton(this.components);
            this.buttonRot = new CsBmpButton(this.components);
            this.buttonGruen = new CsBmpButton(this.components);
            this.buttonHelp = new CsStdButton(this.components);
            this.timerIncomplete2 = new CsHelpTimer(this.components);
            this.timerNoReaction = new CsHelpTimer(this.components);
            this.timerEnde = new CsHelpTimer(this.components);
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.Font = (System.Drawing.Font)(resources.GetObject("Header.Font"));
            this.Header.LabelText = "Melodiespiel";
            this.Header.Name = "Header";
            this.Header.Size = ((System.Drawing.Size)(resources.GetObject("Header.Size")));
            // 
            // Footer
            // 
            this.Footer.Location = ((System.Drawing.Point)(resources.GetObject("Footer.Location")));
            this.Footer.Name = "Footer";
            this.Footer.Size = ((System.Drawing.Size)(resources.GetObject("Footer.Size")));
            // 
            // LevelSelection
            // 
            this.LevelSelection.Location = ((System.Drawing.Point)(resources.GetObject("LevelSelection.Location")));
            this.LevelSelection.Name = "LevelSelection";
            this.TimerHelp.Tick += new System.EventHandler(this.timerHelp_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
            this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
            this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
            this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
            this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
            this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
            this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
            this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
            this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
            this.timerIncomplete.Tick += new System.EventHandler(this.timerIncomplete_Tick);
            // 
            // labelEnde1
            // 
            this.labelEnde1.AccessibleDescription = resources.GetString("labelEnde1.AccessibleDescription");
            this.labelEnde1.AccessibleName = resources.GetString("labelEnde1.AccessibleName");
            this.labelEnde1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelEnde1.Anchor")));
            this.labelEnde1.AutoSize = ((bool)(resources.GetObject("labelEnde1.AutoSize")));
            this.labelEnde1.BackColor = System.Drawing.Color.Transparent;
            this.labelEnde1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelEnde1.Dock")));
            this.labelEnde1.Enabled = ((bool)(resources.GetObject("labelEnde1.Enabled")));
            this.labelEnde1.Font = ((System.Drawing.Font)(resources.GetObject("labelEnde1.Font")));
            this.labelEnde1.Image = ((System.Drawing.Image)(resources.GetObject("labelEnde1.Image")));
            this.labelEnde1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEnde1.ImageAlign")));
            this.labelEnde1.ImageIndex = ((int)(resources.GetObject("labelEnde1.ImageIndex")));
            this.labelEnde1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelEnde1.ImeMode")));
            this.labelEnde1.Location = ((System.Drawing.Point)(resources.GetObject("labelEnde1.Location")));
            this.labelEnde1.Name = "labelEnde1";
            this.labelEnde1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelEnde1.RightToLeft")));
            this.labelEnde1.Size = ((System.Drawing.Size)(resources.GetObject("labelEnde1.Size")));
            this.labelEnde1.TabIndex = ((int)(resources.GetObject("labelEnde1.TabIndex")));
            this.labelEnde1.Text = resources.GetString("labelEnde1.Text");
            this.labelEnde1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEnde1.TextAlign")));
            this.labelEnde1.Visible = ((bool)(resources.GetObject("labelEnde1.Visible")));
            // 
            // labelEnde2
            // 
            this.labelEnde2.AccessibleDescription = resources.GetString("labelEnde2.AccessibleDescription");
            this.labelEnde2.AccessibleName = resources.GetString("labelEnde2.AccessibleName");
            this.labelEnde2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelEnde2.Anchor")));
            this.labelEnde2.AutoSize = ((bool)(resources.GetObject("labelEnde2.AutoSize")));
            this.labelEnde2.BackColor = System.Drawing.Color.Transparent;
            this.labelEnde2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelEnde2.Dock")));
            this.labelEnde2.Enabled = ((bool)(resources.GetObject("labelEnde2.Enabled")));
            this.labelEnde2.Font = ((System.Drawing.Font)(resources.GetObject("labelEnde2.Font")));
            this.labelEnde2.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelEnde2.Image = ((System.Drawing.Image)(resources.GetObject("labelEnde2.Image")));
            this.labelEnde2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEnde2.ImageAlign")));
            this.labelEnde2.ImageIndex = ((int)(resources.GetObject("labelEnde2.ImageIndex")));
            this.labelEnde2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelEnde2.ImeMode")));
            this.labelEnde2.Location = ((System.Drawing.Point)(resources.GetObject("labelEnde2.Location")));
            this.labelEnde2.Name = "labelEnde2";
            this.labelEnde2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelEnde2.RightToLeft")));
            this.labelEnde2.Size = ((System.Drawing.Size)(resources.GetObject("labelEnde2.Size")));
            this.labelEnde2.TabIndex = ((int)(resources.GetObject("labelEnde2.TabIndex")));
            this.labelEnde2.Text = resources.GetString("labelEnde2.Text");
            this.labelEnde2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelEnde2.TextAlign")));
            this.labelEnde2.Visible = ((bool)(resources.GetObject("labelEnde2.Visible")));
            // 
            // labelSieSindDran
            // 
            this.labelSieSindDran.AccessibleDescription = resources.GetString("labelSieSindDran.AccessibleDescription");
            this.labelSieSindDran.AccessibleName = resources.GetString("labelSieSindDran.AccessibleName");
            this.labelSieSindDran.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSieSindDran.Anchor")));
            this.labelSieSindDran.AutoSize = ((bool)(resources.GetObject("labelSieSindDran.AutoSize")));
            this.labelSieSindDran.BackColor = System.Drawing.Color.Transparent;
            this.labelSieSindDran.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSieSindDran.Dock")));
            this.labelSieSindDran.Enabled = ((bool)(resources.GetObject("labelSieSindDran.Enabled")));
            this.labelSieSindDran.Font = ((System.Drawing.Font)(resources.GetObject("labelSieSindDran.Font")));
            this.labelSieSindDran.Image = ((System.Drawing.Image)(resources.GetObject("labelSieSindDran.Image")));
            this.labelSieSindDran.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSieSindDran.ImageAlign")));
            this.labelSieSindDran.ImageIndex = ((int)(resources.GetObject("labelSieSindDran.ImageIndex")));
            this.labelSieSindDran.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSieSindDran.ImeMode")));
            this.labelSieSindDran.Location = ((System.Drawing.Point)(resources.GetObject("labelSieSindDran.Location")));
            this.labelSieSindDran.Name = "labelSieSindDran";
            this.labelSieSindDran.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSieSindDran.RightToLeft")));
            this.labelSieSindDran.Size = ((System.Drawing.Size)(resources.GetObject("labelSieSindDran.Size")));
            this.labelSieSindDran.TabIndex = ((int)(resources.GetObject("labelSieSindDran.TabIndex")));
            this.labelSieSindDran.Text = resources.GetString("labelSieSindDran.Text");
            this.labelSieSindDran.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSieSindDran.TextAlign")));
            this.labelSieSindDran.Visible = ((bool)(resources.GetObject("labelSieSindDran.Visible")));
            // 
            // labelAnzahl
            // 
            this.labelAnzahl.AccessibleDescription = resources.GetString("labelAnzahl.AccessibleDescription");
            this.labelAnzahl.AccessibleName = resources.GetString("labelAnzahl.AccessibleName");
            this.labelAnzahl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelAnzahl.Anchor")));
            this.labelAnzahl.AutoSize = ((bool)(resources.GetObject("labelAnzahl.AutoSize")));
            this.labelAnzahl.BackColor = System.Drawing.Color.Transparent;
            this.labelAnzahl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelAnzahl.Dock")));
            this.labelAnzahl.Enabled = ((bool)(resources.GetObject("labelAnzahl.Enabled")));
            this.labelAnzahl.Font = ((System.Drawing.Font)(resources.GetObject("labelAnzahl.Font")));
            this.labelAnzahl.Image = ((System.Drawing.Image)(resources.GetObject("labelAnzahl.Image")));
            this.labelAnzahl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAnzahl.ImageAlign")));
            this.labelAnzahl.ImageIndex = ((int)(resources.GetObject("labelAnzahl.ImageIndex")));
            this.labelAnzahl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelAnzahl.ImeMode")));
            this.labelAnzahl.Location = ((System.Drawing.Point)(resources.GetObject("labelAnzahl.Location")));
            this.labelAnzahl.Name = "labelAnzahl";
            this.labelAnzahl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelAnzahl.RightToLeft")));
            this.labelAnzahl.Size = ((System.Drawing.Size)(resources.GetObject("labelAnzahl.Size")));
            this.labelAnzahl.TabIndex = ((int)(resources.GetObject("labelAnzahl.TabIndex")));
            this.labelAnzahl.Text = resources.GetString("labelAnzahl.Text");
            this.labelAnzahl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAnzahl.TextAlign")));
            this.labelAnzahl.Visible = ((bool)(resources.GetObject("labelAnzahl.Visible")));
            // 
            // buttonStart
            // 
            this.buttonStart.AccessibleDescription = resources.GetString("buttonStart.AccessibleDescription");
            this.buttonStart.AccessibleName = resources.GetString("buttonStart.AccessibleName");
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonStart.Anchor")));
            this.buttonStart.BackColor = System.Drawing.Color.Transparent;
            this.buttonStart.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonStart.BackgroundImage")));
            this.buttonStart.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonStart.Dock")));
            this.buttonStart.Enabled = ((bool)(resources.GetObject("buttonStart.Enabled")));
            this.buttonStart.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonStart.FlatStyle")));
            this.buttonStart.Font = ((System.Drawing.Font)(resources.GetObject("buttonStart.Font")));
            this.buttonStart.Image = ((System.Drawing.Image)(resources.GetObject("buttonStart.Image")));
            this.buttonStart.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonStart.ImageAlign")));
            this.buttonStart.ImageIndex = ((int)(resources.GetObject("buttonStart.ImageIndex")));
            this.buttonStart.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonStart.ImeMode")));
            this.buttonStart.Location = ((System.Drawing.Point)(resources.GetObject("buttonStart.Location")));
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonStart.RightToLeft")));
            this.buttonStart.Size = ((System.Drawing.Size)(resources.GetObject("buttonStart.Size")));
            this.buttonStart.TabIndex = ((int)(resources.GetObject("buttonStart.TabIndex")));
            this.buttonStart.Text = resources.GetString("buttonStart.Text");
            this.buttonStart.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonStart.TextAlign")));
            this.buttonStart.Visible = ((bool)(resources.GetObject("buttonStart.Visible")));
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonEnde
            // 
            this.buttonEnde.AccessibleDescription = resources.GetString("buttonEnde.AccessibleDescription");
            this.buttonEnde.AccessibleName = resources.GetString("buttonEnde.AccessibleName");
            this.buttonEnde.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonEnde.Anchor")));
            this.buttonEnde.BackColor = System.Drawing.Color.Transparent;
            this.buttonEnde.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonEnde.BackgroundImage")));
            this.buttonEnde.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonEnde.Dock")));
            this.buttonEnde.Enabled = ((bool)(resources.GetObject("buttonEnde.Enabled")));
            this.buttonEnde.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonEnde.FlatStyle")));
            this.buttonEnde.Font = ((System.Drawing.Font)(resources.GetObject("buttonEnde.Font")));
            this.buttonEnde.Image = ((System.Drawing.Image)(resources.GetObject("buttonEnde.Image")));
            this.buttonEnde.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEnde.ImageAlign")));
            this.buttonEnde.ImageIndex = ((int)(resources.GetObject("buttonEnde.ImageIndex")));
            this.buttonEnde.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonEnde.ImeMode")));
            this.buttonEnde.Location = ((System.Drawing.Point)(resources.GetObject("buttonEnde.Location")));
            this.buttonEnde.Name = "buttonEnde";
            this.buttonEnde.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonEnde.RightToLeft")));
            this.buttonEnde.Size = ((System.Drawing.Size)(resources.GetObject("buttonEnde.Size")));
            this.buttonEnde.TabIndex = ((int)(resources.GetObject("buttonEnde.TabIndex")));
            this.buttonEnde.Text = resources.GetString("buttonEnde.Text");
            this.buttonEnde.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEnde.TextAlign")));
            this.buttonEnde.Visible = ((bool)(resources.GetObject("buttonEnde.Visible")));
            this.buttonEnde.Click += new System.EventHandler(this.buttonEnde_Click);
            // 
            // buttonGelb
            // 
            this.buttonGelb.AccessibleDescription = resources.GetString("buttonGelb.AccessibleDescription");
            this.buttonGelb.AccessibleName = resources.GetString("buttonGelb.AccessibleName");
            this.buttonGelb.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonGelb.Anchor")));
            this.buttonGelb.BackColor = System.Drawing.Color.White;
            this.buttonGelb.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonGelb.BackgroundImage")));
            this.buttonGelb.BtnActive = ((System.Drawing.Image)(resources.GetObject("buttonGelb.BtnActive")));
            this.buttonGelb.BtnHover = null;
            this.buttonGelb.BtnInactive = null;
            this.buttonGelb.BtnPressed = ((System.Drawing.Image)(resources.GetObject("buttonGelb.BtnPressed")));
            this.buttonGelb.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonGelb.Dock")));
            this.buttonGelb.Enabled = ((bool)(resources.GetObject("buttonGelb.Enabled")));
            this.buttonGelb.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonGelb.FlatStyle")));
            this.buttonGelb.Font = ((System.Drawing.Font)(resources.GetObject("buttonGelb.Font")));
            this.buttonGelb.HasHole = false;
            this.buttonGelb.Image = ((System.Drawing.Image)(resources.GetObject("buttonGelb.Image")));
            this.buttonGelb.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonGelb.ImageAlign")));
            this.buttonGelb.ImageIndex = ((int)(resources.GetObject("buttonGelb.ImageIndex")));
            this.buttonGelb.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonGelb.ImeMode")));
            this.buttonGelb.InactiveTextColor = System.Drawing.SystemColors.ControlText;
            this.buttonGelb.Location = ((System.Drawing.Point)(resources.GetObject("buttonGelb.Location")));
            this.buttonGelb.Name = "buttonGelb";
            this.buttonGelb.PercentXOffset = 0;
            this.buttonGelb.PercentYOffset = 0;
            this.buttonGelb.PressedXOffset = 2;
            this.buttonGelb.PressedYOffset = 2;
            this.buttonGelb.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonGelb.RightToLeft")));
            this.buttonGelb.ScaleButtonToImage = true;
            this.buttonGelb.Size = ((System.Drawing.Size)(resources.GetObject("buttonGelb.Size")));
            this.buttonGelb.TabIndex = ((int)(resources.GetObject("buttonGelb.TabIndex")));
            this.buttonGelb.Text = resources.GetString("buttonGelb.Text");
            this.buttonGelb.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonGelb.TextAlign")));
            this.buttonGelb.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonGelb.UseClipping = true;
            this.buttonGelb.Visible = ((bool)(resources.GetObject("buttonGelb.Visible")));
            this.buttonGelb.Click += new System.EventHandler(this.buttonGelb_Click);
            // 
            // buttonBlau
            // 
            this.buttonBlau.AccessibleDescription = resources.GetString("buttonBlau.AccessibleDescription");
            this.buttonBlau.AccessibleName = resources.GetString("buttonBlau.AccessibleName");
            this.buttonBlau.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonBlau.Anchor")));
            this.buttonBlau.BackColor = System.Drawing.Color.White;
            this.buttonBlau.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBlau.BackgroundImage")));
            this.buttonBlau.BtnActive = ((System.Drawing.Image)(resources.GetObject("buttonBlau.BtnActive")));
            this.buttonBlau.BtnHover = null;
            this.buttonBlau.BtnInactive = null;
            this.buttonBlau.BtnPressed = ((System.Drawing.Image)(resources.GetObject("buttonBlau.BtnPressed")));
            this.buttonBlau.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonBlau.Dock")));
            this.buttonBlau.Enabled = ((bool)(resources.GetObject("buttonBlau.Enabled")));
            this.buttonBlau.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonBlau.FlatStyle")));
            this.buttonBlau.Font = ((System.Drawing.Font)(resources.GetObject("buttonBlau.Font")));
            this.buttonBlau.HasHole = false;
            this.buttonBlau.Image = ((System.Drawing.Image)(resources.GetObject("buttonBlau.Image")));
            this.buttonBlau.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBlau.ImageAlign")));
            this.buttonBlau.ImageIndex = ((int)(resources.GetObject("buttonBlau.ImageIndex")));
            this.buttonBlau.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonBlau.ImeMode")));
            this.buttonBlau.InactiveTextColor = System.Drawing.SystemColors.ControlText;
            this.buttonBlau.Location = ((System.Drawing.Point)(resources.GetObject("buttonBlau.Location")));
            this.buttonBlau.Name = "buttonBlau";
            this.buttonBlau.PercentXOffset = 0;
            this.buttonBlau.PercentYOffset = 0;
            this.buttonBlau.PressedXOffset = 2;
            this.buttonBlau.PressedYOffset = 2;
            this.buttonBlau.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonBlau.RightToLeft")));
            this.buttonBlau.ScaleButtonToImage = true;
            this.buttonBlau.Size = ((System.Drawing.Size)(resources.GetObject("buttonBlau.Size")));
            this.buttonBlau.TabIndex = ((int)(resources.GetObject("buttonBlau.TabIndex")));
            this.buttonBlau.Text = resources.GetString("buttonBlau.Text");
            this.buttonBlau.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBlau.TextAlign")));
            this.buttonBlau.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonBlau.UseClipping = true;
            this.buttonBlau.Visible = ((bool)(resources.GetObject("buttonBlau.Visible")));
            this.buttonBlau.Click += new System.EventHandler(this.buttonBlau_Click);
            // 
            // buttonRot
            // 
            this.buttonRot.AccessibleDescription = resources.GetString("buttonRot.AccessibleDescription");
            this.buttonRot.AccessibleName = resources.GetString("buttonRot.AccessibleName");
            this.buttonRot.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonRot.Anchor")));
            this.buttonRot.BackColor = System.Drawing.Color.White;
            this.buttonRot.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRot.BackgroundImage")));
            this.buttonRot.BtnActive = ((System.Drawing.Image)(resources.GetObject("buttonRot.BtnActive")));
            this.buttonRot.BtnHover = null;
            this.buttonRot.BtnInactive = null;
            this.buttonRot.BtnPressed = ((System.Drawing.Image)(resources.GetObject("buttonRot.BtnPressed")));
            this.buttonRot.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonRot.Dock")));
            this.buttonRot.Enabled = ((bool)(resources.GetObject("buttonRot.Enabled")));
            this.buttonRot.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonRot.FlatStyle")));
            this.buttonRot.Font = ((System.Drawing.Font)(resources.GetObject("buttonRot.Font")));
            this.buttonRot.HasHole = false;
            this.buttonRot.Image = ((System.Drawing.Image)(resources.GetObject("buttonRot.Image")));
            this.buttonRot.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRot.ImageAlign")));
            this.buttonRot.ImageIndex = ((int)(resources.GetObject("buttonRot.ImageIndex")));
            this.buttonRot.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonRot.ImeMode")));
            this.buttonRot.InactiveTextColor = System.Drawing.SystemColors.ControlText;
            this.buttonRot.Location = ((System.Drawing.Point)(resources.GetObject("buttonRot.Location")));
            this.buttonRot.Name = "buttonRot";
            this.buttonRot.PercentXOffset = 0;
            this.buttonRot.PercentYOffset = 0;
            this.buttonRot.PressedXOffset = 2;
            this.buttonRot.PressedYOffset = 2;
            this.buttonRot.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonRot.RightToLeft")));
            this.buttonRot.ScaleButtonToImage = true;
            this.buttonRot.Size = ((System.Drawing.Size)(resources.GetObject("buttonRot.Size")));
            this.buttonRot.TabIndex = ((int)(resources.GetObject("buttonRot.TabIndex")));
            this.buttonRot.Text = resources.GetString("buttonRot.Text");
            this.buttonRot.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRot.TextAlign")));
            this.buttonRot.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonRot.UseClipping = true;
            this.buttonRot.Visible = ((bool)(resources.GetObject("buttonRot.Visible")));
            this.buttonRot.Click += new System.EventHandler(this.buttonRot_Click);
            // 
            // buttonGruen
            // 
            this.buttonGruen.AccessibleDescription = resources.GetString("buttonGruen.AccessibleDescription");
            this.buttonGruen.AccessibleName = resources.GetString("buttonGruen.AccessibleName");
            this.buttonGruen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonGruen.Anchor")));
            this.buttonGruen.BackColor = System.Drawing.Color.White;
            this.buttonGruen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonGruen.BackgroundImage")));
            this.buttonGruen.BtnActive = ((System.Drawing.Image)(resources.GetObject("buttonGruen.BtnActive")));
            this.buttonGruen.BtnHover = null;
            this.buttonGruen.BtnInactive = null;
            this.buttonGruen.BtnPressed = ((System.Drawing.Image)(resources.GetObject("buttonGruen.BtnPressed")));
            this.buttonGruen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonGruen.Dock")));
            this.buttonGruen.Enabled = ((bool)(resources.GetObject("buttonGruen.Enabled")));
            this.buttonGruen.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonGruen.FlatStyle")));
            this.buttonGruen.Font = ((System.Drawing.Font)(resources.GetObject("buttonGruen.Font")));
            this.buttonGruen.HasHole = false;
            this.buttonGruen.Image = ((System.Drawing.Image)(resources.GetObject("buttonGruen.Image")));
            this.buttonGruen.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonGruen.ImageAlign")));
            this.buttonGruen.ImageIndex = ((int)(resources.GetObject("buttonGruen.ImageIndex")));
            this.buttonGruen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonGruen.ImeMode")));
            this.buttonGruen.InactiveTextColor = System.Drawing.SystemColors.ControlText;
            this.buttonGruen.Location = ((System.Drawing.Point)(resources.GetObject("buttonGruen.Location")));
            this.buttonGruen.Name = "buttonGruen";
            this.buttonGruen.PercentXOffset = 0;
            this.buttonGruen.PercentYOffset = 0;
            this.buttonGruen.PressedXOffset = 2;
            this.buttonGruen.PressedYOffset = 2;
            this.buttonGruen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonGruen.RightToLeft")));
            this.buttonGruen.ScaleButtonToImage = true;
            this.buttonGruen.Size = ((System.Drawing.Size)(resources.GetObject("buttonGruen.Size")));
            this.buttonGruen.TabIndex = ((int)(resources.GetObject("buttonGruen.TabIndex")));
            this.buttonGruen.Text = resources.GetString("buttonGruen.Text");
            this.buttonGruen.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonGruen.TextAlign")));
            this.buttonGruen.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonGruen.UseClipping = true;
            this.buttonGruen.Visible = ((bool)(resources.GetObject("buttonGruen.Visible")));
            this.buttonGruen.Click += new System.EventHandler(this.buttonGruen_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = resources.GetString("buttonHelp.AccessibleDescription");
            this.buttonHelp.AccessibleName = resources.GetString("buttonHelp.AccessibleName");
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHelp.Anchor")));
            this.buttonHelp.BackColor = System.Drawing.Color.Transparent;
            this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHelp.BackgroundImage")));
            this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHelp.Dock")));
            this.buttonHelp.Enabled = ((bool)(resources.GetObject("buttonHelp.Enabled")));
            this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHelp.FlatStyle")));
            this.buttonHelp.Font = ((System.Drawing.Font)(resources.GetObject("buttonHelp.Font")));
            this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.ImageAlign")));
            this.buttonHelp.ImageIndex = ((int)(resources.GetObject("buttonHelp.ImageIndex")));
            this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHelp.ImeMode")));
            this.buttonHelp.Location = ((System.Drawing.Point)(resources.GetObject("buttonHelp.Location")));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHelp.RightToLeft")));
            this.buttonHelp.Size = ((System.Drawing.Size)(resources.GetObject("buttonHelp.Size")));
            this.buttonHelp.TabIndex = ((int)(resources.GetObject("buttonHelp.TabIndex")));
            this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
            this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
            this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // timerIncomplete2
            // 
            this.timerIncomplete2.Tick += new System.EventHandler(this.timerIncomplete2_Tick);
            // 
            // timerNoReaction
            // 
            this.timerNoReaction.Tick += new System.EventHandler(this.timerNoReaction_Tick);
            // 
            // timerEnde
            // 
            this.timerEnde.Tick += new System.EventHandler(this.timerEnde_Tick);
            // 
            // timerPlay
            // 
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // Tonspiel
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageControl = this.pictureBox1;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelSieSindDran);
            this.Controls.Add(this.labelEnde2);
            this.Controls.Add(this.labelEnde1);
            this.Controls.Add(this.labelAnzahl);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonGruen);
            this.Controls.Add(this.buttonRot);
            this.Controls.Add(this.buttonBlau);
            this.Controls.Add(this.buttonGelb);
            this.Controls.Add(this.buttonEnde);
            this.Controls.Add(this.pictureBox1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "Tonspiel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowHighscoreButton = true;
            this.ShowLevelSelection = true;
            this.ShowStatisticButton = true;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.buttonEnde, 0);
            this.Controls.SetChildIndex(this.buttonGelb, 0);
            this.Controls.SetChildIndex(this.buttonBlau, 0);
            this.Controls.SetChildIndex(this.buttonRot, 0);
            this.Controls.SetChildIndex(this.buttonGruen, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.labelAnzahl, 0);
            this.Controls.SetChildIndex(this.labelEnde1, 0);
            this.Controls.SetChildIndex(this.labelEnde2, 0);
            this.Controls.SetChildIndex(this.labelSieSindDran, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this.Footer, 0);
            this.Controls.SetChildIndex(this.LevelSelection, 0);
            this.ResumeLayout(false);

        }
        #region Private Methods
        /// <summary>
        /// Es wird eine neue Ton-Tabelle erzeugt.
        /// </summary>
        private void NewMelody()
        {
            // A new clock-seeded Random per call; all 500 entries are filled up front, so later
            // rounds extend the same melody rather than drawing a new one.
            Random rnd = new Random();

            for (int i = 0; i < Tones.GetLength(0); i++)
            {
                Tones[i] = rnd.Next(4);
            }

        }
        /// <summary>
        /// Wird vom Basisobjekt aufgerufen, wenn das Spiel (neu) gestartet wird
        /// </summary>
        /// <param name="Result">Ergebnisdatenbasis zur Berechung der Einstiegslevels, oder null bei differenzierungslosigkeit</param>
        /// <param name="SuccessPercent">Null bei differenzierungslosigkeit</param>
        /// <param name="UserChanged">true, wenn ein neuer Spieler dieses Spiel spielt</param>
        public override void InitGameLevel(CsPlayDataBase Result, int SuccessPercent, bool UserChanged)
        {
            // Start length is half the previous points, clamped to 1..5. Example: 7 points gives
            // 3, so LastTone is 2 and the first melody has three tones; 0 or 1 points gives length
            // 1.
            if (Result == null) // bei differenzierungslosigkeit null
            {
                StartLength = 1;
            }
            else
            {
                StartLength = ((CsPlayResultPoints)Result).Points / 2;
                if (StartLength < 1)
                {
                    StartLength = 1;
                }
            }
            if (StartLength > 5)
            {
                StartLength = 5;
            }
            LastTone = StartLength - 1;


        }
        /// <summary>
        /// Die Melodie wird abgespielt.
        /// </summary>
        private void PlayMelody()
        {
            // Start and Help stay disabled until timerPlay_Tick has played the last tone and
            // re-enables them.
            lockUserChanging = true;
            buttonStart.Enabled = false;
            buttonHelp.Enabled = false;



            ActPos = 0;
            // The first tone follows after 500 ms; later gaps use Pause.
            timerPlay.Interval = 500;
            timerPlay.Start();

            labelSieSindDran.Text = "Achtung!";
            labelSieSindDran.Visible = true;
            Playing = true;
        }
        /// <summary>
        /// Bei Eingabe eines Tones wird überprüft, ob der Ton in der Tonfolge passt.
        /// </summary>
        /// <param name="Tone">Eingegebener Ton</param>
        /// <returns>True, wenn richtig</returns>
        private bool TestTone(int Tone)
        {
            // Any click cancels pending hint timers before it is judged.
            StopAllTimer();

            if (!RecordMode)
            {
                Explanation.Clear();
                Explanation.AddPointerOn(buttonStart, 0);
                Explanation.AddSpeechEntry("ErstNeustart");
                Explanation.AddSilence(1000);
                Explanation.Start();
                return false;
            }

            // Correct tone: it is echoed with its own sound, and the position advances.
            if (Tones[ActPos] == Tone)
            {
                GallaRen.SpeechAndSound.CsSoundQueue.PlayImmediate(Buttons[Tone].WaveFile);
                ActPos++;

                // Whole round repeated: LastTone grows by one. DoEvents lets the labels repaint
                // before the 2 s blocking sleep, then the longer melody is replayed.
                if (ActPos > LastTone)
                {
                    labelAnzahl.Visible = true;
                    labelAnzahl.Text = "korrekt wiederholte Töne " + (LastTone + 1).ToString();
                    labelSieSindDran.Visible = false;
                    Application.DoEvents();
                    LastTone++;
                    System.Threading.Thread.Sleep(2000);
                    PlayMelody();
                }
                else
                {
                    // Partial input restarts the 8 s idle timer, which leads to the spoken
                    // "incomplete" hints.
                    timerIncomplete.Interval = IncompleteTime;
                    timerIncomplete.Start();
                }
                return true;
            }

            // Mistake: input ends and the result is computed from LastTone.
            RecordMode = false;

            // Still in the first round: the reported value becomes the number of correct tones
            // entered. Example: start length 3, wrong at ActPos 1 gives LastTone 1.
            if (ActPos < (StartLength - 1) && LastTone == (StartLength - 1)) // wenigstens die Startlänge melden
            {
                LastTone = ActPos;
            }

            ActPos = 0;

            SpeechCol.EnqueueWave("Fehler");

            // Chooses the plural or singular wording; 1 is the only singular case.
            if (LastTone != 1)
            {
                labelEnde2.Text = LastTone.ToString() + (" korrekt wiederholte Töne");
            }
            else
            {
                labelEnde2.Text = LastTone.ToString() + (" korrekt wiederholter Ton");
            }

            labelEnde1.Visible = true;
            labelEnde2.Visible = true;
            labelAnzahl.Visible = false;
            labelSieSindDran.Visible = false;

            // Counts below 28 have their own spoken clip; higher counts share the ">=28" clip;
            // nothing is spoken for 0.
            if (LastTone != 0)
            {
                if (LastTone < 28)
                {
                    SpeechCol.EnqueueWave(LastTone.ToString());
                }
                else
                {
                    SpeechCol.EnqueueWave(">=28");
                }
            }

            labelSieSindDran.Visible = false;

            // A score of 0 is not saved.
            if (LastTone != 0)
            {
                CsPlayResultPoints p = new CsPlayResultPoints(CsUser.CurrentUserId);
                p.Points = LastTone;
                p.Successful = true;
                SavePlayResult(p);
            }

            // If the player does nothing for 25 s after the game ends, timerEnde_Tick points to
            // Start and End.
            timerEnde.Interval = EndTime;
            timerEnde.Start();

            return false;
        }
        /// <summary>
        /// Hilfe wird angezeigt.
        /// </summary>
        private void ShowHelp()
        {
            // Queues the spoken guided tour: it points at each tone button, then at Start and at
            // End. Does nothing if Explanation is null.
            StopAllTimer();

            if (Explanation == null) return;

            Explanation.Clear();
            Explanation.AddSpeechEntry("Help1");
            Explanation.AddSilence(500);
            Explanation.AddPointerOff(1000);
            Explanation.AddPointerOn(buttonBlau, 3000);
            Explanation.AddPointerOn(buttonGruen, 3000);
            Explanation.AddPointerOn(buttonRot, 3000);
            Explanation.AddPointerOn(buttonGelb, 3000);
            Explanation.AddPointerOff(0);
            Explanation.AddSpeechEntry("Help2");
            Explanation.AddSilence(2000);
            Explanation.AddPointerOff(1000);
            Explanation.AddPointerOn(buttonStart, 0);
            Explanation.AddSpeechEntry("Help3");
            Explanation.AddSilence(2000);
            Explanation.AddPointerOff(1000);
            Explanation.AddPointerOff(1000);
            Explanation.AddPointerOn(buttonEnde, 0);
            Explanation.AddSpeechEntry("Help4");
            Explanation.AddSilence(2000);
            Explanation.Start();
        }
        #endregion

        /// <summary>
        /// Spiel auf den Ausgangszustand zurücksetzen
        /// </summary>
        /// <param name="StopTimer">Wenn <i>true</i> wird der Spiel-Timer angehalten</param>
        public override void Reset(bool StopTimer)
        {
            // Only the two incomplete timers are stopped here; LastTone and ActPos are left
            // unchanged.
            base.Reset(StopTimer);


            labelEnde1.Visible = false;
            labelEnde2.Visible = false;
            labelAnzahl.Visible = false;
            labelSieSindDran.Visible = false;
            Playing = false;
            RecordMode = false;
            timerIncomplete.Stop();
            timerIncomplete2.Stop();
            buttonStart.Text = "Neu"; // Nicht ändern!!!
        }

        #region EventHandling
		private void buttonEnde_Click(object sender, System.EventArgs e)
		{
			// Confirmation is requested only while a melody plays or input is pending; a cancelled
			// dialog keeps the game running.
			if(RecordMode || Playing)
			{
                if (!LorroMex.Helper.FmGameInterruptQuestion.Ask())
                {
                    return;
                }
			}

			StopAllTimer();
			GallaRen.SpeechAndSound.CsSoundQueue.Stop();
			Close();
		}

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            if (timerPlay.Enabled) return; // Dieser Fall sollte nicht aufreten, da der Hilfe-Button bei Abspielen gesperrt wird.

            ShowHelp();
        }
        private void buttonGelb_Click(object sender, System.EventArgs e)
        {
            // Each colour handler passes the tone value matching its index in Buttons; clicks
            // during playback are dropped.
            if (Playing)
                return;
            TestTone(0);
        }

        private void buttonBlau_Click(object sender, System.EventArgs e)
        {
            if (Playing)
                return;
            TestTone(1);
        }

        private void buttonRot_Click(object sender, System.EventArgs e)
        {
            if (Playing)
                return;
            TestTone(2);
        }

        private void buttonGruen_Click(object sender, System.EventArgs e)
        {
            if (Playing)
                return;
            TestTone(3);
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Without a valid installation the form closes instead of starting.
            if (!GallaRen.FmLicenseManager.ValidInstallation)
            {
                this.Close();
                return;
            }


            // Restarting while input is pending caps LastTone at 4, so the next melody has at most
            // five tones.
            if (RecordMode && LastTone > 4)
            {
                LastTone = 4;
            }

            // Order matters: Reset clears flags and labels, NewMelody fills Tones, and PlayMelody
            // sets ActPos and starts timerPlay.
            Reset(true);
            OnStartPlaying();
            NewMelody();
            PlayMelody();

            Application.DoEvents();
            System.Threading.Thread.Sleep(1000);
        }
        private void timerPlay_Tick(object sender, System.EventArgs e)
        {
            // Stopped first so it cannot fire again while this tick blocks in Sleep and pumps
            // messages through DoEvents.
            timerPlay.Stop();

            // Shows the button pressed for 400 ms while its sound plays.
            Buttons[Tones[ActPos]].Btn.Press(true);
            GallaRen.SpeechAndSound.CsSoundQueue.PlayImmediate(Buttons[Tones[ActPos]].WaveFile);

            Application.DoEvents();
            System.Threading.Thread.Sleep(400);
            Buttons[Tones[ActPos]].Btn.Press(false);

            Application.DoEvents();
            ActPos++;
            // Melody finished: switch to input mode and start the 15 s no-reaction timer;
            // otherwise schedule the next tone after Pause.
            if (ActPos > LastTone)
            {
                timerPlay.Stop();
                ActPos = 0;
                RecordMode = true;
                Playing = false;
                labelSieSindDran.Text = "Sie sind dran!";
                labelSieSindDran.Visible = true;

                timerNoReaction.Interval = NoReactionTime;
                timerNoReaction.Start();

                lockUserChanging = false;
                buttonStart.Enabled = true;
                buttonHelp.Enabled = true;


            }
            else
            {
                timerPlay.Interval = Pause;
                timerPlay.Start();
            }

        }

        private void timerIncomplete_Tick(object sender, System.EventArgs e)
        {
            SpeechCol.EnqueueWave("unvollstaendig");
            timerIncomplete.Stop();

            // The second stage of the incomplete hint fires after twice IncompleteTime, 16 s.
            timerIncomplete2.Interval = IncompleteTime * 2;
            timerIncomplete2.Start();
        }

        private void timerEnde_Tick(object sender, System.EventArgs e)
        {
            timerEnde.Stop();

            Explanation.Clear();
            Explanation.AddPointerOff(3000);
            Explanation.AddPointerOn(buttonStart, 4000);
            Explanation.AddPointerOn(buttonEnde, 0);
            Explanation.AddSpeechEntry("EndeOhneReaktion");
            Explanation.AddSilence(2000);
            Explanation.Start();

            // After this hint, general help follows only after 30 s (twice HelpTime).
            TimerHelp.Interval = HelpTime * 2;
            TimerHelp.Start();
        }

        private void timerIncomplete2_Tick(object sender, EventArgs e)
        {
            // Reached after the player stayed idle through both incomplete stages; stops timers
            // and points to Start and End.
            StopAllTimer();

            Explanation.Clear();
            Explanation.AddPointerOff(4000);
            Explanation.AddPointerOn(buttonStart, 4500);
            Explanation.AddPointerOn(buttonEnde, 0);
            Explanation.AddSpeechEntry("unvollstaendig2");
            Explanation.AddSilence(2000);
            Explanation.Start();

            TimerHelp.Interval = HelpTime * 2;
            TimerHelp.Start();

        }
        private void timerNoReaction_Tick(object sender, EventArgs e)
        {
            // Fires when no tone is entered within 15 s after playback; it uses the same spoken
            // clip as the second incomplete hint.
            StopAllTimer();

            Explanation.Clear();
            Explanation.AddPointerOff(4000);
            Explanation.AddPointerOn(buttonStart, 5000);
            Explanation.AddPointerOn(buttonEnde, 0);
            Explanation.AddSpeechEntry("unvollstaendig2");
            Explanation.AddSilence(2000);
            Explanation.Start();

            TimerHelp.Interval = HelpTime * 2;
            TimerHelp.Start();


        }
        private void timerHelp_Tick(object sender, EventArgs e)
        {
            // Each repeat of the help doubles the wait to 60 s (four times HelpTime).
            StopAllTimer();

            ShowHelp();

            TimerHelp.Interval = HelpTime * 4;
            TimerHelp.Start();
        }

        #endregion
        /// <summary>
        /// Pairs a tone button with the path of the sound played for it; used both for playback and
        /// for echoing correct input.
        /// </summary>
        struct TonButtonStruct
        {
            public GallaRenBmpButton Btn;
            public string WaveFile;
            public TonButtonStruct(GallaRenBmpButton btn, string waveFile)
            {
                this.Btn = btn;
                this.WaveFile = waveFile;
            }

        }

    }
}
