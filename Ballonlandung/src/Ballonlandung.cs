/*
 * A Windows Forms game form around a BalloonWorld animation, a speed gauge and two bars showing
 * the current landing-speed limit and wind level. The constructor loads the gauge images and a
 * landscape, builds the sprites and arms a 10-second timer that plays the help script. Start
 * resets the round, starts the stopwatch and the animation, and any key down or up calls
 * GasEinschalten or GasAusschalten on the balloon. When the balloon calls EndHandler, a score is
 * computed from distance, speed, wind and elapsed time and saved. Between rounds, InitGameLevel
 * tunes the static BalloonSprite limits from the previous result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GallaRen.Data;
using GallaRen.Controls;

namespace DordeNo.Ballonlandung {
	public class Ballonlandung : GallaRen.Controls.GallaRenGameForm {
		#region Member-Variablen

    private const string sinnlos = "Dieser Text ist reingekommen, um eine neue Prüfsumme zu erhalten";
		private System.ComponentModel.IContainer components;
    private GallaRen.Controls.CsStdButton buttonEnde;
    private GallaRen.Controls.CsStdButton buttonStart;
    private BalloonWorld AnimWorld;
		/// <summary>
		/// Delay in milliseconds before TimerHelp first fires and plays the help script.
		/// </summary>
		private readonly int StartTime = 10000;
    private GallaRen.Controls.CsAnalogInstrument Tacho;
    private System.Windows.Forms.Label labelPoints;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label2;
    private GallaRen.Controls.CsProgressBarEx progressBarWindSpeed;
    private GallaRen.Controls.CsProgressBarEx progressBarLandingSpeed;
    private CsStdButton buttonHelp;
    /// <summary>
    /// Play-time stopwatch: started by Start, stopped by Reset and EndHandler; EndHandler turns its
    /// elapsed seconds into a time bonus.
    /// </summary>
    private readonly GallaRen.Controls.CsStoppuhr Clock = new CsStoppuhr();

		#endregion

		#region Konstruktion, Destruktion, Windows generierter Code
		
    public Ballonlandung() : base(EsGames.Ballonlandung) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
          
          this.Tacho.BackgroundImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "Tacho, klein.png");
          this.Tacho.PointerImageFile = System.IO.Path.Combine(FmGamePath.GetCurrentInternationalGameData(this.GetType()), "Tachonadel klein.png");
          // The designer sets MinAngle to 75, so this turns the sweep into -75..75 over the
          // gauge's 0..10 value range.
          if (this.Tacho.MinAngle > 0) Tacho.MinAngle *= -1;

          // After 10 s TimerHelp_Tick stops all timers and shows the help.
          TimerHelp.Interval = StartTime;
          TimerHelp.Start();

			this.TimerCollection.Add(AnimWorld.TimerAnimation);
			AnimWorld.Tacho = this.Tacho;
            // A file is chosen via CsFileSelector from the localized Landscapes folder, and the
            // world is initialised with a Bitmap copy of it.
            AnimWorld.Init(new Bitmap(Image.FromFile(CsFileSelector.GetFile(System.IO.Path.Combine(InternationalGameData, "Landscapes")))));

			AnimWorld.CreateSprites();
			// The balloon reports the end of a round through this delegate, which scores it.
			AnimWorld.Balloon.EndHandler = new BalloonWorld.EndHandler(this.EndHandler); 
      // Keeps the score label above the animation, which is pushed behind every other control.
      this.labelPoints.BringToFront();
      this.AnimWorld.SendToBack();
    }
		
    protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
      base.Dispose(disposing);
      }
			
    #region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Ballonlandung));
      this.buttonStart = new GallaRen.Controls.CsStdButton(this.components);
      this.buttonEnde = new GallaRen.Controls.CsStdButton(this.components);
      this.buttonHelp = new GallaRen.Controls.CsStdButton(this.components);
      this.AnimWorld = new DordeNo.Ballonlandung.BalloonWorld();
      this.Tacho = new GallaRen.Controls.CsAnalogInstrument(this.components);
      this.labelPoints = new System.Windows.Forms.Label();
      this.progressBarWindSpeed = new GallaRen.Controls.CsProgressBarEx();
      this.label1 = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.progressBarLandingSpeed = new GallaRen.Controls.CsProgressBarEx();
      this.label2 = new System.Windows.Forms.Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // Header
      // 
      this.Header.Font = ((System.Drawing.Font)(resources.GetObject("Header.Font")));
      this.Header.LabelText = "Ballonlandung";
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
      // 
      // TimerHelp
      // 
      this.TimerHelp.Tick += new System.EventHandler(this.TimerHelp_Tick);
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
      this.buttonStart.TabStop = false;
      this.buttonStart.Text = resources.GetString("buttonStart.Text");
      this.buttonStart.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonStart.TextAlign")));
      this.buttonStart.Visible = ((bool)(resources.GetObject("buttonStart.Visible")));
      this.buttonStart.Click += new System.EventHandler(this.ButtonStart_Click);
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
      this.buttonEnde.TabStop = false;
      this.buttonEnde.Text = resources.GetString("buttonEnde.Text");
      this.buttonEnde.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonEnde.TextAlign")));
      this.buttonEnde.Visible = ((bool)(resources.GetObject("buttonEnde.Visible")));
      this.buttonEnde.Click += new System.EventHandler(this.ButtonEnde_Click);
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
      this.buttonHelp.TabStop = false;
      this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
      this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
      this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
      this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
      // 
      // AnimWorld
      // 
      this.AnimWorld.AccessibleDescription = resources.GetString("AnimWorld.AccessibleDescription");
      this.AnimWorld.AccessibleName = resources.GetString("AnimWorld.AccessibleName");
      this.AnimWorld.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AnimWorld.Anchor")));
      this.AnimWorld.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("AnimWorld.BackgroundImage")));
      this.AnimWorld.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("AnimWorld.Dock")));
      this.AnimWorld.Enabled = ((bool)(resources.GetObject("AnimWorld.Enabled")));
      this.AnimWorld.Font = ((System.Drawing.Font)(resources.GetObject("AnimWorld.Font")));
      this.AnimWorld.Image = ((System.Drawing.Image)(resources.GetObject("AnimWorld.Image")));
      this.AnimWorld.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("AnimWorld.ImeMode")));
      this.AnimWorld.Location = ((System.Drawing.Point)(resources.GetObject("AnimWorld.Location")));
      this.AnimWorld.Name = "AnimWorld";
      this.AnimWorld.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("AnimWorld.RightToLeft")));
      this.AnimWorld.Size = ((System.Drawing.Size)(resources.GetObject("AnimWorld.Size")));
      this.AnimWorld.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("AnimWorld.SizeMode")));
      this.AnimWorld.TabIndex = ((int)(resources.GetObject("AnimWorld.TabIndex")));
      this.AnimWorld.TabStop = false;
      this.AnimWorld.Text = resources.GetString("AnimWorld.Text");
      this.AnimWorld.Visible = ((bool)(resources.GetObject("AnimWorld.Visible")));
      // 
      // Tacho
      // 
      this.Tacho.AccessibleDescription = resources.GetString("Tacho.AccessibleDescription");
      this.Tacho.AccessibleName = resources.GetString("Tacho.AccessibleName");
      this.Tacho.CurrentValue = 0F;
      this.Tacho.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Tacho.Anchor")));
      this.Tacho.BackColor = System.Drawing.Color.Transparent;
      this.Tacho.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Tacho.BackgroundImage")));
      this.Tacho.BackgroundImageFile = "";
      this.Tacho.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Tacho.Dock")));
      this.Tacho.Enabled = ((bool)(resources.GetObject("Tacho.Enabled")));
      this.Tacho.Font = ((System.Drawing.Font)(resources.GetObject("Tacho.Font")));
      this.Tacho.Image = ((System.Drawing.Image)(resources.GetObject("Tacho.Image")));
      this.Tacho.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Tacho.ImeMode")));
      this.Tacho.Location = ((System.Drawing.Point)(resources.GetObject("Tacho.Location")));
      this.Tacho.MaxAngle = 75F;
      this.Tacho.MaxValue = 10F;
      this.Tacho.MinAngle = 75F;
      this.Tacho.MinValue = 0F;
      this.Tacho.Name = "Tacho";
      this.Tacho.PointerImageFile = "";
      this.Tacho.PointerPos = new System.Drawing.Point(44, 8);
      this.Tacho.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Tacho.RightToLeft")));
      this.Tacho.RotationPoint = new System.Drawing.Point(48, 45);
      this.Tacho.Size = ((System.Drawing.Size)(resources.GetObject("Tacho.Size")));
      this.Tacho.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("Tacho.SizeMode")));
      this.Tacho.TabIndex = ((int)(resources.GetObject("Tacho.TabIndex")));
      this.Tacho.TabStop = false;
      this.Tacho.Text = resources.GetString("Tacho.Text");
      this.Tacho.UseClipping = true;
      this.Tacho.Visible = ((bool)(resources.GetObject("Tacho.Visible")));
      // 
      // labelPoints
      // 
      this.labelPoints.AccessibleDescription = resources.GetString("labelPoints.AccessibleDescription");
      this.labelPoints.AccessibleName = resources.GetString("labelPoints.AccessibleName");
      this.labelPoints.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPoints.Anchor")));
      this.labelPoints.AutoSize = ((bool)(resources.GetObject("labelPoints.AutoSize")));
      this.labelPoints.BackColor = System.Drawing.Color.White;
      this.labelPoints.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelPoints.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPoints.Dock")));
      this.labelPoints.Enabled = ((bool)(resources.GetObject("labelPoints.Enabled")));
      this.labelPoints.Font = ((System.Drawing.Font)(resources.GetObject("labelPoints.Font")));
      this.labelPoints.Image = ((System.Drawing.Image)(resources.GetObject("labelPoints.Image")));
      this.labelPoints.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPoints.ImageAlign")));
      this.labelPoints.ImageIndex = ((int)(resources.GetObject("labelPoints.ImageIndex")));
      this.labelPoints.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPoints.ImeMode")));
      this.labelPoints.Location = ((System.Drawing.Point)(resources.GetObject("labelPoints.Location")));
      this.labelPoints.Name = "labelPoints";
      this.labelPoints.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPoints.RightToLeft")));
      this.labelPoints.Size = ((System.Drawing.Size)(resources.GetObject("labelPoints.Size")));
      this.labelPoints.TabIndex = ((int)(resources.GetObject("labelPoints.TabIndex")));
      this.labelPoints.Text = resources.GetString("labelPoints.Text");
      this.labelPoints.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPoints.TextAlign")));
      this.labelPoints.Visible = ((bool)(resources.GetObject("labelPoints.Visible")));
      // 
      // progressBarWindSpeed
      // 
      this.progressBarWindSpeed.AccessibleDescription = resources.GetString("progressBarWindSpeed.AccessibleDescription");
      this.progressBarWindSpeed.AccessibleName = resources.GetString("progressBarWindSpeed.AccessibleName");
      this.progressBarWindSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressBarWindSpeed.Anchor")));
      this.progressBarWindSpeed.BackgroundColor = System.Drawing.Color.White;
      this.progressBarWindSpeed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressBarWindSpeed.BackgroundImage")));
      this.progressBarWindSpeed.BarType = GallaRen.Controls.EsProgressBarType.Gradient;
      this.progressBarWindSpeed.Border3D = System.Windows.Forms.Border3DStyle.Etched;
      this.progressBarWindSpeed.BorderColor = System.Drawing.Color.Black;
      this.progressBarWindSpeed.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressBarWindSpeed.Dock")));
      this.progressBarWindSpeed.EnableBorder3D = false;
      this.progressBarWindSpeed.Enabled = ((bool)(resources.GetObject("progressBarWindSpeed.Enabled")));
      this.progressBarWindSpeed.Font = ((System.Drawing.Font)(resources.GetObject("progressBarWindSpeed.Font")));
      this.progressBarWindSpeed.ForegroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(18)))), ((int)(((byte)(120)))), ((int)(((byte)(0)))));
      this.progressBarWindSpeed.GradientEndColor = System.Drawing.Color.Red;
      this.progressBarWindSpeed.GradientMiddleColor = System.Drawing.Color.Yellow;
      this.progressBarWindSpeed.GradientStartColor = System.Drawing.Color.Green;
      this.progressBarWindSpeed.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressBarWindSpeed.ImeMode")));
      this.progressBarWindSpeed.Location = ((System.Drawing.Point)(resources.GetObject("progressBarWindSpeed.Location")));
      this.progressBarWindSpeed.Maximum = 50;
      this.progressBarWindSpeed.Minimum = 8;
      this.progressBarWindSpeed.Name = "progressBarWindSpeed";
      this.progressBarWindSpeed.ProgressTextColor = System.Drawing.Color.Black;
      this.progressBarWindSpeed.ProgressTextHiglightColor = System.Drawing.Color.White;
      this.progressBarWindSpeed.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressBarWindSpeed.RightToLeft")));
      this.progressBarWindSpeed.SegmentWidth = 2;
      this.progressBarWindSpeed.ShowProgressText = false;
      this.progressBarWindSpeed.Size = ((System.Drawing.Size)(resources.GetObject("progressBarWindSpeed.Size")));
      this.progressBarWindSpeed.Smooth = false;
      this.progressBarWindSpeed.Step = 1;
      this.progressBarWindSpeed.TabIndex = ((int)(resources.GetObject("progressBarWindSpeed.TabIndex")));
      this.progressBarWindSpeed.Text = resources.GetString("progressBarWindSpeed.Text");
      this.progressBarWindSpeed.Value = 12;
      this.progressBarWindSpeed.Visible = ((bool)(resources.GetObject("progressBarWindSpeed.Visible")));
      // 
      // label1
      // 
      this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
      this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
      this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
      this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
      this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
      this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
      this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
      this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
      this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
      this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
      this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
      this.label1.Name = "label1";
      this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
      this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
      this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
      this.label1.Text = resources.GetString("label1.Text");
      this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
      this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
      // 
      // panel1
      // 
      this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
      this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
      this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
      this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
      this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
      this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.Add(this.progressBarLandingSpeed);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.progressBarWindSpeed);
      this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
      this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
      this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
      this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
      this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
      this.panel1.Name = "panel1";
      this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
      this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
      this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
      this.panel1.Text = resources.GetString("panel1.Text");
      this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
      // 
      // progressBarLandingSpeed
      // 
      this.progressBarLandingSpeed.AccessibleDescription = resources.GetString("progressBarLandingSpeed.AccessibleDescription");
      this.progressBarLandingSpeed.AccessibleName = resources.GetString("progressBarLandingSpeed.AccessibleName");
      this.progressBarLandingSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressBarLandingSpeed.Anchor")));
      this.progressBarLandingSpeed.BackgroundColor = System.Drawing.Color.White;
      this.progressBarLandingSpeed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressBarLandingSpeed.BackgroundImage")));
      this.progressBarLandingSpeed.BarType = GallaRen.Controls.EsProgressBarType.Gradient;
      this.progressBarLandingSpeed.Border3D = System.Windows.Forms.Border3DStyle.Etched;
      this.progressBarLandingSpeed.BorderColor = System.Drawing.Color.Black;
      this.progressBarLandingSpeed.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressBarLandingSpeed.Dock")));
      this.progressBarLandingSpeed.EnableBorder3D = false;
      this.progressBarLandingSpeed.Enabled = ((bool)(resources.GetObject("progressBarLandingSpeed.Enabled")));
      this.progressBarLandingSpeed.Font = ((System.Drawing.Font)(resources.GetObject("progressBarLandingSpeed.Font")));
      this.progressBarLandingSpeed.ForegroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(105)))), ((int)(((byte)(63)))));
      this.progressBarLandingSpeed.GradientEndColor = System.Drawing.Color.SeaGreen;
      this.progressBarLandingSpeed.GradientMiddleColor = System.Drawing.Color.MediumSeaGreen;
      this.progressBarLandingSpeed.GradientStartColor = System.Drawing.Color.Red;
      this.progressBarLandingSpeed.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressBarLandingSpeed.ImeMode")));
      this.progressBarLandingSpeed.Location = ((System.Drawing.Point)(resources.GetObject("progressBarLandingSpeed.Location")));
      this.progressBarLandingSpeed.Maximum = 30;
      this.progressBarLandingSpeed.Minimum = 8;
      this.progressBarLandingSpeed.Name = "progressBarLandingSpeed";
      this.progressBarLandingSpeed.ProgressTextColor = System.Drawing.Color.Black;
      this.progressBarLandingSpeed.ProgressTextHiglightColor = System.Drawing.Color.White;
      this.progressBarLandingSpeed.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressBarLandingSpeed.RightToLeft")));
      this.progressBarLandingSpeed.SegmentWidth = 2;
      this.progressBarLandingSpeed.ShowProgressText = false;
      this.progressBarLandingSpeed.Size = ((System.Drawing.Size)(resources.GetObject("progressBarLandingSpeed.Size")));
      this.progressBarLandingSpeed.Smooth = false;
      this.progressBarLandingSpeed.Step = 0;
      this.progressBarLandingSpeed.TabIndex = ((int)(resources.GetObject("progressBarLandingSpeed.TabIndex")));
      this.progressBarLandingSpeed.Text = resources.GetString("progressBarLandingSpeed.Text");
      this.progressBarLandingSpeed.Value = 25;
      this.progressBarLandingSpeed.Visible = ((bool)(resources.GetObject("progressBarLandingSpeed.Visible")));
      // 
      // label2
      // 
      this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
      this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
      this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
      this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
      this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
      this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
      this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
      this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
      this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
      this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
      this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
      this.label2.Name = "label2";
      this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
      this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
      this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
      this.label2.Text = resources.GetString("label2.Text");
      this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
      this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
      // 
      // Ballonlandung
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.AnimWorld);
      this.Controls.Add(this.Tacho);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.labelPoints);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonStart);
      this.Controls.Add(this.buttonEnde);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.KeyPreview = true;
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "Ballonlandung";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.ShowHighscoreButton = true;
      this.ShowStatisticButton = true;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Ballonlandung_KeyDown);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Ballonlandung_KeyUp);
      this.Closed += new System.EventHandler(this.Ballonlandung_Closed);
      this.Controls.SetChildIndex(this.Header, 0);
      this.Controls.SetChildIndex(this.buttonEnde, 0);
      this.Controls.SetChildIndex(this.buttonStart, 0);
      this.Controls.SetChildIndex(this.buttonHelp, 0);
      this.Controls.SetChildIndex(this.labelPoints, 0);
      this.Controls.SetChildIndex(this.panel1, 0);
      this.Controls.SetChildIndex(this.Tacho, 0);
      this.Controls.SetChildIndex(this.AnimWorld, 0);
      this.Controls.SetChildIndex(this.Footer, 0);
      this.Controls.SetChildIndex(this.LevelSelection, 0);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

		#endregion

		#region weitere Hilfsroutinen

		#region ShowHelp

		private void ShowHelp() {
			// Resetting first puts the sprites back in their start positions, which the pointer
			// targets below are read from.
			Reset(true);
			if (Explanation == null) return; // if (Explanation == null)

			Explanation.Clear();

      // Sprite centre in form coordinates: DestRect centre, with Y shifted by the world's Top;
      // e.g. X 100 and Width 40 give X 120.
      Explanation.AddPointerOn(new Point((int)(AnimWorld.Balloon.DestRect.X + AnimWorld.Balloon.DestRect.Width / 2), 
                                         (int)(this.AnimWorld.Top + AnimWorld.Balloon.DestRect.Y + AnimWorld.Balloon.DestRect.Height / 2)));
      Explanation.AddSpeechEntry("Hilfe1");
      Explanation.AddPointerOn(new Point((int)(AnimWorld.Ziel.DestRect.X + AnimWorld.Ziel.DestRect.Width / 2),  
                                         (int)(this.AnimWorld.Top + AnimWorld.Ziel.DestRect.Y + AnimWorld.Ziel.DestRect.Height / 2)));
      Explanation.AddSpeechEntry("Hilfe2");
      Explanation.AddPointerOff(1 * 1000);
      Explanation.AddPointerOff(10 * 1000);
      
      // The key-layout image stays at (5,20) during Hilfe3 and its 2 s silence, then it is
      // removed.
      Explanation.AddImageOn(System.IO.Path.Combine(this.InternationalGameData, "Tastaturbelegung.png"), new Point(5, 20));
      Explanation.AddSpeechEntry("Hilfe3");
			Explanation.AddSilence(2000);
      Explanation.AddImageOff();
      
      Explanation.AddPointerOff(6 * 1000);
      Explanation.AddPointerOn(this.Tacho);
      Explanation.AddSpeechEntry("Hilfe4");
      Explanation.AddPointerOff(2 * 1000);
                                  
      Explanation.AddPointerOn(new Point((int)(AnimWorld.Ziel.DestRect.X + AnimWorld.Ziel.DestRect.Width / 2),  
                                         (int)(this.AnimWorld.Top + AnimWorld.Ziel.DestRect.Y + AnimWorld.Ziel.DestRect.Height / 2)),  5 * 1000);
      // Points to the left edge at half the client height for 2 s.
      Explanation.AddPointerOn(new Point(25, this.ClientRectangle.Height / 2), 2 * 1000);
			Explanation.AddSpeechEntry("Hilfe5");
			Explanation.AddSilence(2000);
			Explanation.AddPointerOff();
			Explanation.AddSpeechEntry("Hilfe6");
			Explanation.AddSilence(2000);
			Explanation.AddPointerOn(this.buttonStart);
			Explanation.AddSpeechEntry("Hilfe7");
			Explanation.AddSilence(2000);

			// Queued steps only play once Start is called.
			Explanation.Start();

		}

		#endregion ShowHelp

		#region InitGameLevel

		/// <summary>
		/// Sets the static BalloonSprite limits for the next round; the form's own bars are updated
		/// at the end.
		/// </summary>
		public override void InitGameLevel(GallaRen.Data.CsPlayDataBase result, int SuccessPercent, bool UserChanged) {
			CsPlayResultPoints Result = (CsPlayResultPoints) result;

			#region Anfängerstufe
			// No previous result gives the beginner limits, which are not clamped.
			if (Result == null) {
				BalloonSprite.MaxLandingSpeed = 25;
				BalloonSprite.MaxWindSpeed = 20;
				BalloonSprite.MinWindSpeed = 15;        
			}
			#endregion Anfängerstufe
			else {
				#region Anzeige nach Wechsel der Spielstufe
				if (UserChanged) {
					// Each band needs both the percent and the points threshold, so the first one
					// missed decides; e.g. 70 % and 2300 points pass the first two tests and land
					// in the third band (18, 15..30).
					if (SuccessPercent < 20 || Result.Points < 1800) {
						BalloonSprite.MaxLandingSpeed = 30;
						BalloonSprite.MaxWindSpeed = 16;
						BalloonSprite.MinWindSpeed = 13;
					}
					else {
						if (SuccessPercent < 40 || Result.Points < 2000) {
							BalloonSprite.MaxLandingSpeed = 23;
							BalloonSprite.MaxWindSpeed = 25;
							BalloonSprite.MinWindSpeed = 15;
						}
						else {
							if (SuccessPercent < 60 || Result.Points < 2400) {
								BalloonSprite.MaxLandingSpeed = 18;
								BalloonSprite.MaxWindSpeed = 30;
								BalloonSprite.MinWindSpeed = 15;
							}
							else {
								if (SuccessPercent < 80 || Result.Points < 2600) {
									BalloonSprite.MaxLandingSpeed = 13;
									BalloonSprite.MaxWindSpeed = 40;
									BalloonSprite.MinWindSpeed = 15;
								}
							  else {
									BalloonSprite.MaxLandingSpeed = 10;
									BalloonSprite.MaxWindSpeed = 50;
									BalloonSprite.MinWindSpeed = 25;
								}
							}
						}
				  }
				}
				#endregion Anzeige nach Wechsel der Spielstufe
				#region Erhöhung der Schwierigkeitsgrad nach dem letzten Spiel
				else {
					// After a failed round the limits ease: landing limit +3, wind range lowered.
					if (!Result.Successful) {
						// das letzte Spiel war nicht erfolgreich
						BalloonSprite.MaxLandingSpeed += 3;
						BalloonSprite.MaxWindSpeed    -= 4;
						BalloonSprite.MinWindSpeed    -= 5;
					} // if (!Result.Successful)

					if (Result.Successful) {
						// das letzte Spiel war erfolgreich

						if (SuccessPercent > 50 || Result.Points > 2200) {
							BalloonSprite.MaxLandingSpeed -= 2;
							BalloonSprite.MaxWindSpeed    += 3;
							BalloonSprite.MinWindSpeed    += 2;
						}
					} // if (Result.Successful) 
				}
				#endregion Erhöhung der Schwierigkeitsgrad nach dem letzten Spiel

				// Keeps the adjusted values in range; e.g. a landing limit of 28 plus 3 becomes
				// 30.
				Begrenze(ref BalloonSprite.MaxLandingSpeed, 10, 30);
				Begrenze(ref BalloonSprite.MaxWindSpeed,    13, 50);
				Begrenze(ref BalloonSprite.MinWindSpeed,    12, 30);
			}

			this.progressBarLandingSpeed.Value = (int) BalloonSprite.MaxLandingSpeed;
			// The wind bar shows the middle of the wind range; 15..20 gives 17.5, truncated to 17.
			this.progressBarWindSpeed.Value    = (int) (BalloonSprite.MinWindSpeed + (BalloonSprite.MaxWindSpeed - BalloonSprite.MinWindSpeed) / 2);
		}

		#endregion InitGameLevel

		#region Begrenze

		/// <summary>
		/// Clamps in place; MaxVal is checked last, so it wins if MinVal exceeds it.
		/// </summary>
		private void Begrenze(ref float Param, float MinVal, float MaxVal) {
			if (Param < MinVal) Param = MinVal;
			if (Param > MaxVal) Param = MaxVal;
		}

		#endregion Begrenze

		#region Reset

		public override void Reset(bool StopTimer) {
			base.Reset (StopTimer);
      // Stops the stopwatch so a new round starts from a halted clock.
      this.Clock.Stop();
			this.labelPoints.Visible = false;
			AnimWorld.ResetAll();
		}

		#endregion Reset

		#endregion

    #region Events

    private void ButtonEnde_Click(object sender, System.EventArgs e) {
      this.AnimWorld.Stop();
      this.StopAllTimer();
      this.Close();
    }

    private void ButtonHelp_Click(object sender, System.EventArgs e) {
      this.ShowHelp();
    }

    private void ButtonStart_Click(object sender, System.EventArgs e) {
      // Nothing starts unless the installation is valid.
      if (!GallaRen.FmLicenseManager.ValidInstallation) return;
      // Reset comes first because it stops the clock that is started next.
      this.Reset(true);
      Clock.Start();
      this.OnStartPlaying();
      AnimWorld.StartAnimation();
      this.AnimWorld.Focus();
      // Replaces the midpoint set by InitGameLevel with the negated wind speed; e.g. -17 shows as
      // 17.
      this.progressBarWindSpeed.Value = (int) -BalloonSprite.WindSpeed;
    }

    /// <summary>
    /// KeyPreview is set, so the form receives every key before the focused child; any key calls
    /// GasEinschalten.
    /// </summary>
    private void Ballonlandung_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
      this.AnimWorld.Balloon.GasEinschalten();
    }

    private void Ballonlandung_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
      this.AnimWorld.Balloon.GasAusschalten();
    }

    private void TimerHelp_Tick(object sender, System.EventArgs e) {
      // Timers are stopped before the help so the game is halted while it plays.
      this.StopAllTimer();
      this.ShowHelp();
    }

    #endregion

    #region EndHandler

		/// <summary>
		/// Computes and saves the round score; the label is shown only on success, but the result
		/// is always saved.
		/// </summary>
		public void EndHandler(bool Successful, float ActSpeed, float MaxLandingSpeed, float WindSpeed, int DistanceFromCenter) {
      Clock.Stop();
			this.AnimWorld.StopTimer();

			// Distance is made positive and capped at 45, speed capped at 30, so those two terms
			// cannot go below zero.
			DistanceFromCenter = Math.Abs(DistanceFromCenter);
			if (ActSpeed > 30) ActSpeed = 30;
			if (DistanceFromCenter > 45) DistanceFromCenter = 45;
			
			float FromDistanceFromCenter = 55.3f * (45 - DistanceFromCenter);
			float FromActSpeed = 26  * (30 - ActSpeed);
			float FromWindSpeed = -4  * WindSpeed;
			// Time bonus; e.g. 20 s gives 595.6.
			float FromPunkte = (float) (11912 / this.Clock.ElapsedTime.TotalSeconds);

			CsPlayResultPoints Result = new CsPlayResultPoints(CsUser.CurrentUserId);
			// Example: distance 5, speed 10, wind 15, 20 s gives 2212 + 520 - 60 + 595.6 = 3267.6,
			// stored as 3267.
			Result.Points = (int) (FromDistanceFromCenter + FromActSpeed + FromWindSpeed + FromPunkte) ;
			Result.Successful = Successful;

			if (Successful) {
				this.labelPoints.Text = Result.Points.ToString() + " Punkte";
				this.labelPoints.Visible = true;
			} // if (Successful)

			this.SavePlayResult(Result);
		}

    private void Ballonlandung_Closed(object sender, System.EventArgs e) {
      // Releases the world's resources when the form closes.
      AnimWorld.FreeResources();
    }

    #endregion
  }

} // namespace DordeNo
