/*
 * Modal password prompt: Ask shows the dialog and compares the typed text with the expected
 * password only when it was closed with OK. Enter acts as OK, Escape as cancel, and any result
 * other than OK yields false.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Passwortabfrage für geschützte Einstellungen.
	/// </summary>
	public class CsPwdDlg : CsPopupDlg
	{
		private Label labelPwd;
		private TextBox textBoxPwd;
		private CsStdButton buttonOK;
		private CsStdButton buttonCancel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Fragt das Passwort modal ab. Liefert true, wenn die Eingabe mit pwd übereinstimmt.
		/// </summary>
		public static bool Ask(string pwd)
		{
			using (CsPwdDlg dlg = new CsPwdDlg())
			{
				if (dlg.ShowDialog() != DialogResult.OK)
					return false;
				// A null expected password counts as empty, so an empty entry then matches.
				return dlg.textBoxPwd.Text == (pwd ?? string.Empty);
			}
		}

		public CsPwdDlg()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelPwd = new Label();
			this.textBoxPwd = new TextBox();
			this.buttonOK = new CsStdButton(this.components);
			this.buttonCancel = new CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// labelPwd
			// 
			this.labelPwd.BackColor = Color.Transparent;
			this.labelPwd.Location = new Point(16, 64);
			this.labelPwd.Name = "labelPwd";
			this.labelPwd.Size = new Size(340, 24);
			this.labelPwd.Text = "Bitte geben Sie das Passwort ein:";
			// 
			// textBoxPwd
			// 
			this.textBoxPwd.Location = new Point(16, 96);
			this.textBoxPwd.Name = "textBoxPwd";
			this.textBoxPwd.PasswordChar = '*';
			this.textBoxPwd.Size = new Size(340, 26);
			this.textBoxPwd.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = Color.Transparent;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(252, 144);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(104, 40);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&Ok";
			this.buttonOK.UseVisualStyleBackColor = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = Color.Transparent;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(140, 144);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(104, 40);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = false;
			// 
			// CsPwdDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.CancelOnTimeLimit = false;
			this.ClientSize = new Size(372, 196);
			this.Controls.Add(this.labelPwd);
			this.Controls.Add(this.textBoxPwd);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.HeaderText = "Passwort";
			this.Name = "CsPwdDlg";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion InitializeComponent
	}
}
