/*
 * Shows a modal progress dialog that uploads one file and closes with the result. UploadAndShow
 * creates the form, and its timer fires once after showing to call Upload, which hooks the
 * FileUploader events and starts the background upload. Progress events update the bar and the
 * byte label, and the completion event sets OK or Abort before closing. Cancel asks the uploader
 * to stop and sets canceled, so a completion that arrives afterwards counts as failed.
 */
#region Using directives

using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TalraDor.Upload;

using LorroMex;
using LorroMex.Helper;

#endregion

namespace TalraDor.Upload
{
	public class UploadForm : Form
	{
        private ProgressBar progressBar1;
        private Label labelDownloadStatus;
        private IContainer components;
        private Button buttonCancel;
        private Label labelTitle;
        private Label labelDescription;
        private Timer timer1;
        private PictureBox pictureBox1;
        private Panel panel2;
        private Panel panel1;

        private string filePath = string.Empty;
        /// <summary>
        /// Owned by the form and disposed together with its components.
        /// </summary>
        private readonly FileUploader uploader = new FileUploader();
   	    /// <summary>
   	    /// Set before the background start; while it is true, Cancel leaves closing to the
   	    /// completion handler.
   	    /// </summary>
   	    private bool uploading;
        private bool canceled;

        /// <summary>
        /// A false return means the file was missing, and the Cancel result ends ShowDialog. An
        /// exception while starting offers a retry: Yes calls Upload again, No closes with Cancel.
        /// </summary>
        private void Upload()
        {
            try
            {
                uploader.UploadFileCompleted += Uploader_UploadFileCompleted;
    		    uploader.UploadProgressChanged += Uploader_UploadProgressChanged;

    		    uploading = true;
    		    if (!uploader.UploadFileAsync(filePath))
                {
                    MessageBox.Show("Die Datei konnte nicht verschickt werden.");
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception exc)
            {
                uploading = false;

                FmExceptionHandling.LogException(exc, string.Format("{0} konnte nicht hochgeladen geladen werden",
                                                                        filePath));

                if (MessageBox.Show(this, "Beim Hochladen der Datei ins Internet ist ein Fehler aufgetreten!" +
                                         "\nMöchten Sie es noch einmal versuchen?", "Fehler", 
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    Upload();
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
 		}

   		private void Uploader_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
    		// Converts byte counts to KB; for example, 1,536,000 sent of 3,072,000 gives 1500 and
    		// 3000, shown with two decimals.
    		double totalToSend = (double) e.TotalBytesToSend/1024;
    		double totalSent	= (double) e.BytesSent/1024;

    		if (e.ProgressPercentage > 0)
             {
 	  		  progressBar1.Value = (e.ProgressPercentage);
            }

            // A total that is not positive gets a generic text instead of the byte counts.
            if (totalToSend > 0)
            {
              	labelDownloadStatus.Text = string.Format("{0} KB von {1} KB übertragen", totalSent.ToString("n2"), totalToSend.ToString("n2"));
            }
            else
            {
              	labelDownloadStatus.Text = "Übertragung läuft";
            }
        }

		private void Uploader_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
 			// canceled covers a user cancel even when the transfer itself reports no cancellation.
 			if (canceled || e.Cancelled || e.Error != null)
 			{
 				MessageBox.Show("Die Datei konnte nicht übertragen werden!");
                DialogResult = DialogResult.Abort;
 			}
 			else
            {
                DialogResult = DialogResult.OK;
            }

       	 	Close();
	 	}

		private void Timer1_Tick(object sender, EventArgs e)
		{
			timer1.Enabled = false;
			Upload();
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
		    uploader.CancelAsync();
            canceled = true;
            
		    // If the upload never started, no completion event will come, so the form closes here.
		    if (!uploading)
		        {
                      DialogResult = DialogResult.Cancel;
		              Close();
		        }
        }

		/// <summary>
		/// Returns true only when the completion handler set OK.
		/// </summary>
		public static bool UploadAndShow(string filePath, string title, string description)
		{
		    UploadForm uploadForm = new UploadForm(filePath, title, description);
		    DialogResult dr = uploadForm.ShowDialog();
		    uploadForm.Dispose();

		    return dr == DialogResult.OK;
		}

		public UploadForm(string filePath, string title, string description)
		{
		    InitializeComponent();
		    this.filePath = filePath;

            labelDescription.Text = description;
            labelTitle.Text = title;
        }

		/// <summary>
		/// Also disposes the uploader, which in turn disposes its web client.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
                try
                {
                    if (uploader != null)
                    {
                        uploader.Dispose();
                    }
                }
                catch (Exception )
                {
                }
            }
			base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (UploadForm));
            progressBar1 = new ProgressBar();
            labelDownloadStatus = new Label();
            buttonCancel = new Button();
            labelTitle = new Label();
            labelDescription = new Label();
            timer1 = new Timer(components);
            pictureBox1 = new PictureBox();
            panel1 = new Panel();
            panel2 = new Panel();
            ((ISupportInitialize) (pictureBox1)).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            progressBar1.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                   | AnchorStyles.Right);
            progressBar1.Location = new Point(8, 120);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(418, 16);
            progressBar1.Step = 100;
            progressBar1.TabIndex = 0;
            labelDownloadStatus.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            labelDownloadStatus.ForeColor = Color.OliveDrab;
            labelDownloadStatus.Location = new Point(226, 139);
            labelDownloadStatus.Name = "labelDownloadStatus";
            labelDownloadStatus.Size = new Size(200, 16);
            labelDownloadStatus.TabIndex = 1;
            labelDownloadStatus.Text = "Übertragung wird vorbereitet...";
            labelDownloadStatus.TextAlign = ContentAlignment.MiddleRight;
            buttonCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            buttonCancel.Location = new Point(314, 5);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(112, 24);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Abbrechen";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancel_Click;
            labelTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                 | AnchorStyles.Right);
            labelTitle.BackColor = Color.Transparent;
            labelTitle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte) (0)));
            labelTitle.ForeColor = Color.Gainsboro;
            labelTitle.Location = new Point(88, 3);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(346, 40);
            labelTitle.TabIndex = 3;
            labelTitle.Text = "Datei Upload";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            labelDescription.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                       | AnchorStyles.Right);
            labelDescription.BackColor = Color.Transparent;
            labelDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point,
                                             ((Byte) (0)));
            labelDescription.ForeColor = Color.Gainsboro;
            labelDescription.Location = new Point(88, 43);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(344, 40);
            labelDescription.TabIndex = 4;
            labelDescription.Text = "label1";
            labelDescription.TextAlign = ContentAlignment.MiddleLeft;
            timer1.Enabled = true;
            timer1.Tick += Timer1_Tick;
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.Image = ((Image) (resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new Point(0, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(88, 80);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 6;
            pictureBox1.TabStop = false;
            panel1.BackColor = Color.SteelBlue;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(labelTitle);
            panel1.Controls.Add(labelDescription);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(434, 86);
            panel1.TabIndex = 7;
            panel2.BackColor = Color.SteelBlue;
            panel2.Controls.Add(buttonCancel);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 191);
            panel2.Name = "panel2";
            panel2.Size = new Size(434, 34);
            panel2.TabIndex = 21;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = Color.White;
            ClientSize = new Size(434, 225);
            Controls.Add(panel1);
            Controls.Add(labelDownloadStatus);
            Controls.Add(progressBar1);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            Name = "UploadForm";
            Text = "Upload";
            ((ISupportInitialize) (pictureBox1)).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    } 
}
