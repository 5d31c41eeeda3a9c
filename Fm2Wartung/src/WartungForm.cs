/*
 * Builds a maintenance window whose buttons open, send or export the log file and the training
 * data, start an update check or a remote-maintenance program, play test sounds and show a serial
 * number dialog. SetButtonState enables or disables every button in the control tree. When
 * enabling, it narrows each button down by whether the log file, the single-user data file, an
 * Internet connection and the remote-maintenance program are found. Sending the training data runs
 * on a BackgroundWorker: the click handler disables the buttons and sets the status label, DoWork
 * uploads the file, and RunWorkerCompleted reports the outcome and re-enables the buttons. Most
 * handlers reset the status label before acting, and OnShown closes the form again if a configured
 * password is not entered correctly.
 */
using System;
using System.Windows.Forms;
using System.IO;
using LorroMex;
using LorroMex.Helper;
using TalraDor.Mail;
using TalraDor.Upload;
using ComGamePath = GallaRen.Controls.FmGamePath;
using GallaRen;
using GallaRen.Data;
using GallaRen.Controls;
using System.Drawing;
using System.ComponentModel;
using GallaRen.SpeechAndSound;
using System.Media;
using GallaRen.Install;
using LorroMex.SerNum;

namespace Fm3Wartung
{
    public class WartungForm : Form
    {
        /// <summary>
        /// Callback that ForAllButtons invokes once for each Button it reaches.
        /// </summary>
        private delegate void ButtonEnumerationHandler(Button control);

        private IContainer components;
        private Label labelHeader;
        private Panel panelHeader;
        private Button buttonSendLog;
        private GroupBox groupBox1;
        private Button buttonExplorerLog;
        private Button buttonOpenLog;
        private GroupBox groupBox2;
        private Button buttonCheckUpdate;
        private Button buttonClose;
        private GroupBox groupBox3;
        private Button buttonExplorerAppData;
        private Button buttonSendAppData;
        private Label labelStatus;
        private Panel panel1;
        /// <summary>
        /// Runs the training-data upload started by ButtonSendAppData_Click; its DoWork handler
        /// uploads the file at CsApplicationDataSingleUser.GetPath().
        /// </summary>
        private BackgroundWorker backgroundWorkerUploadLogfile;
        private ToolTip toolTip1;
        private GroupBox groupBox4;
        private Button buttonSoundCheck3;
        private Button buttonSoundCheck2;
        private Button buttonSoundCheck1;
        private GroupBox groupBox5;
        private Button buttonFernwartung;
        private Button buttonExportAppData;
        private FolderBrowserDialog folderBrowserAppDataExport;
        private OpenFileDialog openFileDialogAppData;
        private GroupBox groupBox6;
        private Button buttonShowSerNum;

        public WartungForm()
        {
            InitializeComponent();

			// AppConfig.
			AppConfig.ReplaceAppName( this );
			// These calls come after InitializeComponent because that method assigns the Text
			// values; run earlier, the designer values would overwrite the result.
			AppConfig.ReplaceAppName( labelHeader );
			AppConfig.ReplaceAppName( buttonExportAppData );
			AppConfig.ReplaceAppName( buttonExplorerLog );
			
			AppConfig.ReplaceAppName( toolTip1, buttonExplorerLog );

			// FileDialoge
			openFileDialogAppData.Title = AppConfig.ReplaceAppName(openFileDialogAppData.Title);
			// The dialog starts in the application data folder, with AppData.xml preset as file
			// name and filter by the designer.
			openFileDialogAppData.InitialDirectory = FmGamePath.ApplicationData;

			// Turns all buttons on, then switches off those whose file, connection or helper
			// program is missing.
			SetButtonState( true );

            ResetStateLabel();
        }

        /// <summary>
        /// Console.Beep takes hertz and milliseconds, so this is a 400 Hz tone for 100 ms; both
        /// transfer paths call it when they finish.
        /// </summary>
        private void PlayFinishSound()
        {
            // Signalton ausgeben
            System.Console.Beep(400, 100);
        }

        /// <summary>
        /// Depth-first walk over the children: a Button goes to buttonHandler and is not descended
        /// into, while any other control is searched recursively, so buttons inside group boxes and
        /// panels are reached. With a null handler the walk visits controls but changes nothing.
        /// </summary>
        private void ForAllButtons( Control control, ButtonEnumerationHandler buttonHandler )
        {
            foreach (Control ctrl in control.Controls)            
            {
				Button button = ctrl as Button;

				// ist es ein Button
				if ( button != null )
                {
                    // Methode zum Enablen/Disablen aufrufen
                    if ( buttonHandler != null ) buttonHandler(button);
                }
				else // sonst rekursiv weitersuchen
				{
					ForAllButtons( ctrl, buttonHandler );
				}
            }
        }

