#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Pantheon.Software.Networking;

using LorroMex.Helper;

#endregion

namespace TalraDor.Download
{
	/// <summary>
	/// Lädt eine Datei in ein Verzeichnis herunter und zeigt dabei den Fortschritt an.
	/// ShowDialog() liefert DialogResult.OK, wenn die Datei im Zielverzeichnis gespeichert wurde.
	/// </summary>
	public class DownloadForm : Form
	{
        private ProgressBar progressBar1;
        private Label labelDownloadStatus;
        private Button buttonCancel;
        private Label labelTitle;
        private Label labelDescription;
        private PictureBox pictureBox1;
        private Panel panel1;
        private Panel panel2;
        private BackgroundWorker worker;

        private readonly string url;
        private readonly string destDir;
        private readonly bool closeWhenDone;
        private readonly FileDownloader downloader = new FileDownloader();
        private bool canceled;

		public DownloadForm(string url, string destDir, bool closeWhenDone, string title, string description, Image image)
		{
		    InitializeComponent();
            this.url = url;
            this.destDir = destDir;
            this.closeWhenDone = closeWhenDone;

            labelTitle.Text = title;
            labelDescription.Text = description;
            if (image != null)
            {
                pictureBox1.Image = image;
            }

            downloader.StatusChanged += Downloader_StatusChanged;
            downloader.ProgressChanged += Downloader_ProgressChanged;
        }

        /// <summary>
        /// The worker starts only once the dialog is visible, so early status messages have a label
        /// to go to.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }

        #region Download (im Hintergrund)

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; an exception thrown here reaches
            // Worker_RunWorkerCompleted as e.Error.
            downloader.Download(url, destDir);
        }

        private void Downloader_StatusChanged(object sender, FileDownloadStatusChangedEventArgs e)
        {
            // Status text goes as a string with percentage 0; Worker_ProgressChanged tells it
            // apart from progress by the UserState type.
            worker.ReportProgress(0, e.Message);
        }

        private void Downloader_ProgressChanged(object sender, FileDownloadProgressChangedEventArgs e)
        {
            // ReportProgress needs WorkerReportsProgress, which is set in InitializeComponent, and
            // hands the data to the UI thread.
            worker.ReportProgress(e.ProgressPercentage, e);
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress can still arrive after the dialog has been closed and disposed.
            if (IsDisposed)
                return;

            FileDownloadProgressChangedEventArgs progress = e.UserState as FileDownloadProgressChangedEventArgs;
            if (progress == null)
            {
                labelDownloadStatus.Text = (string) e.UserState;
                return;
            }
            // ProgressBar.Value throws outside its 0..100 range, so the percentage is clamped.
            progressBar1.Value = Math.Min(100, Math.Max(0, progress.ProgressPercentage));
            // Example: 1536 of 10240 bytes show as 1.50 KB of 10.00 KB, in the current culture's
            // number format.
            labelDownloadStatus.Text = string.Format("{0} KB von {1} KB übertragen",
                (progress.BytesReceived / 1024.0).ToString("n2"), (progress.TotalBytesToReceive / 1024.0).ToString("n2"));
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a cancel the dialog has already closed with Cancel, and the late completion
            // must not overwrite that result.
            if (canceled || IsDisposed)
                return;

            if (e.Error != null)
            {
                FmLogging.Write(string.Format("Download von '{0}' fehlgeschlagen: {1}", url, e.Error.Message));
                MessageBox.Show(this, "Beim Herunterladen der Datei ist ein Fehler aufgetreten!\n\n" + e.Error.Message,
                                "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Abort lets the caller tell a failed download from one the user cancelled.
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }

            progressBar1.Value = 100;
            if (closeWhenDone)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // Without closeWhenDone the dialog stays open, and the same button now closes it with
            // OK.
            buttonCancel.Text = "Schließen";
            buttonCancel.DialogResult = DialogResult.OK;
        }

        #endregion

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
            // OK here means the download has already finished.
            if (buttonCancel.DialogResult == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // Set before cancelling so that the completion handler ignores this run.
            canceled = true;
            downloader.Cancel();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            progressBar1 = new ProgressBar();
            labelDownloadStatus = new Label();
            buttonCancel = new Button();
            labelTitle = new Label();
            labelDescription = new Label();
            pictureBox1 = new PictureBox();
            panel1 = new Panel();
            panel2 = new Panel();
            worker = new BackgroundWorker();
            ((ISupportInitialize) (pictureBox1)).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            progressBar1.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                   | AnchorStyles.Right);
            progressBar1.Location = new Point(8, 120);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(418, 16);
            progressBar1.TabIndex = 0;
            labelDownloadStatus.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            labelDownloadStatus.ForeColor = Color.OliveDrab;
            labelDownloadStatus.Location = new Point(8, 139);
            labelDownloadStatus.Name = "labelDownloadStatus";
            labelDownloadStatus.Size = new Size(418, 16);
            labelDownloadStatus.TabIndex = 1;
            labelDownloadStatus.Text = "Download wird vorbereitet...";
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
            labelDescription.TextAlign = ContentAlignment.MiddleLeft;
            pictureBox1.BackColor = Color.Transparent;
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
            worker.WorkerReportsProgress = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = Color.White;
            ClientSize = new Size(434, 225);
            ControlBox = false;
            Controls.Add(panel1);
            Controls.Add(labelDownloadStatus);
            Controls.Add(progressBar1);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "DownloadForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Download";
            ((ISupportInitialize) (pictureBox1)).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
	}
}
