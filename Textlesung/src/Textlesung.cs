/*
 * Shows a text from a file list, drawn with an effect such as no spaces or reversed words, times
 * how long the player takes to read it, and saves that time as a result. The help timer first
 * fires after StartTime and then runs a spoken explanation that temporarily rewrites the label.
 * After that it rearms at six times HelpTime. Texte is loaded in OnCreateUserData, and the Start,
 * End and Normal handlers use it through SaveResults. SaveResults records a time only while the
 * measurement clock is running.
 */
using GallaRen;
using GallaRen.Data;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
namespace DordeNo.Textlesung
{
	/// <summary>
	/// Values for labelText.SpecialDrawMode; the help sequence uses NoSpace and Backwards, and None
	/// is set by the Normal button and at the end of the help.
	/// </summary>
	public enum DrawEffect { None, NoSpace, Backwards, Mirror }
	public class Textlesung : GallaRenGameForm {
		TextFileList Texte;
		/// <summary>
		/// Milliseconds; the tick handler multiplies it by six, so help repeats every 90000 ms.
		/// </summary>
		int HelpTime = 15000;
		/// <summary>
		/// Delay in milliseconds before the first automatic help.
		/// </summary>
		int StartTime = 10000;
		private GallaRen.Controls.CsStdButton buttonEnde;
		private GallaRen.Controls.CsStdButton buttonStart;
		private GallaRen.Controls.CsStdButton buttonNormal;
        private System.Windows.Forms.PictureBox pictureBox1;
		private CsTextLabel labelText;
        private GallaRen.Controls.CsStdButton buttonHelp;
        //============================================================================
        //============================================================================
        /// <summary>
        /// Erforderlich für die Designerunterstützung	
        /// </summary>
        private System.ComponentModel.IContainer components;

