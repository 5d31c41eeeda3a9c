/*
 * Starts a Server when the window is first shown, then displays license counts, server
 * configuration, per-machine licenses and a filtered message console. The server reports back
 * through the two callbacks passed to Start: ShowMessage queues messages onto the UI thread with
 * BeginInvoke, and UpdateMachineLicenes waits with Invoke while the license list is redrawn. Three
 * timers drive the rest. One removes inactive clients every two minutes, one minimizes the window
 * once two seconds after start, and one refreshes the info tab under the server's lock. Closing by
 * the user needs confirmation while ServerState reports the server available.
 */
using GallaRen.Controls;
using LorroMex.Helper;
using LorroMex.FmServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Text;
using System.Windows.Forms;

namespace LorroMex.FmServer
{
    public class ServerMainForm : Form
    {
        /// <summary>
        /// Created with the form but not started until OnShown, so the callbacks it receives can
        /// already touch fully built controls.
        /// </summary>
        private readonly Server server = new Server();

        /// <summary>
        /// Makes the balloon tip appear on the first minimize only; later minimizes just move the
        /// window to the tray.
        /// </summary>
        private bool alreadyMinimized;

        /// <summary>
        /// Owns the three timers and the notify icon, which is why Dispose disposes it.
        /// </summary>
        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPageConsole;
        private TabPage tabPageStatus;
        private Panel panel4;
        private Label labelTitle;
        private Panel panel3;
        private ListView listViewConsole;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderTime;
        private ColumnHeader columnHeaderMsg;
        private System.Windows.Forms.Timer timerCleaning;
        private Button buttonClearStateBox;
        private CheckBox checkBoxWriteToLog;
        private CheckBox checkBoxFilterError;
        private CheckBox checkBoxFilterHint;
        private CheckBox checkBoxFilterInfo;
        private CheckBox checkBoxFilterDebug;
        private Label label1;
        private Button buttonIntoClipboard;
        private NotifyIcon notifyIcon;
        private System.Windows.Forms.Timer timerMinimize;
        private Label labelDataDir;
        private Label label12;
        private Label labelHostname;
        private Label label10;
        private Label label9;
        private Label labelAvailableLicenses;
        private Label label7;
        private Label labelPortNumber;
        private Label label6;
        private Label labelNumFreeLicences;
        private Label labelNumConnectedClients;
        private Label labelUsedMachineLicenses;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private System.Windows.Forms.Timer timerUpdateInfoTab;
        private TabPage tabPageMachineLicenses;
        private Label labelNumUsedMachineLicenses;
        private Label label15;
        private Button buttonDeleteLicense;
        private Label label8;
        private ListView listViewMachineLicenses;
        private ColumnHeader columnHeaderMachine;
        private ColumnHeader columnHeaderLastUsed;
        private ColumnHeader columnHeaderUsedBy;
        private Label label11;
        private Button buttonClose;
        private Button buttonHandbuch;

        /// <summary>
        /// The designer text of labelTitle starts with " - Lizenz- und Netzwerkdienst", so
        /// prefixing the server name produces the full title; the tray tooltip reuses that result.
        /// </summary>
        public ServerMainForm()
        {
            InitializeComponent();
            Text = Server.ServerName;
            labelTitle.Text = Server.ServerName + labelTitle.Text;
            notifyIcon.Text = labelTitle.Text;
            FmSynchronizer.Init();
        }

        /// <summary>
        /// If Start returns false, Application.Exit only requests shutdown, so ServerState.SetError
        /// still runs. The early return keeps the timers from ever starting against a server that
        /// did not start.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!server.Start(this.ShowMessage, this.UpdateMachineLicenes))
            {
                Application.Exit();
                ServerState.SetError();
                return;
            }
            timerCleaning.Start();
            timerMinimize.Start();
            timerUpdateInfoTab.Start();
            this.ServerConfigToGui();
            this.LicenseInfoToGui();
        }

        /// <summary>
        /// Fills labels on both tabs from the server's counters. For example, NumAvailableLicences
        /// of 5 shows "5-Platz Lizenz". The used-machine count goes to two labels, one per tab.
        /// Restarting the timer here means the next refresh is scheduled only after this one has
        /// finished.
        /// </summary>
        private void LicenseInfoToGui()
        {
            labelAvailableLicenses.Text = server.NumAvailableLicences.ToString() + "-Platz Lizenz";
            labelUsedMachineLicenses.Text = server.NumUsedMachineLicences.ToString();
            labelNumConnectedClients.Text = server.NumConnectedClients.ToString();
            labelNumFreeLicences.Text = server.NumFreeLicenses.ToString();
            labelNumUsedMachineLicenses.Text = server.NumUsedMachineLicences.ToString();
            timerUpdateInfoTab.Start();
        }