        /// <summary>
        /// False disables every button, buttonClose included, while a transfer runs. True enables
        /// all of them first and then recomputes the conditional ones, e.g. log file present but no
        /// connection gives Open and Explorer enabled, Send disabled.
        /// </summary>
        private void SetButtonState( bool enabled )
        {
            ForAllButtons(this, 
                delegate( Button btn ) 
            {
                btn.Enabled = enabled;
            });
          
            if (enabled)
            {
                // Queried once and reused for every connection-dependent button below.
                bool connectionFound = TalraDor.TalraDorConnectionTest.HasConnection();

				bool logFileFound = File.Exists( ComGamePath.LogFile );
                buttonExplorerLog.Enabled = logFileFound;
                buttonSendLog.Enabled = logFileFound && connectionFound;
				buttonOpenLog.Enabled = logFileFound;

				bool uebungsDatenFound = File.Exists( CsApplicationDataSingleUser.GetPath() );
				buttonExplorerAppData.Enabled = uebungsDatenFound;
				// Sending training data additionally requires a single-user installation.
				buttonSendAppData.Enabled = uebungsDatenFound && connectionFound && !IsMultiuser;

                buttonCheckUpdate.Enabled = connectionFound;

				// Passing false keeps this refresh silent: no CD prompt appears, though the drives
				// are still searched.
				buttonFernwartung.Enabled = connectionFound && (GetFernwartungPath(false) != null);
			}
        }

        private void SetStateLabel( string text )
        {
            labelStatus.Text = text;
            // Update forces an immediate repaint, so the text shows even while the caller blocks
            // the UI thread, as ButtonSendLog_Click does while mailing.
            labelStatus.Update();
        }

        /// <summary>
        /// Handlers call this first so an earlier result message does not linger; the connection
        /// notice returns whenever HasConnection is false.
        /// </summary>
        private void ResetStateLabel()
        {
            if ( ! TalraDor.TalraDorConnectionTest.HasConnection() )
            {
                SetStateLabel("Einige Funktionen sind deaktiviert, da der Computer keine Verbindung ins Internet hat!");
            }
            else
            {
                SetStateLabel(String.Empty);
            }
        }

        public bool IsMultiuser
        {
            get
            {
                try
                {
					// Any exception from the license manager counts as a single-user installation.
					return GallaRen.FmLicenseManager.IsMultiuserInstallation;
                }
                catch ( Exception )
                {
                    return false;
                }
            }
        }