		public Textlesung() : base(EsGames.Zitate) {
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
            // Must follow InitializeComponent, which sets the interval to 25000; this overrides it
            // with 10000.
            TimerHelp.Interval = StartTime;
            TimerHelp.Start();
		}
		//============================================================================
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//============================================================================
		#region Vom Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Textlesung));
            this.buttonStart = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonEnde = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonHelp = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonNormal = new GallaRen.Controls.CsStdButton(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelText = new CsTextLabel();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.Font = ((System.Drawing.Font)(resources.GetObject("Header.Font")));
            this.Header.LabelText = "Zitate";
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
            this.TimerHelp.Enabled = true;
            this.TimerHelp.Interval = 25000;
            this.TimerHelp.Tick += new System.EventHandler(this.timerHelp_Tick);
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
            // buttonNormal
            // 
            this.buttonNormal.AccessibleDescription = resources.GetString("buttonNormal.AccessibleDescription");
            this.buttonNormal.AccessibleName = resources.GetString("buttonNormal.AccessibleName");
            this.buttonNormal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonNormal.Anchor")));
            this.buttonNormal.BackColor = System.Drawing.Color.Transparent;
            this.buttonNormal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonNormal.BackgroundImage")));
            this.buttonNormal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonNormal.Dock")));
            this.buttonNormal.Enabled = ((bool)(resources.GetObject("buttonNormal.Enabled")));
            this.buttonNormal.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonNormal.FlatStyle")));
            this.buttonNormal.Font = ((System.Drawing.Font)(resources.GetObject("buttonNormal.Font")));
            this.buttonNormal.Image = ((System.Drawing.Image)(resources.GetObject("buttonNormal.Image")));
            this.buttonNormal.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNormal.ImageAlign")));
            this.buttonNormal.ImageIndex = ((int)(resources.GetObject("buttonNormal.ImageIndex")));
            this.buttonNormal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonNormal.ImeMode")));
            this.buttonNormal.Location = ((System.Drawing.Point)(resources.GetObject("buttonNormal.Location")));
            this.buttonNormal.Name = "buttonNormal";
            this.buttonNormal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonNormal.RightToLeft")));
            this.buttonNormal.Size = ((System.Drawing.Size)(resources.GetObject("buttonNormal.Size")));
            this.buttonNormal.TabIndex = ((int)(resources.GetObject("buttonNormal.TabIndex")));
            this.buttonNormal.Text = resources.GetString("buttonNormal.Text");
            this.buttonNormal.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNormal.TextAlign")));
            this.buttonNormal.Visible = ((bool)(resources.GetObject("buttonNormal.Visible")));
            this.buttonNormal.Click += new System.EventHandler(this.buttonNormal_Click);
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
            // 
            // labelText
            // 
            this.labelText.AccessibleDescription = resources.GetString("labelText.AccessibleDescription");
            this.labelText.AccessibleName = resources.GetString("labelText.AccessibleName");
            this.labelText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelText.Anchor")));
            this.labelText.AutoSize = ((bool)(resources.GetObject("labelText.AutoSize")));
            this.labelText.BackColor = System.Drawing.Color.Transparent;
            this.labelText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelText.Dock")));
            this.labelText.Enabled = ((bool)(resources.GetObject("labelText.Enabled")));
            this.labelText.Font = ((System.Drawing.Font)(resources.GetObject("labelText.Font")));
            this.labelText.Image = ((System.Drawing.Image)(resources.GetObject("labelText.Image")));
            this.labelText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelText.ImageAlign")));
            this.labelText.ImageIndex = ((int)(resources.GetObject("labelText.ImageIndex")));
            this.labelText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelText.ImeMode")));
            this.labelText.Location = ((System.Drawing.Point)(resources.GetObject("labelText.Location")));
            this.labelText.Name = "labelText";
            this.labelText.OutText = null;
            this.labelText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelText.RightToLeft")));
            this.labelText.Size = ((System.Drawing.Size)(resources.GetObject("labelText.Size")));
            this.labelText.SpecialDrawMode = DrawEffect.None;
            this.labelText.TabIndex = ((int)(resources.GetObject("labelText.TabIndex")));
            this.labelText.Text = resources.GetString("labelText.Text");
            this.labelText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelText.TextAlign")));
            this.labelText.Visible = ((bool)(resources.GetObject("labelText.Visible")));
            // 
            // Textlesung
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
            this.Controls.Add(this.buttonNormal);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonEnde);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.pictureBox1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "Textlesung";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.labelText, 0);
            this.Controls.SetChildIndex(this.buttonEnde, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.buttonNormal, 0);
            this.Controls.SetChildIndex(this.Footer, 0);
            this.Controls.SetChildIndex(this.LevelSelection, 0);
            this.ResumeLayout(false);

		}
		#endregion

		public void Export() {
			Texte.ExportToExcel(@"c:\temp\Textlesung.txt");
		}
		void ShowHelp() {
			StopAllTimer();
			// Clearing first keeps entries from an earlier run out of this sequence; the steps
			// then play in the order they are added.
			this.Explanation.Clear();
			this.Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(ShowHelpTextZusammen), 1000);
			this.Explanation.AddSpeechEntry("Help1");
			this.Explanation.AddSilence(2000);
			this.Explanation.AddPointerOn(labelText, 3000);
			this.Explanation.AddPointerOff(0);
			this.Explanation.AddSpeechEntry("Help2");
			this.Explanation.AddSilence(3000);

			this.Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(ShowHelpTextRückwärts), 1);
			this.Explanation.AddPointerOn(labelText, 3000);
			this.Explanation.AddPointerOff(0);
			this.Explanation.AddSpeechEntry("Help3");
			this.Explanation.AddSilence(4000);

			this.Explanation.AddPointerOn(buttonNormal, 3000);
			this.Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(ShowHelpTextNormal), 0);
			this.Explanation.AddSpeechEntry("Help4");
			this.Explanation.AddSilence(3000);

			this.Explanation.AddPointerOn(buttonStart, 1);
			// Empties the label at the end, so whatever text the player was reading is not
			// restored after the help.
			this.Explanation.AddDelegate(new CsExplanation.ExplanationDelegate(ResetHelpText), 0);
			this.Explanation.AddSpeechEntry("Help5");
			this.Explanation.AddSilence(2000);
			this.Explanation.Start();	
		}
		void ShowHelpTextZusammen() {
			this.labelText.OutText = "Das ist zum Beispiel ein Text ohne Leerzeichen oder Satzzeichen." + "\n" + "Alles ist kleingeschrieben";
			this.labelText.SpecialDrawMode = DrawEffect.NoSpace;
		}
		void ShowHelpTextRückwärts() {
			this.labelText.OutText = "Das ist ein Text, dessen einzelne Wörter" + "\n" + "rückwärts geschrieben sind";
			this.labelText.SpecialDrawMode = DrawEffect.Backwards;
		}
		void ResetHelpText() {
			// SpecialDrawMode stays at None, as set by the step before.
			this.labelText.OutText = "";
		}
		void ShowHelpTextNormal() {
			this.labelText.SpecialDrawMode = DrawEffect.None;
		}
		private void buttonEnde_Click(object sender, System.EventArgs e) {
			// Without a valid installation the form closes at once, skipping the timer stop, sound
			// stop and result saving.
			if (!FmLicenseManager.ValidInstallation) {
				this.Close();
				return;
			}
			StopAllTimer();
			CsSoundQueue.Stop();
			SaveResults();
			this.Close();
		}

        private void buttonHelp_Click(object sender, System.EventArgs e) {
            this.ShowHelp();
        }

        private void buttonStart_Click(object sender, System.EventArgs e) {
            this.OnStartPlaying ();

            this.StopAllTimer();
			// Records a still-running measurement from the previous text before Next replaces it.
			this.SaveResults();
			Texte.Next(99);
			labelText.GetTextFromFile(Texte.TextFile);
			labelText.SetTextEffect(Texte.TextType);
			// Later clicks on the same button load a fresh text and restart the measurement.
			buttonStart.Text = "Neu";
			buttonNormal.Enabled = true;
			Texte.StartTimeMeasure();
		}
		void SaveResults() {
			if (!Texte.Clock.Running) return;
			System.TimeSpan t = Texte.StopTimeMeasure(true);
			// Readings of 3 seconds or less are dropped; 42.7 seconds is saved as 42 because the
			// int cast truncates.
			if (t.TotalSeconds > 3) {
				CsPlayResultPoints r = new CsPlayResultPoints();
                CsPlayResultTime res = new CsPlayResultTime(CsUser.CurrentUserId);
				res.Successful = true;
				res.Time = (int)t.TotalSeconds;
				this.SavePlayResult(res);
			}
		}
		private void buttonNormal_Click(object sender, System.EventArgs e) {
			this.labelText.SpecialDrawMode = DrawEffect.None;
			// Timing ends when the player switches to plain text, so the saved time covers Start
			// until this click.
			this.SaveResults();
		}

		private void timerHelp_Tick(object sender, System.EventArgs e) {
			StopAllTimer();
			ShowHelp ();
			// 15000 × 6 = 90000 ms until the next automatic help.
			TimerHelp.Interval = HelpTime * 6;
			TimerHelp.Start();
		}

		public override void OnCreateUserData(string UserID) {
			// Texte is only set here, so Export, Start, End and Normal depend on this having run.
			Texte = TextFileList.FromFile();
		}

	}
}