        /// <summary>
        /// Called once after a successful start, because port, hostname and data directory are not
        /// refreshed afterwards.
        /// </summary>
        private void ServerConfigToGui()
        {
            labelDataDir.Text = FmGamePath.ApplicationData;
            labelPortNumber.Text = server.ServerConfig.PortNumber.ToString();
            labelHostname.Text = server.ServerConfig.Hostname;
        }

        /// <summary>
        /// Invoke blocks the calling server thread until FillMachineLicenseView has finished
        /// reading the list on the UI thread.
        /// </summary>
        private void UpdateMachineLicenes(List<ComputerLicenseData> licenses)
        {
            Invoke(new Callback(() => FillMachineLicenseView(licenses)));
        }

        /// <summary>
        /// Rebuilds the whole list on every call. The first column holds ComputerId, which
        /// ButtonDeleteLicense_Click later reads back through the item's Text.
        /// </summary>
        private void FillMachineLicenseView(List<ComputerLicenseData> licenses)
        {
            listViewMachineLicenses.SuspendLayout();
            listViewMachineLicenses.Items.Clear();
            foreach (ComputerLicenseData license in licenses)
            {
                ListViewItem item = new ListViewItem(new string[] { license.ComputerId, license.LastConnectionTime.ToShortDateShortTimeString(), license.WindowsUserName });
                listViewMachineLicenses.Items.Add(item);
            }
            listViewMachineLicenses.ResumeLayout();
            listViewMachineLicenses.PerformLayout();
        }

        /// <summary>
        /// BeginInvoke returns immediately, so a server thread reporting a message never waits for
        /// the UI.
        /// </summary>
        private void ShowMessage(ClientService.MessageType type, string msg)
        {
            this.BeginInvoke(new Callback(() => { this.ShowMessageInternal(type, msg); }));
        }

        ///<summary>
        ///Zeigt Nachrichten in der Konsole etc.
        ///</summary>
        private void ShowMessageInternal(ClientService.MessageType type, string msg)
        {
            bool show = false;

            // The type column shows the first letter of the enum name, e.g. Error gives "E". The
            // time is taken when the UI thread handles the message, not when it was sent.
            ListViewItem item = new ListViewItem(new string[] { type.ToString().Substring(0, 1), DateTime.Now.ToLongTimeString(), msg });
            switch (type)
            {
                case ClientService.MessageType.Debug:
                    item.ForeColor = Color.Gray;
                    show = this.checkBoxFilterDebug.Checked;
                    break;
                case ClientService.MessageType.Error:
                    item.ForeColor = Color.Red;
                    show = this.checkBoxFilterError.Checked;
                    break;
                case ClientService.MessageType.Hint:
                    show = this.checkBoxFilterHint.Checked;
                    item.ForeColor = Color.MediumPurple;
                    break;
                case ClientService.MessageType.Info:
                    show = this.checkBoxFilterInfo.Checked;
                    item.ForeColor = Color.Black;
                    break;
            }
            // Message types outside the four cases keep show false and are dropped. Because the
            // log write comes after this return, filtered messages are not logged either.
            if (!show) return;
            // Caps the console: with 251 items, the oldest is removed and the new one added, so
            // the count stays at 251.
            if (this.listViewConsole.Items.Count > 250)
            {
                this.listViewConsole.Items.RemoveAt(0);
            }
            this.listViewConsole.Items.Add(item);
            this.listViewConsole.EnsureVisible(this.listViewConsole.Items.Count - 1);
            if (this.checkBoxWriteToLog.Checked)
            {
                FmLogging.WriteLine(msg);
            }
        }

        /// <summary>
        /// Runs every 120000 ms once OnShown has started the timer.
        /// </summary>
        private void TimerCleaning_Tick(object sender, EventArgs e)
        {
            server.RemoveInactiveClients();
        }

        private void ButtonClearStateBox_Click(object sender, EventArgs e)
        {
            this.listViewConsole.Items.Clear();
        }

