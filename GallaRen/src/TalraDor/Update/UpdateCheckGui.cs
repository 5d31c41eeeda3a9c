/*
 * Shows a modal dialog that checks for an update and lets the user accept or decline it. When
 * opened through CheckForUpdate, the form's timer fires once after the form is shown and calls
 * CheckForUpdateIntern. That method tests the connection, asks UpdateCheck.FindMatchingUpdate for
 * a version and stores the result in UpdateVersion. When opened through ShowAvailableUpdate with a
 * known version, OnLoad stops the timer and shows the offer at once. The Ja button closes the form
 * with OK, which both static methods read as acceptance. Nein and Beenden close it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

using TalraDor.Update;

using LorroMex;
using LorroMex.Helper;

namespace TalraDor.Update
{
	public class UpdateCheckGui : Form
	{
		private PictureBox pictureBox1;
		private Label labelDescription;
		private Label labelTitle;
		private Label label1;
        private Button buttonLoad;
        private Button buttonCancel;
        /// <summary>
        /// Enabled in InitializeComponent, so it starts the automatic check unless OnLoad stops it
        /// first.
        /// </summary>
        private Timer timer1;
        private Label labelStatus;
        private Button buttonCancel2;
        private Button buttonKeyInput;
        private PictureBox pictureBoxLockStatus;
        private Panel panel1;
        private Panel panel2;
	    private IContainer components;

		/// <summary>
		/// Private, so the dialog can only be opened through the two static methods below.
		/// </summary>
		private UpdateCheckGui()
		{
		    InitializeComponent();
            labelDescription.Text = AppConfig.ReplaceAppName(labelDescription.Text);
        }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing)
	        {
	            if (components != null)
	            {
	                components.Dispose();
	            }
	        }
	        base.Dispose(disposing);
	    }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (UpdateCheckGui));
            pictureBox1 = new PictureBox();
            labelDescription = new Label();
            labelTitle = new Label();
            label1 = new Label();
            labelStatus = new Label();
            buttonLoad = new Button();
            buttonCancel = new Button();
            timer1 = new Timer(components);
            buttonCancel2 = new Button();
            buttonKeyInput = new Button();
            pictureBoxLockStatus = new PictureBox();
            panel1 = new Panel();
            panel2 = new Panel();
            ((ISupportInitialize) (pictureBox1)).BeginInit();
            ((ISupportInitialize) (pictureBoxLockStatus)).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.Image = ((Image) (resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new Point(0, 5);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(88, 80);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 9;
            pictureBox1.TabStop = false;
            labelDescription.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                       | AnchorStyles.Right);
            labelDescription.BackColor = Color.Transparent;
            labelDescription.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic, GraphicsUnit.Point, ((Byte) (0)));
            labelDescription.ForeColor = Color.Gray;
            labelDescription.Location = new Point(88, 39);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(426, 40);
            labelDescription.TabIndex = 8;
            labelDescription.Text = "Sucht auf der LorroMex Webseite nach einer neueren Version von \r\n#AppName";
            labelDescription.TextAlign = ContentAlignment.MiddleLeft;
            labelTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                 | AnchorStyles.Right);
            labelTitle.BackColor = Color.Transparent;
            labelTitle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte) (0)));
            labelTitle.ForeColor = Color.SteelBlue;
            labelTitle.Location = new Point(88, 1);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(426, 40);
            labelTitle.TabIndex = 7;
            labelTitle.Text = "LorroMex - Aktualisierung";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            label1.Location = new Point(8, 100);
            label1.Name = "label1";
            label1.Size = new Size(48, 23);
            label1.TabIndex = 10;
            label1.Text = "Status:";
            labelStatus.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                                  | (AnchorStyles.Left | AnchorStyles.Right));
            labelStatus.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte) (0)));
            labelStatus.Location = new Point(72, 96);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(434, 97);
            labelStatus.TabIndex = 11;
            labelStatus.Text = "Status:";
            buttonLoad.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            buttonLoad.Location = new Point(221, 7);
            buttonLoad.Name = "buttonLoad";
            buttonLoad.Size = new Size(88, 37);
            buttonLoad.TabIndex = 12;
            buttonLoad.Text = "&Ja";
            buttonLoad.UseVisualStyleBackColor = true;
            buttonLoad.Visible = false;
            buttonLoad.Click += ButtonLoad_Click;
            buttonCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Enabled = false;
            buttonCancel.Location = new Point(419, 7);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(88, 37);
            buttonCancel.TabIndex = 13;
            buttonCancel.Text = "&Beenden";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancel_Click;
            timer1.Enabled = true;
            timer1.Tick += Timer1_Tick;
            buttonCancel2.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            buttonCancel2.Location = new Point(317, 7);
            buttonCancel2.Name = "buttonCancel2";
            buttonCancel2.Size = new Size(88, 37);
            buttonCancel2.TabIndex = 14;
            buttonCancel2.Text = "&Nein";
            buttonCancel2.UseVisualStyleBackColor = true;
            buttonCancel2.Visible = false;
            buttonCancel2.Click += ButtonCancel2_Click;
            buttonKeyInput.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            buttonKeyInput.Enabled = false;
            buttonKeyInput.Location = new Point(11, 7);
            buttonKeyInput.Name = "buttonKeyInput";
            buttonKeyInput.Size = new Size(88, 37);
            buttonKeyInput.TabIndex = 17;
            buttonKeyInput.Text = "&Spezialupdate suchen";
            buttonKeyInput.UseVisualStyleBackColor = true;
            buttonKeyInput.Click += ButtonKeyInput_Click;
            pictureBoxLockStatus.Image = ((Image) (resources.GetObject("pictureBoxLockStatus.Image")));
            pictureBoxLockStatus.Location = new Point(50, 97);
            pictureBoxLockStatus.Name = "pictureBoxLockStatus";
            pictureBoxLockStatus.Size = new Size(16, 16);
            pictureBoxLockStatus.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxLockStatus.TabIndex = 18;
            pictureBoxLockStatus.TabStop = false;
            pictureBoxLockStatus.Visible = false;
            panel1.BackColor = Color.White;
            panel1.Controls.Add(labelDescription);
            panel1.Controls.Add(labelTitle);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(514, 85);
            panel1.TabIndex = 19;
            panel2.Controls.Add(buttonLoad);
            panel2.Controls.Add(buttonKeyInput);
            panel2.Controls.Add(buttonCancel);
            panel2.Controls.Add(buttonCancel2);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 210);
            panel2.Name = "panel2";
            panel2.Size = new Size(514, 51);
            panel2.TabIndex = 20;
            AcceptButton = buttonLoad;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = Color.WhiteSmoke;
            CancelButton = buttonCancel;
            ClientSize = new Size(514, 261);
            Controls.Add(pictureBoxLockStatus);
            Controls.Add(labelStatus);
            Controls.Add(label1);
            Controls.Add(panel1);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            Name = "UpdateCheckGui";
            Text = "Update-Prüfung";
            ((ISupportInitialize) (pictureBox1)).EndInit();
            ((ISupportInitialize) (pictureBoxLockStatus)).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
            
        }

	    /// <summary>
		/// Gets or sets the update version.
		/// </summary>
		public WebVersionsInfo UpdateVersion { get; set; }

        /// <summary>
        /// Returns the found version only if the user pressed Ja. If no update was found or the
        /// dialog closed any other way, it returns null. The finally disposes the form even if
        /// ShowDialog throws, because ShowDialog does not dispose a modal form.
        /// </summary>
        public static WebVersionsInfo CheckForUpdate()
		{
            UpdateCheckGui updateForm = new UpdateCheckGui();
		    try
            {
                if (updateForm.ShowDialog() == DialogResult.OK)
                {
                    return updateForm.UpdateVersion;
                }
                return null;
            }
            finally
            {
                updateForm.Dispose();
            }
		}
        
        /// <summary>
        /// Skips the check and offers the given version directly, returning true only when the user
        /// accepts. With a null update, OnLoad leaves the timer running, so the normal check runs
        /// instead.
        /// </summary>
        public static bool ShowAvailableUpdate(WebVersionsInfo update)
        {
            UpdateCheckGui updateForm = new UpdateCheckGui { UpdateVersion = update };
            try
            {
                return (updateForm.ShowDialog() == DialogResult.OK);
            }
            finally
            {
                updateForm.Dispose();
            }
        }

        protected override void OnLoad(EventArgs e)
		{
		    base.OnLoad(e);
            
            // Stopping the timer before its first tick keeps CheckForUpdateIntern from replacing
            // the supplied version.
            if (UpdateVersion != null)
			{
				timer1.Stop();
				SetUpdateVerfügbar();
			}
		}

		private void Timer1_Tick(object sender, EventArgs e)
		{
			// The timer is disabled first so the check runs only once; it exists only to start the
			// check after the form is visible.
			timer1.Enabled = false;
            CheckForUpdateIntern(null);
		}

	    private void ButtonCancel_Click(object sender, EventArgs e)
		{
    	    DialogResult = DialogResult.Cancel;
            Close();
		}

		private void ButtonCancel2_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
            Close();
		}

		private void ButtonLoad_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.OK;
            Close();
	 	}

        /// <summary>
        /// A null key means the key dialog was dismissed, so no new check is started.
        /// </summary>
        private void ButtonKeyInput_Click(object sender, EventArgs e)
        {
            string pwd = VersionKeyInputGui.GetVersionKey();
            if (pwd != null)
            {
                CheckForUpdateIntern(pwd);
            }
        }

        /// <summary>
        /// pwd is null for the automatic check, or holds a key the user entered for a special
        /// update.
        /// </summary>
        private void CheckForUpdateIntern(string pwd)
        {
            DateTime dtStart = DateTime.Now;
            // The lock icon shows only for a non-blank key; for example, "  " trims to length 0
            // and leaves it hidden.
            pictureBoxLockStatus.Visible = pwd != null && pwd.Trim().Length > 0;

            labelStatus.Text = "Prüfung läuft...";
            // The network calls below block the UI thread, so the status text is repainted first.
            Application.DoEvents();
            FmLogging.Write("Prüfe auf LorroMex Update...");

            try
            {
                if (!TalraDorConnectionTest.HasConnection())
                {
                    FmLogging.WriteLine("Kein Internetzugriff. Update wird beendet!");

                    SetErrorText("LorroMex kann nicht auf das Internet zugreifen." +
                              "\n\nDie Suche nach einem Update wird abgebrochen.");
                    return;
                }

                CheckUpdateResults checkResult;
                UpdateVersion = UpdateCheck.FindMatchingUpdate(pwd, out checkResult);
                
                TimeSpan ts = DateTime.Now - dtStart;
                // Pads the check to about one second so the status stays readable. A 300 ms check
                // gives a delay of 700 and sleeps. An 850 ms check gives 150, which is not over
                // 200, so it does not sleep.
                int delay = 1000 - (int)ts.TotalMilliseconds;
                if (delay > 200)
                    Thread.Sleep(delay);

                if (UpdateVersion != null)
                {
                    SetUpdateVerfügbar();
                    FmLogging.Write("Update verfügbar");
                }
                else
                {
                    if (checkResult == CheckUpdateResults.UpdateNotPossible)
                    {
                        labelStatus.Text = "Es ist keine zu Ihrer Version passende Aktualisierung verfügbar.";
                        FmLogging.Write("Lokale Installation zu alt für aktuelles Update");
                    }
                    else
                    {
                        labelStatus.Text = "Es ist keine Aktualisierung verfügbar.\n";
                        FmLogging.Write("Kein Update verfügbar");
                    }
                }
                // The finally still runs after this return and after the early no-connection
                // return, so the buttons are enabled on every path.
                return;
            }
            catch (Exception ex)
            {
                SetErrorText(ex.Message);
                FmLogging.Write("Fehler bei Update-Prüfung: \n" + ex.Message);
            }
            finally
            {
                buttonKeyInput.Enabled = true;
    		    // Beenden starts disabled, so it becomes usable only once a check has finished.
    		    buttonCancel.Enabled = true;

                FmLogging.Write("Update-Prüfung beendet");
            }
        }

        /// <summary>
        /// Needs UpdateVersion to be set. It hides the special-update button so only Ja and Nein
        /// remain.
        /// </summary>
        private void SetUpdateVerfügbar()
        {
            labelStatus.Text = string.Format("Es ist ein kostenloses LorroMex Update auf Version {0} verfügbar. " +
                                             "Möchten Sie die Programmverbesserungen herunterladen?", UpdateVersion.VersionsText);
            buttonLoad.Visible = true;
            buttonCancel2.Visible = true;
            buttonKeyInput.Visible = false;
        }

        /// <summary>
        /// Errors are shown in the normal status label, switched to red.
        /// </summary>
        private void SetErrorText(string errorText)
        {
            labelStatus.ForeColor = Color.Red;
            labelStatus.Text = errorText;
        }
	}
}
