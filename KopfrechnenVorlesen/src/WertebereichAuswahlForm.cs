/*
 * A popup dialog where the user picks a highest value from 10 to 100 in steps of ten, which is
 * read back through MaxValue. The constructor hooks timerStart_Tick to the inherited TimerStart,
 * and OnLoad enables it. The first tick after loading turns the timer off and queues a spoken
 * prompt on the supplied speech collection. Each radio button's CheckedChanged handler writes its
 * own number into maxValue, and setting MaxValue checks the matching button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo
{
	public class WertebereichAuswahlForm : CsPopupDlg
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private GallaRen.Controls.CsStdButton buttonOk;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton70;
        private System.Windows.Forms.RadioButton radioButton80;
        private System.Windows.Forms.RadioButton radioButton90;
        private System.Windows.Forms.RadioButton radioButton60;
        private System.Windows.Forms.RadioButton radioButton100;
        private System.Windows.Forms.RadioButton radioButton50;
        private System.Windows.Forms.RadioButton radioButton40;
        private System.Windows.Forms.RadioButton radioButton30;
        private System.Windows.Forms.RadioButton radioButton20;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts at 20 to match radioButton20, which InitializeComponent checks by default; the
        /// getter returns this field directly.
        /// </summary>
        private int maxValue = 20;
        public WertebereichAuswahlForm(CsSpeechCollection SpeechCol)
        {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
        	InitializeComponent();
            // The handler is attached here, but the timer starts only in OnLoad.
            TimerStart.Tick += new System.EventHandler(this.timerStart_Tick);
            this.SpeechCol = SpeechCol;
        }
        protected override void OnLoad(EventArgs e)
        {
            TimerStart.Enabled = true;
            base.OnLoad(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
         /// <summary>
         /// Applies sizes, positions and texts from the form's resources. The SetChildIndex calls
         /// move each control to index 0 in turn, so label2, moved last, ends up frontmost.
         /// </summary>
         private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WertebereichAuswahlForm));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOk = new GallaRen.Controls.CsStdButton(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton70 = new System.Windows.Forms.RadioButton();
            this.radioButton80 = new System.Windows.Forms.RadioButton();
            this.radioButton90 = new System.Windows.Forms.RadioButton();
            this.radioButton60 = new System.Windows.Forms.RadioButton();
            this.radioButton100 = new System.Windows.Forms.RadioButton();
            this.radioButton50 = new System.Windows.Forms.RadioButton();
            this.radioButton40 = new System.Windows.Forms.RadioButton();
            this.radioButton30 = new System.Windows.Forms.RadioButton();
            this.radioButton20 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackColor = System.Drawing.Color.Transparent;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButton10
            // 
            this.radioButton10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton10, "radioButton10");
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.UseVisualStyleBackColor = false;
            this.radioButton10.CheckedChanged += new System.EventHandler(this.radioButton10_CheckedChanged);
            // 
            // radioButton70
            // 
            this.radioButton70.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton70, "radioButton70");
            this.radioButton70.Name = "radioButton70";
            this.radioButton70.UseVisualStyleBackColor = false;
            this.radioButton70.CheckedChanged += new System.EventHandler(this.radioButton70_CheckedChanged);
            // 
            // radioButton80
            // 
            this.radioButton80.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton80, "radioButton80");
            this.radioButton80.Name = "radioButton80";
            this.radioButton80.UseVisualStyleBackColor = false;
            this.radioButton80.CheckedChanged += new System.EventHandler(this.radioButton80_CheckedChanged);
            // 
            // radioButton90
            // 
            this.radioButton90.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton90, "radioButton90");
            this.radioButton90.Name = "radioButton90";
            this.radioButton90.UseVisualStyleBackColor = false;
            this.radioButton90.CheckedChanged += new System.EventHandler(this.radioButton90_CheckedChanged);
            // 
            // radioButton60
            // 
            this.radioButton60.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton60, "radioButton60");
            this.radioButton60.Name = "radioButton60";
            this.radioButton60.UseVisualStyleBackColor = false;
            this.radioButton60.CheckedChanged += new System.EventHandler(this.radioButton60_CheckedChanged);
            // 
            // radioButton100
            // 
            this.radioButton100.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton100, "radioButton100");
            this.radioButton100.Name = "radioButton100";
            this.radioButton100.UseVisualStyleBackColor = false;
            this.radioButton100.CheckedChanged += new System.EventHandler(this.radioButton100_CheckedChanged);
            // 
            // radioButton50
            // 
            this.radioButton50.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton50, "radioButton50");
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.UseVisualStyleBackColor = false;
            this.radioButton50.CheckedChanged += new System.EventHandler(this.radioButton50_CheckedChanged);
            // 
            // radioButton40
            // 
            this.radioButton40.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton40, "radioButton40");
            this.radioButton40.Name = "radioButton40";
            this.radioButton40.UseVisualStyleBackColor = false;
            this.radioButton40.CheckedChanged += new System.EventHandler(this.radioButton40_CheckedChanged);
            // 
            // radioButton30
            // 
            this.radioButton30.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButton30, "radioButton30");
            this.radioButton30.Name = "radioButton30";
            this.radioButton30.UseVisualStyleBackColor = false;
            this.radioButton30.CheckedChanged += new System.EventHandler(this.radioButton30_CheckedChanged);
            // 
            // radioButton20
            // 
            this.radioButton20.BackColor = System.Drawing.Color.Transparent;
            this.radioButton20.Checked = true;
            resources.ApplyResources(this.radioButton20, "radioButton20");
            this.radioButton20.Name = "radioButton20";
            this.radioButton20.TabStop = true;
            this.radioButton20.UseVisualStyleBackColor = false;
            this.radioButton20.CheckedChanged += new System.EventHandler(this.radioButton20_CheckedChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // WertebereichAuswahlForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radioButton20);
            this.Controls.Add(this.radioButton30);
            this.Controls.Add(this.radioButton40);
            this.Controls.Add(this.radioButton50);
            this.Controls.Add(this.radioButton100);
            this.Controls.Add(this.radioButton60);
            this.Controls.Add(this.radioButton90);
            this.Controls.Add(this.radioButton80);
            this.Controls.Add(this.radioButton70);
            this.Controls.Add(this.radioButton10);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label1);
            this.CreateSpeechCollectionAndExplanation = false;
            this.HeaderText = "Wertebereich";
            this.Name = "WertebereichAuswahlForm";
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.radioButton10, 0);
            this.Controls.SetChildIndex(this.radioButton70, 0);
            this.Controls.SetChildIndex(this.radioButton80, 0);
            this.Controls.SetChildIndex(this.radioButton90, 0);
            this.Controls.SetChildIndex(this.radioButton60, 0);
            this.Controls.SetChildIndex(this.radioButton100, 0);
            this.Controls.SetChildIndex(this.radioButton50, 0);
            this.Controls.SetChildIndex(this.radioButton40, 0);
            this.Controls.SetChildIndex(this.radioButton30, 0);
            this.Controls.SetChildIndex(this.radioButton20, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.ResumeLayout(false);
        }
		
        /// <summary>
        /// Get or set maximum Value
        /// </summary>
        /// <value>between 10 and 100 assume 10 if less and assume 100 if greater</value>
        public int MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                // Clamps first, then checks the matching button: 5 becomes 10 and selects
                // radioButton10, and 150 becomes 100. A value such as 25 is kept as 25, but no
                // button matches it, so the selection on screen stays as it was.
                if (value < 10)
                {
                    value = 10;
                }
                if (value > 100)
                {
                    value = 100;
                }
                if (value == 10)
                {
                    radioButton10.Checked = true;
                }
                else if (value == 20)
                {
                    radioButton20.Checked = true;
                }
                else if (value == 30)
                {
                    radioButton30.Checked = true;
                }
                else if (value == 40)
                {
                    radioButton40.Checked = true;
                }
                else if (value == 50)
                {
                    radioButton50.Checked = true;
                }
                else if (value == 60)
                {
                    radioButton60.Checked = true;
                }
                else if (value == 70)
                {
                    radioButton70.Checked = true;
                }
                else if (value == 80)
                {
                    radioButton80.Checked = true;
                }
                else if (value == 90)
                {
                    radioButton90.Checked = true;
                }
                else if (value == 100)
                {
                    radioButton100.Checked = true;
                }
                // Checking a button already set maxValue through its handler; this assignment also
                // covers values that match no button.
                maxValue = value;
            }
        }

        /// <summary>
        /// Stops TimerStart before closing the dialog; maxValue keeps the last chosen number for
        /// the caller to read through MaxValue.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            TimerStart.Stop();
            this.Close();
        }
        /// <summary>
        /// The handlers ignore sender and whether the button became checked or unchecked, so every
        /// CheckedChanged event writes that button's number.
        /// </summary>
        void radioButton10_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 10;
        }
        void radioButton20_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 20;
        }
        void radioButton30_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 30;
        }
        void radioButton40_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 40;
        }
        void radioButton50_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 50;
        }
        void radioButton60_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 60;
        }
        void radioButton70_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 70;
        }
        void radioButton80_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 80;
        }
        void radioButton90_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 90;
        }
        void radioButton100_CheckedChanged(object sender, EventArgs e)
        {
            maxValue = 100;
        }
        /// <summary>
        /// Disabling the timer on the first tick means the prompt is queued once per load.
        /// </summary>
        void timerStart_Tick(object sender, EventArgs e)
        {
            TimerStart.Enabled = false;
            SpeechCol.EnqueueWave("WertebereichEingeben");
        }
    }
}