        /// <summary>
        /// Copies only the time and message columns, one line each; the type letter is left out. An
        /// empty console leaves the clipboard unchanged.
        /// </summary>
        private void ButtonConsoleIntoClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListViewItem licence in this.listViewConsole.Items)
            {
                sb.AppendFormat("{0} {1}\r\n", licence.SubItems[1].Text, licence.SubItems[2].Text);
            }
            if (sb.Length == 0) return;
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Reverses what ServerMainForm_Resize does on minimize: restores the window, shows it in
        /// the taskbar and hides the tray icon.
        /// </summary>
        private void NotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            notifyIcon.Visible = false;
        }

        private void ServerMainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon.Visible = true;
                ShowInTaskbar = false;
                if (!this.alreadyMinimized)
                {
                    this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                    this.notifyIcon.BalloonTipText = Server.ServerName;
                    this.notifyIcon.ShowBalloonTip(2000, "LorroMex", string.Format("Der {0} \r\nwurde gestartet und minimiert.", this.labelTitle.Text), ToolTipIcon.Info);
                    this.alreadyMinimized = true;
                }
            }
        }

        /// <summary>
        /// One-shot: it stops itself on its first tick, 2000 ms after OnShown. The minimize then
        /// triggers ServerMainForm_Resize, which moves the window to the tray.
        /// </summary>
        private void TimerMinimize_Tick(object sender, EventArgs e)
        {
            this.timerMinimize.Stop();
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Hides the tray icon while closing so it does not stay in the notification area after
        /// exit.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            this.notifyIcon.Visible = false;
        }

        /// <summary>
        /// Stops the timer so ticks cannot pile up while the background thread waits for
        /// server.LockObject. The lock is held across Invoke, so the counters are read in one
        /// consistent state, and LicenseInfoToGui restarts the timer.
        /// </summary>
        private void TimerUpdateInfoTab_Tick(object sender, EventArgs e)
        {
            timerUpdateInfoTab.Stop();
            FmMultithreading.RunInBackground(new Callback(() =>
            {
                lock (server.LockObject)
                    this.Invoke(new Callback(() => LicenseInfoToGui()));
            }), null);
        }

        /// <summary>
        /// MultiSelect is off, so at most one item is selected. Its Text is the ComputerId column.
        /// A false result from RemoveMachineLicense is reported as the workstation still running
        /// the program.
        /// </summary>
        private void ButtonDeleteLicense_Click(object sender, EventArgs e)
        {
            if(listViewMachineLicenses.SelectedItems == null || listViewMachineLicenses.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem selectedLicense = listViewMachineLicenses.SelectedItems[0];
            if(!this.server.RemoveMachineLicense(selectedLicense.Text))
            {
                MessageBox.Show("Die Lizenz kann nicht freigegeben werden, solange LorroMex auf diesem Arbeitsplatz noch läuft.", "LorroMex Lizenz freigeben", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only a user-initiated close asks for confirmation, and only while the server is
        /// available. Answering anything but Yes cancels the close, while other close reasons go
        /// through unasked.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if(ServerState.IsAvailable)
                {
                    if(MessageBox.Show("Den LorroMex-Server wirklich beenden?", "Server beenden", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// buttonClose is also the form's CancelButton, so Escape leads here as well.
        /// </summary>
        private void ButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Looks for the PDF next to the executable and shows an error box if the viewer reports
        /// failure.
        /// </summary>
        private void ButtonHandbuch_Click(object sender, EventArgs e)
        {
            if (!FmPDFViewer.ShowPdf(Path.Combine(Application.StartupPath, "Handbuch LorroMex-Server.pdf")))
            {
                MessageBox.Show("Das Handbuch kann nicht angezeigt werden.", "LorroMex-Server Handbuch", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the Info, Arbeitsplatzlizenzen and Statusmeldungen tabs and sets the timer
        /// intervals (120000, 2000 and 5000 ms). It leaves every timer stopped for OnShown to
        /// start.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerMainForm));
            this.tabControl1 = new TabControl();
            this.tabPageStatus = new TabPage();
            this.label11 = new Label();
            this.labelDataDir = new Label();
            this.label12 = new Label();
            this.labelHostname = new Label();
            this.label10 = new Label();
            this.label9 = new Label();
            this.labelAvailableLicenses = new Label();
            this.label7 = new Label();
            this.labelPortNumber = new Label();
            this.label6 = new Label();
            this.labelNumFreeLicences = new Label();
            this.labelNumConnectedClients = new Label();
            this.labelUsedMachineLicenses = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.tabPageMachineLicenses = new TabPage();
            this.listViewMachineLicenses = new ListView();
            this.columnHeaderMachine = new ColumnHeader();
            this.columnHeaderLastUsed = new ColumnHeader();
            this.columnHeaderUsedBy = new ColumnHeader();
            this.labelNumUsedMachineLicenses = new Label();
            this.label15 = new Label();
            this.buttonDeleteLicense = new Button();
            this.label8 = new Label();
            this.tabPageConsole = new TabPage();
            this.buttonIntoClipboard = new Button();
            this.buttonClearStateBox = new Button();
            this.checkBoxFilterError = new CheckBox();
            this.checkBoxFilterHint = new CheckBox();
            this.checkBoxFilterInfo = new CheckBox();
            this.checkBoxFilterDebug = new CheckBox();
            this.label1 = new Label();
            this.checkBoxWriteToLog = new CheckBox();
            this.listViewConsole = new ListView();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderTime = new ColumnHeader();
            this.columnHeaderMsg = new ColumnHeader();
            this.panel4 = new Panel();
            this.labelTitle = new Label();
            this.panel3 = new Panel();
            this.buttonClose = new Button();
            this.timerCleaning = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon = new NotifyIcon(this.components);
            this.timerMinimize = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateInfoTab = new System.Windows.Forms.Timer(this.components);
            this.buttonHandbuch = new Button();
            this.tabControl1.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.tabPageMachineLicenses.SuspendLayout();
            this.tabPageConsole.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPageStatus);
            this.tabControl1.Controls.Add(this.tabPageMachineLicenses);
            this.tabControl1.Controls.Add(this.tabPageConsole);
            this.tabControl1.Location = new Point(1, 48);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(799, 381);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.label11);
            this.tabPageStatus.Controls.Add(this.labelDataDir);
            this.tabPageStatus.Controls.Add(this.label12);
            this.tabPageStatus.Controls.Add(this.labelHostname);
            this.tabPageStatus.Controls.Add(this.label10);
            this.tabPageStatus.Controls.Add(this.label9);
            this.tabPageStatus.Controls.Add(this.labelAvailableLicenses);
            this.tabPageStatus.Controls.Add(this.label7);
            this.tabPageStatus.Controls.Add(this.labelPortNumber);
            this.tabPageStatus.Controls.Add(this.label6);
            this.tabPageStatus.Controls.Add(this.labelNumFreeLicences);
            this.tabPageStatus.Controls.Add(this.labelNumConnectedClients);
            this.tabPageStatus.Controls.Add(this.labelUsedMachineLicenses);
            this.tabPageStatus.Controls.Add(this.label5);
            this.tabPageStatus.Controls.Add(this.label4);
            this.tabPageStatus.Controls.Add(this.label3);
            this.tabPageStatus.Controls.Add(this.label2);
            this.tabPageStatus.Location = new Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Padding = new Padding(3);
            this.tabPageStatus.Size = new Size(791, 355);
            this.tabPageStatus.TabIndex = 1;
            this.tabPageStatus.Text = "Info";
            this.tabPageStatus.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point);
            this.label11.ForeColor = Color.DimGray;
            this.label11.Location = new Point(610, 70);
            this.label11.Name = "label11";
            this.label11.Size = new Size(154, 177);
            this.label11.TabIndex = 16;
            this.label11.Text = resources.GetString("label11.Text");
            // 
            // labelDataDir
            // 
            this.labelDataDir.BackColor = Color.AliceBlue;
            this.labelDataDir.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelDataDir.ForeColor = Color.DarkSlateGray;
            this.labelDataDir.Location = new Point(141, 304);
            this.labelDataDir.Name = "labelDataDir";
            this.labelDataDir.Size = new Size(642, 20);
            this.labelDataDir.TabIndex = 15;
            this.labelDataDir.Text = "?";
            this.labelDataDir.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.label12.ForeColor = Color.DimGray;
            this.label12.Location = new Point(24, 306);
            this.label12.Name = "label12";
            this.label12.Size = new Size(111, 16);
            this.label12.TabIndex = 14;
            this.label12.Text = "Datenverzeichnis";
            // 
            // labelHostname
            // 
            this.labelHostname.BackColor = Color.AliceBlue;
            this.labelHostname.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelHostname.ForeColor = Color.DarkSlateGray;
            this.labelHostname.Location = new Point(280, 273);
            this.labelHostname.Name = "labelHostname";
            this.labelHostname.Size = new Size(106, 20);
            this.labelHostname.TabIndex = 13;
            this.labelHostname.Text = "localhost";
            this.labelHostname.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.label10.ForeColor = Color.DimGray;
            this.label10.Location = new Point(213, 275);
            this.label10.Name = "label10";
            this.label10.Size = new Size(70, 16);
            this.label10.TabIndex = 12;
            this.label10.Text = "Hostname";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label9.ForeColor = Color.DimGray;
            this.label9.Location = new Point(23, 70);
            this.label9.Name = "label9";
            this.label9.Size = new Size(96, 24);
            this.label9.TabIndex = 11;
            this.label9.Text = "Installation";
            // 
            // labelAvailableLicenses
            // 
            this.labelAvailableLicenses.BackColor = Color.AliceBlue;
            this.labelAvailableLicenses.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelAvailableLicenses.ForeColor = Color.DarkSlateGray;
            this.labelAvailableLicenses.Location = new Point(434, 70);
            this.labelAvailableLicenses.Name = "labelAvailableLicenses";
            this.labelAvailableLicenses.Size = new Size(150, 25);
            this.labelAvailableLicenses.TabIndex = 10;
            this.labelAvailableLicenses.Text = "1-Platz Lizenz";
            this.labelAvailableLicenses.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label7.BackColor = Color.Transparent;
            this.label7.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label7.ForeColor = Color.SteelBlue;
            this.label7.Location = new Point(7, 226);
            this.label7.Name = "label7";
            this.label7.Size = new Size(784, 35);
            this.label7.TabIndex = 9;
            this.label7.Text = "Server-Konfiguration";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelPortNumber
            // 
            this.labelPortNumber.BackColor = Color.AliceBlue;
            this.labelPortNumber.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelPortNumber.ForeColor = Color.DarkSlateGray;
            this.labelPortNumber.Location = new Point(141, 273);
            this.labelPortNumber.Name = "labelPortNumber";
            this.labelPortNumber.Size = new Size(56, 20);
            this.labelPortNumber.TabIndex = 8;
            this.labelPortNumber.Text = "6762";
            this.labelPortNumber.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.label6.ForeColor = Color.DimGray;
            this.label6.Location = new Point(24, 275);
            this.label6.Name = "label6";
            this.label6.Size = new Size(79, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "TCP/IP-Port";
            // 
            // labelNumFreeLicences
            // 
            this.labelNumFreeLicences.BackColor = Color.AliceBlue;
            this.labelNumFreeLicences.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelNumFreeLicences.ForeColor = Color.DarkSlateGray;
            this.labelNumFreeLicences.Location = new Point(434, 160);
            this.labelNumFreeLicences.Name = "labelNumFreeLicences";
            this.labelNumFreeLicences.Size = new Size(150, 25);
            this.labelNumFreeLicences.TabIndex = 6;
            this.labelNumFreeLicences.Text = "0";
            this.labelNumFreeLicences.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelNumConnectedClients
            // 
            this.labelNumConnectedClients.BackColor = Color.AliceBlue;
            this.labelNumConnectedClients.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelNumConnectedClients.ForeColor = Color.DarkSlateGray;
            this.labelNumConnectedClients.Location = new Point(434, 130);
            this.labelNumConnectedClients.Name = "labelNumConnectedClients";
            this.labelNumConnectedClients.Size = new Size(150, 25);
            this.labelNumConnectedClients.TabIndex = 5;
            this.labelNumConnectedClients.Text = "0";
            this.labelNumConnectedClients.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelUsedMachineLicenses
            // 
            this.labelUsedMachineLicenses.BackColor = Color.AliceBlue;
            this.labelUsedMachineLicenses.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelUsedMachineLicenses.ForeColor = Color.DarkSlateGray;
            this.labelUsedMachineLicenses.Location = new Point(434, 100);
            this.labelUsedMachineLicenses.Name = "labelUsedMachineLicenses";
            this.labelUsedMachineLicenses.Size = new Size(150, 25);
            this.labelUsedMachineLicenses.TabIndex = 4;
            this.labelUsedMachineLicenses.Text = "0";
            this.labelUsedMachineLicenses.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label5.ForeColor = Color.DimGray;
            this.label5.Location = new Point(23, 160);
            this.label5.Name = "label5";
            this.label5.Size = new Size(178, 24);
            this.label5.TabIndex = 3;
            this.label5.Text = "Noch freie Lizenzen";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label4.ForeColor = Color.DimGray;
            this.label4.Location = new Point(23, 130);
            this.label4.Name = "label4";
            this.label4.Size = new Size(401, 24);
            this.label4.TabIndex = 2;
            this.label4.Text = "Momentan laufende LorroMex-Programme";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label3.ForeColor = Color.DimGray;
            this.label3.Location = new Point(23, 100);
            this.label3.Name = "label3";
            this.label3.Size = new Size(331, 24);
            this.label3.TabIndex = 1;
            this.label3.Text = "Bisher vergebene Arbeitsplatzlizenzen";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label2.ForeColor = Color.SteelBlue;
            this.label2.Location = new Point(7, 17);
            this.label2.Name = "label2";
            this.label2.Size = new Size(784, 35);
            this.label2.TabIndex = 0;
            this.label2.Text = "Lizenzen";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tabPageMachineLicenses
            // 
            this.tabPageMachineLicenses.Controls.Add(this.listViewMachineLicenses);
            this.tabPageMachineLicenses.Controls.Add(this.labelNumUsedMachineLicenses);
            this.tabPageMachineLicenses.Controls.Add(this.label15);
            this.tabPageMachineLicenses.Controls.Add(this.buttonDeleteLicense);
            this.tabPageMachineLicenses.Controls.Add(this.label8);
            this.tabPageMachineLicenses.Location = new Point(4, 22);
            this.tabPageMachineLicenses.Name = "tabPageMachineLicenses";
            this.tabPageMachineLicenses.Size = new Size(791, 355);
            this.tabPageMachineLicenses.TabIndex = 2;
            this.tabPageMachineLicenses.Text = "Arbeitsplatzlizenzen";
            this.tabPageMachineLicenses.UseVisualStyleBackColor = true;
            // 
            // listViewMachineLicenses
            // 
            this.listViewMachineLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewMachineLicenses.Columns.AddRange(new ColumnHeader[] { this.columnHeaderMachine, this.columnHeaderLastUsed, this.columnHeaderUsedBy });
            this.listViewMachineLicenses.FullRowSelect = true;
            this.listViewMachineLicenses.HideSelection = false;
            this.listViewMachineLicenses.Location = new Point(4, 51);
            this.listViewMachineLicenses.MultiSelect = false;
            this.listViewMachineLicenses.Name = "listViewMachineLicenses";
            this.listViewMachineLicenses.Size = new Size(779, 267);
            this.listViewMachineLicenses.TabIndex = 16;
            this.listViewMachineLicenses.UseCompatibleStateImageBehavior = false;
            this.listViewMachineLicenses.View = View.Details;
            // 
            // columnHeaderMachine
            // 
            this.columnHeaderMachine.Text = "Arbeitsplatz";
            this.columnHeaderMachine.Width = 221;
            // 
            // columnHeaderLastUsed
            // 
            this.columnHeaderLastUsed.Text = "Zuletzt verwendet";
            this.columnHeaderLastUsed.TextAlign = HorizontalAlignment.Center;
            this.columnHeaderLastUsed.Width = 272;
            // 
            // columnHeaderUsedBy
            // 
            this.columnHeaderUsedBy.Text = "Von";
            this.columnHeaderUsedBy.Width = 224;
            // 
            // labelNumUsedMachineLicenses
            // 
            this.labelNumUsedMachineLicenses.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelNumUsedMachineLicenses.BackColor = Color.AliceBlue;
            this.labelNumUsedMachineLicenses.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelNumUsedMachineLicenses.ForeColor = Color.DarkSlateGray;
            this.labelNumUsedMachineLicenses.Location = new Point(124, 325);
            this.labelNumUsedMachineLicenses.Name = "labelNumUsedMachineLicenses";
            this.labelNumUsedMachineLicenses.Size = new Size(42, 20);
            this.labelNumUsedMachineLicenses.TabIndex = 15;
            this.labelNumUsedMachineLicenses.Text = "20";
            this.labelNumUsedMachineLicenses.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label15.AutoSize = true;
            this.label15.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.label15.ForeColor = Color.DimGray;
            this.label15.Location = new Point(7, 327);
            this.label15.Name = "label15";
            this.label15.Size = new Size(114, 16);
            this.label15.TabIndex = 14;
            this.label15.Text = "Bereits vergeben:";
            // 
            // buttonDeleteLicense
            // 
            this.buttonDeleteLicense.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonDeleteLicense.Location = new Point(613, 324);
            this.buttonDeleteLicense.Name = "buttonDeleteLicense";
            this.buttonDeleteLicense.Size = new Size(170, 23);
            this.buttonDeleteLicense.TabIndex = 9;
            this.buttonDeleteLicense.Text = "Ausgewählte Lizenz &freigeben";
            this.buttonDeleteLicense.UseVisualStyleBackColor = true;
            this.buttonDeleteLicense.Click += new EventHandler(this.ButtonDeleteLicense_Click);
            // 
            // label8
            // 
            this.label8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label8.BackColor = Color.Transparent;
            this.label8.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.label8.ForeColor = Color.SteelBlue;
            this.label8.Location = new Point(3, 12);
            this.label8.Name = "label8";
            this.label8.Size = new Size(784, 35);
            this.label8.TabIndex = 1;
            this.label8.Text = "Registrierte Arbeitsplatzlizenzen";
            this.label8.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tabPageConsole
            // 
            this.tabPageConsole.Controls.Add(this.buttonIntoClipboard);
            this.tabPageConsole.Controls.Add(this.buttonClearStateBox);
            this.tabPageConsole.Controls.Add(this.checkBoxFilterError);
            this.tabPageConsole.Controls.Add(this.checkBoxFilterHint);
            this.tabPageConsole.Controls.Add(this.checkBoxFilterInfo);
            this.tabPageConsole.Controls.Add(this.checkBoxFilterDebug);
            this.tabPageConsole.Controls.Add(this.label1);
            this.tabPageConsole.Controls.Add(this.checkBoxWriteToLog);
            this.tabPageConsole.Controls.Add(this.listViewConsole);
            this.tabPageConsole.Location = new Point(4, 22);
            this.tabPageConsole.Name = "tabPageConsole";
            this.tabPageConsole.Padding = new Padding(3);
            this.tabPageConsole.Size = new Size(791, 355);
            this.tabPageConsole.TabIndex = 0;
            this.tabPageConsole.Text = "Statusmeldungen";
            this.tabPageConsole.UseVisualStyleBackColor = true;
            // 
            // buttonIntoClipboard
            // 
            this.buttonIntoClipboard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonIntoClipboard.Location = new Point(554, 324);
            this.buttonIntoClipboard.Name = "buttonIntoClipboard";
            this.buttonIntoClipboard.Size = new Size(108, 23);
            this.buttonIntoClipboard.TabIndex = 8;
            this.buttonIntoClipboard.Text = "In &Zwischenablage";
            this.buttonIntoClipboard.UseVisualStyleBackColor = true;
            this.buttonIntoClipboard.Click += new EventHandler(this.ButtonConsoleIntoClipboard_Click);
            // 
            // buttonClearStateBox
            // 
            this.buttonClearStateBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClearStateBox.Location = new Point(676, 324);
            this.buttonClearStateBox.Name = "buttonClearStateBox";
            this.buttonClearStateBox.Size = new Size(108, 23);
            this.buttonClearStateBox.TabIndex = 1;
            this.buttonClearStateBox.Text = "Liste &leeren";
            this.buttonClearStateBox.UseVisualStyleBackColor = true;
            this.buttonClearStateBox.Click += new EventHandler(this.ButtonClearStateBox_Click);
            // 
            // checkBoxFilterError
            // 
            this.checkBoxFilterError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxFilterError.AutoSize = true;
            this.checkBoxFilterError.Checked = true;
            this.checkBoxFilterError.CheckState = CheckState.Checked;
            this.checkBoxFilterError.Location = new Point(469, 328);
            this.checkBoxFilterError.Name = "checkBoxFilterError";
            this.checkBoxFilterError.Size = new Size(55, 17);
            this.checkBoxFilterError.TabIndex = 7;
            this.checkBoxFilterError.Text = "Fehler";
            this.checkBoxFilterError.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterHint
            // 
            this.checkBoxFilterHint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxFilterHint.AutoSize = true;
            this.checkBoxFilterHint.Checked = true;
            this.checkBoxFilterHint.CheckState = CheckState.Checked;
            this.checkBoxFilterHint.Location = new Point(396, 328);
            this.checkBoxFilterHint.Name = "checkBoxFilterHint";
            this.checkBoxFilterHint.Size = new Size(69, 17);
            this.checkBoxFilterHint.TabIndex = 6;
            this.checkBoxFilterHint.Text = "Hinweise";
            this.checkBoxFilterHint.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterInfo
            // 
            this.checkBoxFilterInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxFilterInfo.AutoSize = true;
            this.checkBoxFilterInfo.Checked = true;
            this.checkBoxFilterInfo.CheckState = CheckState.Checked;
            this.checkBoxFilterInfo.Location = new Point(343, 328);
            this.checkBoxFilterInfo.Name = "checkBoxFilterInfo";
            this.checkBoxFilterInfo.Size = new Size(49, 17);
            this.checkBoxFilterInfo.TabIndex = 5;
            this.checkBoxFilterInfo.Text = "Infos";
            this.checkBoxFilterInfo.UseVisualStyleBackColor = true;
            // 
            // checkBoxFilterDebug
            // 
            this.checkBoxFilterDebug.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxFilterDebug.AutoSize = true;
            this.checkBoxFilterDebug.Location = new Point(281, 328);
            this.checkBoxFilterDebug.Name = "checkBoxFilterDebug";
            this.checkBoxFilterDebug.Size = new Size(58, 17);
            this.checkBoxFilterDebug.TabIndex = 4;
            this.checkBoxFilterDebug.Text = "Debug";
            this.checkBoxFilterDebug.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(142, 329);
            this.label1.Name = "label1";
            this.label1.Size = new Size(133, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Anzuzeigende Meldungen:";
            // 
            // checkBoxWriteToLog
            // 
            this.checkBoxWriteToLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxWriteToLog.AutoSize = true;
            this.checkBoxWriteToLog.Location = new Point(6, 328);
            this.checkBoxWriteToLog.Name = "checkBoxWriteToLog";
            this.checkBoxWriteToLog.Size = new Size(123, 17);
            this.checkBoxWriteToLog.TabIndex = 2;
            this.checkBoxWriteToLog.Text = "Ins Logfile schreiben";
            this.checkBoxWriteToLog.UseVisualStyleBackColor = true;
            // 
            // listViewConsole
            // 
            this.listViewConsole.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewConsole.BorderStyle = BorderStyle.None;
            this.listViewConsole.CausesValidation = false;
            this.listViewConsole.Columns.AddRange(new ColumnHeader[] { this.columnHeaderType, this.columnHeaderTime, this.columnHeaderMsg });
            this.listViewConsole.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewConsole.Location = new Point(3, 3);
            this.listViewConsole.MultiSelect = false;
            this.listViewConsole.Name = "listViewConsole";
            this.listViewConsole.Size = new Size(785, 314);
            this.listViewConsole.TabIndex = 0;
            this.listViewConsole.UseCompatibleStateImageBehavior = false;
            this.listViewConsole.View = View.Details;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "";
            this.columnHeaderType.Width = 25;
            // 
            // columnHeaderTime
            // 
            this.columnHeaderTime.Text = "";
            // 
            // columnHeaderMsg
            // 
            this.columnHeaderMsg.Text = "Ereignis";
            this.columnHeaderMsg.Width = 1000;
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.SteelBlue;
            this.panel4.Controls.Add(this.labelTitle);
            this.panel4.Dock = DockStyle.Top;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(800, 42);
            this.panel4.TabIndex = 17;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelTitle.ForeColor = Color.Gainsboro;
            this.labelTitle.Location = new Point(10, 5);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(639, 32);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = " - Lizenz- und Netzwerkdienst";
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.BackColor = Color.SteelBlue;
            this.panel3.Controls.Add(this.buttonHandbuch);
            this.panel3.Controls.Add(this.buttonClose);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 435);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(800, 41);
            this.panel3.TabIndex = 18;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(680, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(108, 35);
            this.buttonClose.TabIndex = 10;
            this.buttonClose.Text = "Programm beenden";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.ButtonClose_Click);
            // 
            // timerCleaning
            // 
            this.timerCleaning.Interval = 120000;
            this.timerCleaning.Tick += new EventHandler(this.TimerCleaning_Tick);
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            this.notifyIcon.Icon = (Icon)resources.GetObject("notifyIcon.Icon");
            this.notifyIcon.Text = "notifyIcon";
            this.notifyIcon.MouseDoubleClick += new MouseEventHandler(this.NotifyIcon_MouseDoubleClick);
            // 
            // timerMinimize
            // 
            this.timerMinimize.Interval = 2000;
            this.timerMinimize.Tick += new EventHandler(this.TimerMinimize_Tick);
            // 
            // timerUpdateInfoTab
            // 
            this.timerUpdateInfoTab.Interval = 5000;
            this.timerUpdateInfoTab.Tick += new EventHandler(this.TimerUpdateInfoTab_Tick);
            // 
            // buttonHandbuch
            // 
            this.buttonHandbuch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonHandbuch.DialogResult = DialogResult.Cancel;
            this.buttonHandbuch.Location = new Point(18, 3);
            this.buttonHandbuch.Name = "buttonHandbuch";
            this.buttonHandbuch.Size = new Size(108, 35);
            this.buttonHandbuch.TabIndex = 11;
            this.buttonHandbuch.Text = "&Handbuch";
            this.buttonHandbuch.UseVisualStyleBackColor = true;
            this.buttonHandbuch.Click += new EventHandler(this.ButtonHandbuch_Click);
            // 
            // ServerMainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(800, 476);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.tabControl1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "ServerMainForm";
            this.Text = "FMServer";
            this.Resize += new EventHandler(this.ServerMainForm_Resize);
            this.tabControl1.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageStatus.PerformLayout();
            this.tabPageMachineLicenses.ResumeLayout(false);
            this.tabPageMachineLicenses.PerformLayout();
            this.tabPageConsole.ResumeLayout(false);
            this.tabPageConsole.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
