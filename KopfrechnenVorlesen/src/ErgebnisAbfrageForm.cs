/*
 * Dialog that asks for the sum of the numbers read aloud and keeps the typed value in Ergebnis
 * once OK is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;

namespace DordeNo
{
	/// <summary>
	/// Fragt nach Ablauf der Übung die Summe der vorgelesenen Zahlen ab.
	/// </summary>
	public class ErgebnisAbfrageForm : CsPopupDlg
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelFrage;
		private System.Windows.Forms.TextBox textBoxErgebnis;
		private GallaRen.Controls.CsStdButton buttonOk;
		/// <summary>
		/// Stays 0 until OK is pressed.
		/// </summary>
		private int ergebnis;

		public ErgebnisAbfrageForm()
		{
			InitializeComponent();
			// Die Sprachausgabe kommt vom Spiel, das SpeechCol setzt.
			this.CreateSpeechCollectionAndExplanation = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelFrage = new System.Windows.Forms.Label();
			this.textBoxErgebnis = new System.Windows.Forms.TextBox();
			this.buttonOk = new GallaRen.Controls.CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// labelFrage
			// 
			this.labelFrage.BackColor = System.Drawing.Color.Transparent;
			this.labelFrage.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.labelFrage.Location = new System.Drawing.Point(20, 70);
			this.labelFrage.Name = "labelFrage";
			this.labelFrage.Size = new System.Drawing.Size(386, 60);
			this.labelFrage.Text = "Wie groß ist die Summe der vorgelesenen Zahlen?";
			this.labelFrage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxErgebnis
			// 
			this.textBoxErgebnis.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F);
			this.textBoxErgebnis.Location = new System.Drawing.Point(113, 150);
			this.textBoxErgebnis.MaxLength = 6;
			this.textBoxErgebnis.Name = "textBoxErgebnis";
			this.textBoxErgebnis.Size = new System.Drawing.Size(200, 44);
			this.textBoxErgebnis.TabIndex = 0;
			this.textBoxErgebnis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// buttonOk
			// 
			this.buttonOk.BackColor = System.Drawing.Color.Transparent;
			this.buttonOk.Location = new System.Drawing.Point(163, 230);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(100, 40);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ErgebnisAbfrageForm
			// 
			this.AcceptButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(426, 300);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxErgebnis);
			this.Controls.Add(this.labelFrage);
			this.HeaderText = "Ergebnis";
			this.Name = "ErgebnisAbfrageForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Die eingegebene Summe; 0, wenn keine ganze Zahl eingegeben wurde.
		/// </summary>
		public int Ergebnis
		{
			get { return ergebnis; }
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// TryParse assigns 0 when parsing fails, so "abc" gives 0 and " 42 " gives 42;
			// MaxLength 6 limits the input to six characters.
			int.TryParse(textBoxErgebnis.Text.Trim(), out ergebnis);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
