/*
 * Dialog that lists the numbers read aloud, in order, with their sum, using the speech collection
 * handed in by the game.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo
{
	/// <summary>
	/// Zeigt nach einem falschen Ergebnis die vorgelesenen Zahlen und ihre Summe.
	/// </summary>
	public class ErgebnisAnzeigeForm : CsPopupDlg
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelZahlen;
		private GallaRen.Controls.CsStdButton buttonOk;

		public ErgebnisAnzeigeForm(CsSpeechCollection SpeechCol)
		{
			InitializeComponent();
			// Die Sprachausgabe kommt vom Spiel.
			this.CreateSpeechCollectionAndExplanation = false;
			// Uses the caller's speech collection instead of creating its own.
			this.SpeechCol = SpeechCol;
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
			this.labelZahlen = new System.Windows.Forms.Label();
			this.buttonOk = new GallaRen.Controls.CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// labelZahlen
			// 
			this.labelZahlen.BackColor = System.Drawing.Color.Transparent;
			this.labelZahlen.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.labelZahlen.Location = new System.Drawing.Point(20, 60);
			this.labelZahlen.Name = "labelZahlen";
			this.labelZahlen.Size = new System.Drawing.Size(386, 160);
			this.labelZahlen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonOk
			// 
			this.buttonOk.BackColor = System.Drawing.Color.Transparent;
			this.buttonOk.Location = new System.Drawing.Point(163, 235);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(100, 40);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ErgebnisAnzeigeForm
			// 
			this.AcceptButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(426, 300);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.labelZahlen);
			this.HeaderText = "Vorgelesene Zahlen";
			this.Name = "ErgebnisAnzeigeForm";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Schreibt die Zahlen in der Reihenfolge des Vorlesens mit ihrer Summe, z.B. "12 + 30 + 7 = 49".
		/// </summary>
		public void Fill(ArrayList numbersRead)
		{
			// Builds the text step by step: for 12, 30, 7 it becomes "12", then "12 + 30", then
			// "12 + 30 + 7", with a sum of 49.
			string text = "";
			int summe = 0;
			// Each element is unboxed to int, so any element that is not an int throws
			// InvalidCastException.
			foreach (int zahl in numbersRead)
			{
				text += (text.Length == 0 ? "" : " + ") + zahl.ToString();
				summe += zahl;
			}
			// An empty list yields " = 0".
			labelZahlen.Text = text + " = " + summe.ToString();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
