/*
 * Modal yes/no prompt built on the dynamic-size message dialog base; the static Show runs it and
 * returns the choice. Result starts as the given default and only the Yes and No buttons change
 * it, so when the 40-second default timer closes the dialog the default is returned. When both a
 * speech collection and a help id are supplied, the help timer queues the spoken help entry and
 * then re-enables the default countdown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GallaRen.SpeechAndSound; 

namespace GallaRen.Controls
{
	public class CsYesNoMessageDlg : CsMessageDlgDynamicSizeBase
	{
		CsStdButton buttonNo;
		CsStdButton buttonYes;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerDefault;
		string HelpID;
		bool result; 

		/// <summary>
		/// Blocks until the dialog closes, and disposes it before returning the choice.
		/// </summary>
		public static bool Show(string Title, string OutText, bool Default)
		{
			CsYesNoMessageDlg YesNoDlg = new CsYesNoMessageDlg(Title, OutText, Default);
			YesNoDlg.ShowDialog();
			bool Result = YesNoDlg.Result;
			YesNoDlg.Dispose();

			return Result; 
		}

		public bool Result
		{
			get
			{
				return result; 
			}
			set
			{
				result = value; 
			}
		}


		public CsYesNoMessageDlg(string Title, string OutText, bool Default)
		{
			InitializeComponent();
			Init(Title, OutText, Default, null, null);
		}
		public CsYesNoMessageDlg(string Title, string OutText, bool Default, string HelpId, CsSpeechCollection SpeechCol)
		{
			InitializeComponent();
			Init(Title, OutText, Default, HelpId, SpeechCol);
		}


		void Init(string Title, string OutText, bool Default, string HelpId, CsSpeechCollection SpeechCol)
		{
			HelpID = HelpId; 
			this.SpeechCol = SpeechCol; 
			this.Result    = Default;
			this.Title = Title;
			FitSizeToText = true; 
			MessageText = OutText;
			MessageTextAlignement = ContentAlignment.MiddleCenter; 
			// The help timer is wired only when both speech and a help id exist, since its tick
			// uses both.
			if(this.SpeechCol != null && HelpId != null)
			{
				TimerHelp.Tick += timerHelp_Tick;
				TimerHelp.Enabled = true; 
			}
			TimerCollection.Add(this.timerDefault);

			CreateSpeechCollectionAndExplanation = false; 
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsYesNoMessageDlg));
            this.buttonNo = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonYes = new GallaRen.Controls.CsStdButton(this.components);
            this.timerDefault = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // buttonNo
            // 
            this.buttonNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNo.BackColor = System.Drawing.Color.Transparent;
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonNo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonNo.Location = new System.Drawing.Point(313, 177);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(104, 40);
            this.buttonNo.TabIndex = 3;
            this.buttonNo.Text = "&Nein";
            this.buttonNo.UseVisualStyleBackColor = false;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // buttonYes
            // 
            this.buttonYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonYes.BackColor = System.Drawing.Color.Transparent;
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonYes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonYes.Location = new System.Drawing.Point(203, 177);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(104, 40);
            this.buttonYes.TabIndex = 4;
            this.buttonYes.Text = "&Ja";
            this.buttonYes.UseVisualStyleBackColor = false;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // timerDefault
            // 
            this.timerDefault.Enabled = true;
            this.timerDefault.Interval = 40000;
            this.timerDefault.Tick += new System.EventHandler(this.timerDefault_Tick);
            // 
            // CsYesNoMessageDlg
            // 
            this.AcceptButton = this.buttonNo;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.buttonNo;
            this.ClientSize = new System.Drawing.Size(429, 225);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Name = "CsYesNoMessageDlg";
            this.Controls.SetChildIndex(this.buttonNo, 0);
            this.Controls.SetChildIndex(this.buttonYes, 0);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Result is set before Close so that Show reads the user's choice.
		/// </summary>
		private void buttonYes_Click(object sender, System.EventArgs e)
		{
			StopAllTimer(); 
			Result = true; 
			Close(); 
		}

		private void buttonNo_Click(object sender, System.EventArgs e)
		{
			StopAllTimer(); 
			Result = false; 
			Close(); 
		}

		private void timerHelp_Tick(object sender, System.EventArgs e)
		{
			StopAllTimer(); 
			
			if(SpeechCol != null)
			{
				SpeechCol.EnqueueWave(HelpID); 
			}
			// Re-enables the default timer after the help is queued, so the dialog can still close
			// by itself.
			timerDefault.Enabled = true; 
			timerDefault.Start(); 
		}

		/// <summary>
		/// Closes without touching Result, so the default given at construction is what Show
		/// returns.
		/// </summary>
		private void timerDefault_Tick(object sender, System.EventArgs e)
		{
			StopAllTimer(); 
			Close(); 
		}
	}
}
