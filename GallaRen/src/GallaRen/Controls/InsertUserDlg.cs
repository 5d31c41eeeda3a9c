/*
 * Dialog for adding a user or renaming an existing one; a null user means adding.
 * ChangeUserSettings checks the licensed user count, shows the dialog and reports whether it ended
 * with OK. A start timer queues a spoken intro, and every handler stops the timers first. The OK
 * handler rejects empty or duplicate names, then either creates the user through
 * CsApplicationDataIO or renames the given one in place.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.SpeechAndSound;
using LorroMex;
using LorroMex.Helper;
using GallaRen;

namespace GallaRen.Controls
{
    	/// <summary>
	/// Summary description for InsertUserDlg.
	/// </summary>
	public class InsertUserDlg : CsPopupDlg
	{
		private CsStdButton buttonOK;
		private CsStdButton buttonCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxUser;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private CsUser User;
		private bool isNewUser;

		private ArrayList UserList
		{
			get
			{
				return CsApplicationData.Data.UserCollection;
			}
		}

		public static bool ChangeUserSettings(CsSpeechCollection speechCol, CsUser userToChange)
		{
			// Only adding is limited. In the Vorführversion the dialog is refused; otherwise the
			// limit is just logged and the dialog still opens.
			if (userToChange == null && CsApplicationData.Data.NumRealUser >=  FmLicenseGlobal.MaxAllowedUser)
			{
				if (FmLicenseGlobal.IsVorführversion)//vorführversion
				{
					CsMessageDlg.Show("Vorführversion", "In der Vorführversion-Version kann \nmaximal 1 Anwender verwaltet werden!");
					return false;
				}
			    FmLogging.WriteLine($"*** Die Anzahl der Anwender ist auf {FmLicenseGlobal.MaxAllowedUser} Anwender begrenzt. Grund: unbekannt!");
			}
		    var dlg = new InsertUserDlg(speechCol, userToChange);
			DialogResult dr = dlg.ShowDialog();
			dlg.Dispose();

			return dr == DialogResult.OK;
		}

		private System.ComponentModel.IContainer components = null;

		public InsertUserDlg(CsSpeechCollection SpeechCol, CsUser User):base()
		{
			InitializeComponent();

			this.SpeechCol = SpeechCol;
			if (User == null)
			{
				isNewUser = true;
				HeaderText = "Neuen Anwender anlegen";
			}
			else
			{
				isNewUser = false;
				HeaderText = "Name korrigieren";
				textBoxUser.Text = User.Name;
			}
			this.User = User;

			// Einleitung nach kurzer Verzögerung
			TimerStart.Tick += this.timerStart_Tick;
			TimerStart.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
	        this.components = new System.ComponentModel.Container();
	        var resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertUserDlg));
	        this.buttonOK = new GallaRen.Controls.CsStdButton(this.components);
	        this.buttonCancel = new GallaRen.Controls.CsStdButton(this.components);
	        this.groupBox1 = new System.Windows.Forms.GroupBox();
	        this.textBoxUser = new System.Windows.Forms.TextBox();
	        this.label1 = new System.Windows.Forms.Label();
	        this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
	       
	        //
	        // buttonOK
	        //
	        this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
	        this.buttonOK.BackColor = System.Drawing.Color.Transparent;
	        this.buttonOK.Enabled = false;
	        this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
	        this.buttonOK.Location = new System.Drawing.Point(273, 256);
	        this.buttonOK.Name = "buttonOK";
	        this.buttonOK.Size = new System.Drawing.Size(128, 40);
	        this.buttonOK.TabIndex = 2;
	        this.buttonOK.Text = "Bestätigen";
	        this.buttonOK.UseVisualStyleBackColor = false;
	        this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			//
			// buttonCancel
			//
	        this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
	        this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
	        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	        this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
	        this.buttonCancel.Location = new System.Drawing.Point(136, 256);
	        this.buttonCancel.Name = "buttonCancel";
	        this.buttonCancel.Size = new System.Drawing.Size(128, 40);
	        this.buttonCancel.TabIndex = 3;
	        this.buttonCancel.Text = "Abbrechen";
	        this.buttonCancel.UseVisualStyleBackColor = false;
	        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			//
			// groupBox1
			//
	        this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right))));
	        this.groupBox1.BackColor = System.Drawing.Color.Transparent;
	        this.groupBox1.Location = new System.Drawing.Point(0, 240);
			this.groupBox1.Name = "groupBox1";
	        this.groupBox1.Size = new System.Drawing.Size(411, 2);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			//
			// textBoxUser
			//
	        this.textBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right))));
	        this.textBoxUser.Location = new System.Drawing.Point(9, 176);
			this.textBoxUser.Name = "textBoxUser";
	        this.textBoxUser.Size = new System.Drawing.Size(383, 26);
			this.textBoxUser.TabIndex = 0;
	        this.textBoxUser.TextChanged += new System.EventHandler(this.textBoxUser_TextChanged);
			//
			// label1
			//
	        this.label1.BackColor = System.Drawing.Color.Transparent;
	        this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
	        this.label1.Location = new System.Drawing.Point(16, 144);
			this.label1.Name = "label1";
	        this.label1.Size = new System.Drawing.Size(102, 28);
			this.label1.TabIndex = 18;
			this.label1.Text = "Name";
			//
			// pictureBox1
			//
	        this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	        this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
	        this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
	        this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
	        this.pictureBox1.Location = new System.Drawing.Point(216, 48);
			this.pictureBox1.Name = "pictureBox1";
	        this.pictureBox1.Size = new System.Drawing.Size(177, 117);
			this.pictureBox1.TabIndex = 19;
			this.pictureBox1.TabStop = false;
			//
			// InsertUserDlg
			//
			this.AcceptButton = this.buttonOK;
	        this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.buttonCancel;
			this.CancelOnTimeLimit = false;
	        this.ClientSize = new System.Drawing.Size(410, 298);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxUser);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBox1);
	        this.CreateSpeechCollectionAndExplanation = false;
	        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
	        this.HeaderText = "Anwender erfassen";
	        this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
	        this.Name = "InsertUserDlg";
	        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	        this.Controls.SetChildIndex(this.groupBox1, 0);
	        this.Controls.SetChildIndex(this.buttonCancel, 0);
	        this.Controls.SetChildIndex(this.buttonOK, 0);
	        this.Controls.SetChildIndex(this.textBoxUser, 0);
	        this.Controls.SetChildIndex(this.label1, 0);
	        this.Controls.SetChildIndex(this.pictureBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			StopAllTimer();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			StopAllTimer();
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			StopAllTimer();
			
			textBoxUser.Text = textBoxUser.Text.Trim();

			// An empty name after trimming leaves the dialog open without any message.
			if (textBoxUser.Text.Length == 0)
				return;


			for (int i = 0; i < UserList.Count; i++)
			{
				CsUser User = UserList[i] as CsUser;
				// Names are compared trimmed and case-insensitively. The comparison with the field
				// this.User means that, when renaming, the user being edited is not a duplicate of
				// itself.
				if (User.Name.ToUpper().Trim() == textBoxUser.Text.ToUpper().Trim())
					if (isNewUser || User != this.User)
					{
						//Doublette
						if (SpeechCol != null)
							SpeechCol.EnqueueWave("DuplicateUser");

						return;
					}
			}

			if (isNewUser)
			{
				User = new GallaRen.Data.CsUser();
				User.CreateId();
				User.Name = textBoxUser.Text;
				// If storing the new user fails, DialogResult goes back to None and the dialog
				// stays open.
				if (!CsApplicationDataIO.InsertNewUser(User))
				{
					DialogResult = DialogResult.None;
					return;
				}
			}

			// In rename mode this changes the name on the passed CsUser object directly.
			User.Name = textBoxUser.Text;

			DialogResult = DialogResult.OK;
			Close();
		}

		private void textBoxUser_TextChanged(object sender, System.EventArgs e)
		{
			StopAllTimer();

			// Trimming the first character keeps a name from starting with blanks.
			if (textBoxUser.Text.Length == 1)
				textBoxUser.Text = textBoxUser.Text.Trim();

			// The OK button starts disabled and is enabled only while there is text.
			if (textBoxUser.Text.Length != 0)
				buttonOK.Enabled = true;
			else
				buttonOK.Enabled = false;
		}

		/// <summary>
		/// Queues the intro for adding or renaming, depending on which mode the constructor set.
		/// </summary>
		private void timerStart_Tick(object sender, System.EventArgs e)
		{
			StopAllTimer();
			if (SpeechCol != null)
			{
				if (isNewUser)
					SpeechCol.EnqueueWave("InsertIntro");
				else
					SpeechCol.EnqueueWave("ChangeIntro");
			}
		}
	}
}