        public bool HasSerialNumber
        {
            get
            {
                try
                {
                    // Any exception here counts as having no serial number.
                    return GallaRen.FmLicenseManager.HasSerialNumber;
                }
                catch ( Exception )
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Search order is the installed program folder, then a drive located by CdRom.FindCD
        /// holding Zubehör\Fernwartung.exe. The result is a full path, or null if neither has it.
        /// </summary>
        private string GetFernwartungPath( bool askForCd )
        {
            // zuerst Programmpfad durchsuchen
            string path = Path.Combine( FmInstPath.SystemAppBinPath, "Fernwartung.exe");
            if (File.Exists(path)) return path;

            if ( askForCd )
            {
				// With askForCd, a declined CD prompt returns null before any drive is searched.
				if ( ! WaitForCD.IsInserted(AppConfig.ReplaceAppName("Bitte legen Sie die\nFresh Minder #v CD ein."),
                                                AppConfig.ReplaceAppName("LorroMex\\LorroMex#v.txt"))) return null;
            }

            // sonst CD durchsuchen
            string pathFw = Path.Combine("Zubehör", "Fernwartung.exe");

            // Laufwerke durchsuchen
            string cdDrive = GallaRen.CdRom.FindCD(pathFw);
            if (cdDrive != null)
            {
                return Path.Combine(cdDrive, pathFw);
            }

            return null;
        }

		/// <summary>
		/// Each dialog cancel returns silently; the steps run confirm, pick AppData.xml, load, pick
		/// the target folder, then export.
		/// </summary>
		private void ExportAppData()
		{
			// Info
			if ( MessageBox.Show( AppConfig.ReplaceAppName( "Beim Datenexport werden die Anwenderdaten einer LorroMex #v Einzelplatz-Installation eingelesen, in das Datenformat " +
				"einer LorroMex #v Netzwerkinstallation umgewandelt und in ein Verzeichnis Ihrer Wahl exportiert.\n\n" +
				"Der Datenexport umfasst die Trainingsdaten sowie die Anwendereinstellungen. Spezielle Einstellungen zu einzelnen Übungen werden nicht übernommen.\n\n" +
				"Die Anwenderdaten finden Sie in der Datei 'AppData.xml'.\n\n" +
				"Wenn Sie eine 'AppData.xml' aus einem anderen als dem vorgeschlagenen Verzeichnis exportieren achten Sie bitte darauf, nicht versehentlich die Daten einer anderen "+
				"LorroMex Installation auszuwählen. Diese können von LorroMex #v nicht verarbeitet werden.\n\n" +
				"Für den Export wählen Sie zuerst die zu exportierenden Daten und anschließend das Exportverzeichnis aus.\n\n" +
				"Möchten Sie mit dem Export fortfahren?" ),
				"Datenexport", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk ) != DialogResult.Yes ) return;

			// Welche Anwenderdaten sollen exportiert werden.

			// Auswahl
			CsApplicationData appData = null;
			if ( openFileDialogAppData.ShowDialog() != DialogResult.OK ) return;
			// An exception from Load leaves appData null, so a throwing load and a null result
			// both reach the same error message below.
			try 
			{
				appData = CsApplicationDataSingleUser.Load( openFileDialogAppData.FileName );
			}
			catch ( Exception )
			{ }

			if ( appData == null )
			{
				MessageBox.Show( "Die Anwendungsdaten konnten nicht gelesen werden", "Daten Export",
							MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}

			// Wohin sollen die Anwenderdaten exportiert werden.
			if ( folderBrowserAppDataExport.ShowDialog() != DialogResult.OK ) return;

			// Exportieren
			try 
			{
				// The returned count is the number of users written to the chosen folder and is
				// shown to the user.
				int count = CsApplicationDataMultiuser.ExportAllUserFromASingleUserAppData( appData, folderBrowserAppDataExport.SelectedPath, false );
				MessageBox.Show( string.Format("Der Export ist abgeschlossen.\nEs wurden {0} Anwender exportiert.", count), "Datenexport",
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
			}
			catch ( Exception )
			{ 
				MessageBox.Show( "Die Anwendungsdaten konnten nicht exportiert werden", "Daten Export",
								MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}
		}

        // EventHandler

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The update program is started and this form then closes in either case; a start failure
        /// is logged and reported before closing.
        /// </summary>
        private void ButtonCheckUpdate_Click(object sender, EventArgs e)
        {
            ResetStateLabel();
            try
            {
                System.Diagnostics.Process.Start(FmInstPath.CheckUpdateProgPath);
            }
            catch ( Exception ex )
            {
                FmExceptionHandling.LogException( ex, String.Format( "Kann UpdateCheck nicht starten: '{0}'",FmInstPath.CheckUpdateProgPath ) );
                MessageBox.Show("Kann das Update->Programm nicht starten.");
            }
            Close();
        }

        private void ButtonExplorerAppData_Click(object sender, EventArgs e)
        {
            ResetStateLabel();

            // Quoted, so the path's backslashes reach the program (Mono's argument parsing drops unquoted ones).
            System.Diagnostics.Process.Start("explorer.exe", "\"" + ComGamePath.ApplicationData + "\"");            
        }

        /// <summary>
        /// Only the confirmation and setup run on the UI thread. Disabling the buttons also
        /// prevents a second RunWorkerAsync while the worker is busy, which BackgroundWorker would
        /// reject with an InvalidOperationException.
        /// </summary>
        private void ButtonSendAppData_Click(object sender, EventArgs e)
        {
            ResetStateLabel();

			if ( MessageBox.Show( "Möchten Sie Ihre LorroMex-Übungsdaten\n" +
				                  "nach Absprache an den Hersteller senden?\n",
				                  "Übungsdaten senden.",
                                  MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            this.SetButtonState(false);
            this.SetStateLabel("Die Übungsdaten werden übertragen...");

            // asynchroner Aufruf
            this.backgroundWorkerUploadLogfile.RunWorkerAsync();
        }

        /// <summary>
        /// Unlike the training-data upload, this path runs synchronously on the UI thread: buttons
        /// off, status painted, SendFile blocks until it returns, then the buttons come back.
        /// </summary>
        private void ButtonSendLog_Click(object sender, EventArgs e)
        {
            ResetStateLabel();

			if ( MessageBox.Show( "Möchten Sie Ihre LorroMex-Logdatei\n" +
				                  "nach Absprache an den Hersteller senden?\n",
				                  "Übungsdaten senden.",
                                  MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            this.SetButtonState(false);
            this.SetStateLabel("Die Logdatei wird übertragen...");

            // Mail schicken
			CsErrorMail.SendFile(ComGamePath.LogFile, 350 );

            // Signalton ausgeben
            PlayFinishSound();

            this.SetStateLabel("Datenübertragung ist abgeschlossen.");

            this.SetButtonState(true);
        }

        private void ButtonOpenLog_Click(object sender, EventArgs e)
        {
            ResetStateLabel();

            // The log file path is passed to notepad as its only argument.
            System.Diagnostics.Process.Start("notepad.exe", ComGamePath.LogFile);        	
        }

        private void ButtonExplorerLog_Click(object sender, EventArgs e)
        {
            ResetStateLabel();

            // Opens the folder containing the log file, not the file itself.
            System.Diagnostics.Process.Start("explorer.exe", Path.GetDirectoryName(ComGamePath.LogFile));        	
        }

        /// <summary>
        /// Runs on a worker thread, so it touches no controls. A failed upload is reported by
        /// throwing; BackgroundWorker catches the exception and hands it to RunWorkerCompleted as
        /// e.Error, and the using block disposes the uploader on both paths.
        /// </summary>
        private void BackgroundWorkerUploadLogfile_DoWork( object sender, DoWorkEventArgs e )
        {
            using ( FileUploader fileUploader = new FileUploader() )
            {
				if ( ! fileUploader.UploadFile( CsApplicationDataSingleUser.GetPath() ) )
                {
                    throw new Exception("Die Daten konnte nicht übertragen werden!");
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. ResetStateLabel first clears the label, and one of the three
        /// messages then overwrites it.
        /// </summary>
        private void BackgroundWorkerUploadLogfile_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // Signalton ausgeben
            PlayFinishSound();
                
            this.ResetStateLabel();

            if (e.Cancelled)
            {
                this.SetStateLabel("Die Datenübertragung wurde unterbrochen.");
            }
            else if (e.Error != null)
            {
                this.SetStateLabel("*** Übertragungsfehler. Die Daten wurden nicht verschickt ***");
            }
            else
            {
                this.SetStateLabel("Datenübertragung ist abgeschlossen.");
            }

            this.SetButtonState(true);
        }

        /// <summary>
        /// Runs after the form is visible, so the password prompt appears over it. Disabling the
        /// form keeps its buttons unusable while the prompt is open.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // die Konfigurationsdaten lesen
            CsApplicationConfig.Load();

            if (CsApplicationConfig.Data.IsPwdConfigured)
            {
                // MessageBox auf welche kein Besitzer gesetzt werden kann
                this.Enabled = false;
                bool pwdOk = CsPwdDlg.Ask(CsApplicationConfig.Data.Password);

                // Mono closes no disabled form, so the form is enabled before Close.
                this.Enabled = true;
                if ( ! pwdOk ) this.Close();
            }
        }

        /// <summary>
        /// Plays Testsound.wav from the current working directory, asynchronously; errors are only
        /// logged, not shown.
        /// </summary>
        void ButtonSoundCheck1_Click(object sender, EventArgs e)
        {
            try
            {
                using (SoundPlayer player = new SoundPlayer())
                {
                    player.SoundLocation = "Testsound.wav";
                    player.Play();
                }
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Soundtest: Fehler bei der Soundausgabe über die Standard-Windows-Schnittstelle");
            }
        }

        /// <summary>
        /// Plays a system sound through System.Media, independent of any sound file.
        /// </summary>
        void ButtonSoundCheck2_Click(object sender, EventArgs e)
        {
            try
            {
                SystemSounds.Exclamation.Play();
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Soundtest: Fehler bei Ausgabe eines Systemsounds");
            }
        }

        /// <summary>
        /// Unlike test 1, the path is built from the executable's folder and playback is
        /// synchronous, so the click returns only after the sound ends.
        /// </summary>
        void ButtonSoundCheck3_Click(object sender, EventArgs e)
        {
            try
            {
                CsSound.Play( System.IO.Path.Combine(System.IO.Path.GetDirectoryName( Application.ExecutablePath ), "Testsound.wav"), EsSoundPlayMode.Sync, false);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Soundtest: Fehler bei der Soundausgabe über die FM-Schnittstelle");
            }
        }

		private void ButtonFernwartung_Click( object sender, EventArgs e )
		{
            // True allows the CD prompt; null means the program was found nowhere.
            string fwPath = GetFernwartungPath(true);

            if (fwPath == null)
            {
                CsMessageDlg.Show("Fernwartung", "Das Fernwartungsprogramm wurde nicht gefunden.\n\nDie Fernwartung kann nicht gestartet werden!");
                return;
            }

			// Fernwartung starten und Fm3 Wartung beenden.
			System.Diagnostics.Process.Start( fwPath );
			this.Close();
		}

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees key presses before the
        /// focused button. When RunWhenKeyPressed reports true, the form closes and the key is not
        /// passed on.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (FmFreischaltung.RunWhenKeyPressed(e))
            {
                this.Close();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

		private void ButtonExportAppData_Click( object sender, EventArgs e )
		{
			ExportAppData();
		}

		private void ButtonShowSerNum_Click( object sender, EventArgs e )
		{
			// The using block disposes the modal dialog once it has been closed.
			using (SerialNumberDeleteForm form = new SerialNumberDeleteForm())
			{
				form.ShowDialog();
			}
		}

        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip; the controls themselves are disposed through the
            // Controls collection by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions every control, wires the click handlers and worker events, and
        /// adds the group boxes to the form. The SuspendLayout and ResumeLayout pairs hold off
        /// layout until all properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WartungForm));
            this.labelHeader = new Label();
            this.panelHeader = new Panel();
            this.buttonSendLog = new Button();
            this.groupBox1 = new GroupBox();
            this.buttonExplorerLog = new Button();
            this.buttonOpenLog = new Button();
            this.groupBox2 = new GroupBox();
            this.buttonCheckUpdate = new Button();
            this.buttonClose = new Button();
            this.groupBox3 = new GroupBox();
            this.buttonExportAppData = new Button();
            this.buttonSendAppData = new Button();
            this.buttonExplorerAppData = new Button();
            this.labelStatus = new Label();
            this.panel1 = new Panel();
            this.backgroundWorkerUploadLogfile = new BackgroundWorker();
            this.toolTip1 = new ToolTip(this.components);
            this.buttonSoundCheck1 = new Button();
            this.buttonSoundCheck2 = new Button();
            this.buttonSoundCheck3 = new Button();
            this.buttonFernwartung = new Button();
            this.buttonShowSerNum = new Button();
            this.groupBox4 = new GroupBox();
            this.groupBox5 = new GroupBox();
            this.folderBrowserAppDataExport = new FolderBrowserDialog();
            this.openFileDialogAppData = new OpenFileDialog();
            this.groupBox6 = new GroupBox();
            this.panelHeader.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Font = new Font("Microsoft Sans Serif", 26.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.ForeColor = Color.WhiteSmoke;
            this.labelHeader.Location = new Point(12, 19);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(385, 39);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "LorroMex #v - Intern";
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = Color.SteelBlue;
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Location = new Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new Size(609, 78);
            this.panelHeader.TabIndex = 1;
            // 
            // buttonSendLog
            // 
            this.buttonSendLog.BackColor = Color.WhiteSmoke;
            this.buttonSendLog.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonSendLog.FlatAppearance.BorderSize = 0;
            this.buttonSendLog.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonSendLog.FlatStyle = FlatStyle.Flat;
            this.buttonSendLog.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSendLog.Image = ((Image)(resources.GetObject("buttonSendLog.Image")));
            this.buttonSendLog.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSendLog.Location = new Point(14, 32);
            this.buttonSendLog.Name = "buttonSendLog";
            this.buttonSendLog.Size = new Size(247, 40);
            this.buttonSendLog.TabIndex = 0;
            this.buttonSendLog.Text = "Logdatei an Hersteller senden ";
            this.buttonSendLog.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonSendLog.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonSendLog, "Sendet einen anonymisierten Fehlerbericht \r\nzur Analyse an den Hersteller.");
            this.buttonSendLog.UseVisualStyleBackColor = false;
            this.buttonSendLog.Click += new EventHandler(this.ButtonSendLog_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonExplorerLog);
            this.groupBox1.Controls.Add(this.buttonOpenLog);
            this.groupBox1.Controls.Add(this.buttonSendLog);
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new Point(314, 99);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(276, 178);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Fehlerbericht (Logdatei)";
            // 
            // buttonExplorerLog
            // 
            this.buttonExplorerLog.BackColor = Color.WhiteSmoke;
            this.buttonExplorerLog.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonExplorerLog.FlatAppearance.BorderSize = 0;
            this.buttonExplorerLog.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonExplorerLog.FlatStyle = FlatStyle.Flat;
            this.buttonExplorerLog.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonExplorerLog.Image = ((Image)(resources.GetObject("buttonExplorerLog.Image")));
            this.buttonExplorerLog.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonExplorerLog.Location = new Point(14, 130);
            this.buttonExplorerLog.Name = "buttonExplorerLog";
            this.buttonExplorerLog.Size = new Size(247, 40);
            this.buttonExplorerLog.TabIndex = 2;
            this.buttonExplorerLog.Text = "Verzeichnis mit der Logdatei (LorroMex#v.log) im Explorer öffnen";
            this.buttonExplorerLog.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonExplorerLog.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonExplorerLog, "Öffnet den Explorer mit dem Verzeichnis, dass die \r\nFresh Minder - Logdatei (LorroMex#v.log) \r\nenthält.");
            this.buttonExplorerLog.UseVisualStyleBackColor = false;
            this.buttonExplorerLog.Click += new EventHandler(this.ButtonExplorerLog_Click);
            // 
            // buttonOpenLog
            // 
            this.buttonOpenLog.BackColor = Color.WhiteSmoke;
            this.buttonOpenLog.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonOpenLog.FlatAppearance.BorderSize = 0;
            this.buttonOpenLog.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonOpenLog.FlatStyle = FlatStyle.Flat;
            this.buttonOpenLog.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonOpenLog.Image = ((Image)(resources.GetObject("buttonOpenLog.Image")));
            this.buttonOpenLog.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonOpenLog.Location = new Point(14, 82);
            this.buttonOpenLog.Name = "buttonOpenLog";
            this.buttonOpenLog.Size = new Size(247, 40);
            this.buttonOpenLog.TabIndex = 1;
            this.buttonOpenLog.Text = "Logdatei öffnen";
            this.buttonOpenLog.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonOpenLog.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonOpenLog, "Öffnet die LorroMex Logdatei im Editor.");
            this.buttonOpenLog.UseVisualStyleBackColor = false;
            this.buttonOpenLog.Click += new EventHandler(this.ButtonOpenLog_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonCheckUpdate);
            this.groupBox2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new Point(18, 99);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(276, 98);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Aktualisierung";
            // 
            // buttonCheckUpdate
            // 
            this.buttonCheckUpdate.BackColor = Color.WhiteSmoke;
            this.buttonCheckUpdate.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonCheckUpdate.FlatAppearance.BorderSize = 0;
            this.buttonCheckUpdate.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonCheckUpdate.FlatStyle = FlatStyle.Flat;
            this.buttonCheckUpdate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCheckUpdate.Image = ((Image)(resources.GetObject("buttonCheckUpdate.Image")));
            this.buttonCheckUpdate.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonCheckUpdate.Location = new Point(14, 32);
            this.buttonCheckUpdate.Name = "buttonCheckUpdate";
            this.buttonCheckUpdate.Size = new Size(247, 40);
            this.buttonCheckUpdate.TabIndex = 2;
            this.buttonCheckUpdate.Text = "Nach Programmaktualisierung suchen";
            this.buttonCheckUpdate.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonCheckUpdate.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonCheckUpdate, "Sucht auf der LorroMex Webseite\r\nnach einer neueren Programmversion.");
            this.buttonCheckUpdate.UseVisualStyleBackColor = false;
            this.buttonCheckUpdate.Click += new EventHandler(this.ButtonCheckUpdate_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.FlatStyle = FlatStyle.System;
            this.buttonClose.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new Point(430, 9);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(160, 33);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Programm beenden";
            this.buttonClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.ButtonClose_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttonExportAppData);
            this.groupBox3.Controls.Add(this.buttonSendAppData);
            this.groupBox3.Controls.Add(this.buttonExplorerAppData);
            this.groupBox3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new Point(19, 203);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(276, 226);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Übungsdaten";
            // 
            // buttonExportAppData
            // 
            this.buttonExportAppData.BackColor = Color.WhiteSmoke;
            this.buttonExportAppData.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonExportAppData.FlatAppearance.BorderSize = 0;
            this.buttonExportAppData.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonExportAppData.FlatStyle = FlatStyle.Flat;
            this.buttonExportAppData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonExportAppData.Image = ((Image)(resources.GetObject("buttonExportAppData.Image")));
            this.buttonExportAppData.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonExportAppData.Location = new Point(13, 126);
            this.buttonExportAppData.Name = "buttonExportAppData";
            this.buttonExportAppData.Size = new Size(247, 40);
            this.buttonExportAppData.TabIndex = 2;
            this.buttonExportAppData.Text = "Lokale LorroMex #v Übungsdaten für Netzwerkinstallation exportieren";
            this.buttonExportAppData.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonExportAppData.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonExportAppData, "Exportiert die lokalen Übungsdaten, für die Verwendung \r\nin einer LorroMex Netzwerkinstallation.");
            this.buttonExportAppData.UseVisualStyleBackColor = false;
            this.buttonExportAppData.Click += new EventHandler(this.ButtonExportAppData_Click);
            // 
            // buttonSendAppData
            // 
            this.buttonSendAppData.BackColor = Color.WhiteSmoke;
            this.buttonSendAppData.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonSendAppData.FlatAppearance.BorderSize = 0;
            this.buttonSendAppData.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonSendAppData.FlatStyle = FlatStyle.Flat;
            this.buttonSendAppData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSendAppData.Image = ((Image)(resources.GetObject("buttonSendAppData.Image")));
            this.buttonSendAppData.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSendAppData.Location = new Point(13, 80);
            this.buttonSendAppData.Name = "buttonSendAppData";
            this.buttonSendAppData.Size = new Size(247, 40);
            this.buttonSendAppData.TabIndex = 1;
            this.buttonSendAppData.Text = "Übungsdaten an Hersteller senden";
            this.buttonSendAppData.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonSendAppData.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonSendAppData, "Sendet die Übungsdaten zur Fehleranalyse an den Hersteller.");
            this.buttonSendAppData.UseVisualStyleBackColor = false;
            this.buttonSendAppData.Click += new EventHandler(this.ButtonSendAppData_Click);
            // 
            // buttonExplorerAppData
            // 
            this.buttonExplorerAppData.BackColor = Color.WhiteSmoke;
            this.buttonExplorerAppData.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonExplorerAppData.FlatAppearance.BorderSize = 0;
            this.buttonExplorerAppData.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonExplorerAppData.FlatStyle = FlatStyle.Flat;
            this.buttonExplorerAppData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonExplorerAppData.Image = ((Image)(resources.GetObject("buttonExplorerAppData.Image")));
            this.buttonExplorerAppData.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonExplorerAppData.Location = new Point(13, 34);
            this.buttonExplorerAppData.Name = "buttonExplorerAppData";
            this.buttonExplorerAppData.Size = new Size(247, 40);
            this.buttonExplorerAppData.TabIndex = 0;
            this.buttonExplorerAppData.Text = "Verzeichnis mit den Übungsdaten (AppData.xml) im Explorer öffnen";
            this.buttonExplorerAppData.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonExplorerAppData.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonExplorerAppData, "Öffnet den Explorer mit dem Verzeichnis, dass die \r\nFresh Minder - Anwendungsdaten (AppData.xml) \r\nenthält (z.B. zur Datensicherung)");
            this.buttonExplorerAppData.UseVisualStyleBackColor = false;
            this.buttonExplorerAppData.Click += new EventHandler(this.ButtonExplorerAppData_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.labelStatus.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.ForeColor = Color.Bisque;
            this.labelStatus.Location = new Point(16, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(409, 51);
            this.labelStatus.TabIndex = 8;
            this.labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.SteelBlue;
            this.panel1.Controls.Add(this.labelStatus);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 510);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(609, 51);
            this.panel1.TabIndex = 0;
            // 
            // backgroundWorkerUploadLogfile
            // 
            this.backgroundWorkerUploadLogfile.DoWork += new DoWorkEventHandler(this.BackgroundWorkerUploadLogfile_DoWork);
            this.backgroundWorkerUploadLogfile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorkerUploadLogfile_RunWorkerCompleted);
            // 
            // buttonSoundCheck1
            // 
            this.buttonSoundCheck1.BackColor = Color.WhiteSmoke;
            this.buttonSoundCheck1.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonSoundCheck1.FlatAppearance.BorderSize = 0;
            this.buttonSoundCheck1.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonSoundCheck1.FlatStyle = FlatStyle.Flat;
            this.buttonSoundCheck1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSoundCheck1.Image = ((Image)(resources.GetObject("buttonSoundCheck1.Image")));
            this.buttonSoundCheck1.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck1.Location = new Point(13, 15);
            this.buttonSoundCheck1.Name = "buttonSoundCheck1";
            this.buttonSoundCheck1.Size = new Size(157, 40);
            this.buttonSoundCheck1.TabIndex = 2;
            this.buttonSoundCheck1.Text = "Soundausgabe Test 1";
            this.buttonSoundCheck1.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck1.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonSoundCheck1, "Soundausgabe über die Windows-Schnittstelle");
            this.buttonSoundCheck1.UseVisualStyleBackColor = false;
            this.buttonSoundCheck1.Click += new EventHandler(this.ButtonSoundCheck1_Click);
            // 
            // buttonSoundCheck2
            // 
            this.buttonSoundCheck2.BackColor = Color.WhiteSmoke;
            this.buttonSoundCheck2.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonSoundCheck2.FlatAppearance.BorderSize = 0;
            this.buttonSoundCheck2.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonSoundCheck2.FlatStyle = FlatStyle.Flat;
            this.buttonSoundCheck2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSoundCheck2.Image = ((Image)(resources.GetObject("buttonSoundCheck2.Image")));
            this.buttonSoundCheck2.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck2.Location = new Point(209, 15);
            this.buttonSoundCheck2.Name = "buttonSoundCheck2";
            this.buttonSoundCheck2.Size = new Size(153, 40);
            this.buttonSoundCheck2.TabIndex = 3;
            this.buttonSoundCheck2.Text = "Soundausgabe Test 2";
            this.buttonSoundCheck2.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck2.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonSoundCheck2, "Ausgabe eines Windows Systemsounds");
            this.buttonSoundCheck2.UseVisualStyleBackColor = false;
            this.buttonSoundCheck2.Click += new EventHandler(this.ButtonSoundCheck2_Click);
            // 
            // buttonSoundCheck3
            // 
            this.buttonSoundCheck3.BackColor = Color.WhiteSmoke;
            this.buttonSoundCheck3.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonSoundCheck3.FlatAppearance.BorderSize = 0;
            this.buttonSoundCheck3.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonSoundCheck3.FlatStyle = FlatStyle.Flat;
            this.buttonSoundCheck3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSoundCheck3.Image = ((Image)(resources.GetObject("buttonSoundCheck3.Image")));
            this.buttonSoundCheck3.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck3.Location = new Point(401, 15);
            this.buttonSoundCheck3.Name = "buttonSoundCheck3";
            this.buttonSoundCheck3.Size = new Size(155, 40);
            this.buttonSoundCheck3.TabIndex = 4;
            this.buttonSoundCheck3.Text = "Soundausgabe Test 3";
            this.buttonSoundCheck3.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonSoundCheck3.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonSoundCheck3, "Soundausgabe über die LorroMex Programmschnittstelle");
            this.buttonSoundCheck3.UseVisualStyleBackColor = false;
            this.buttonSoundCheck3.Click += new EventHandler(this.ButtonSoundCheck3_Click);
            // 
            // buttonFernwartung
            // 
            this.buttonFernwartung.BackColor = Color.WhiteSmoke;
            this.buttonFernwartung.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonFernwartung.FlatAppearance.BorderSize = 0;
            this.buttonFernwartung.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonFernwartung.FlatStyle = FlatStyle.Flat;
            this.buttonFernwartung.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonFernwartung.Image = ((Image)(resources.GetObject("buttonFernwartung.Image")));
            this.buttonFernwartung.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonFernwartung.Location = new Point(14, 15);
            this.buttonFernwartung.Name = "buttonFernwartung";
            this.buttonFernwartung.Size = new Size(247, 40);
            this.buttonFernwartung.TabIndex = 2;
            this.buttonFernwartung.Text = "Fernwartung starten";
            this.buttonFernwartung.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonFernwartung.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonFernwartung, "Startet die Fernwartung");
            this.buttonFernwartung.UseVisualStyleBackColor = false;
            this.buttonFernwartung.Click += new EventHandler(this.ButtonFernwartung_Click);
            // 
            // buttonShowSerNum
            // 
            this.buttonShowSerNum.BackColor = Color.WhiteSmoke;
            this.buttonShowSerNum.FlatAppearance.BorderColor = Color.Gainsboro;
            this.buttonShowSerNum.FlatAppearance.BorderSize = 0;
            this.buttonShowSerNum.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.buttonShowSerNum.FlatStyle = FlatStyle.Flat;
            this.buttonShowSerNum.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonShowSerNum.Image = ((Image)(resources.GetObject("buttonShowSerNum.Image")));
            this.buttonShowSerNum.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonShowSerNum.Location = new Point(14, 15);
            this.buttonShowSerNum.Name = "buttonShowSerNum";
            this.buttonShowSerNum.Size = new Size(247, 40);
            this.buttonShowSerNum.TabIndex = 2;
            this.buttonShowSerNum.Text = "Seriennummer anzeigen";
            this.buttonShowSerNum.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonShowSerNum.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.buttonShowSerNum, "Zeigt die Seriennummer an");
            this.buttonShowSerNum.UseVisualStyleBackColor = false;
            this.buttonShowSerNum.Click += new EventHandler(this.ButtonShowSerNum_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.buttonSoundCheck3);
            this.groupBox4.Controls.Add(this.buttonSoundCheck2);
            this.groupBox4.Controls.Add(this.buttonSoundCheck1);
            this.groupBox4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new Point(19, 435);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(571, 61);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Soundausgabe - Test";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.buttonFernwartung);
            this.groupBox5.Location = new Point(314, 368);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(276, 61);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Fernwartung";
            // 
            // folderBrowserAppDataExport
            // 
            this.folderBrowserAppDataExport.Description = "Wählen Sie das Verzeichnis für den Datenexport";
            // 
            // openFileDialogAppData
            // 
            this.openFileDialogAppData.FileName = "AppData.xml";
            this.openFileDialogAppData.Filter = "LorroMex Anwenderdaten|AppData.xml";
            this.openFileDialogAppData.Title = "Wählen Sie die Datei mit den LorroMex #v Anwenderdaten.";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.buttonShowSerNum);
            this.groupBox6.Location = new Point(314, 292);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(276, 61);
            this.groupBox6.TabIndex = 7;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Seriennummer";
            // 
            // WartungForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(609, 561);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "Fm3WartungForm";
            this.ShowIcon = false;
            this.Text = "LorroMex #v";
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
