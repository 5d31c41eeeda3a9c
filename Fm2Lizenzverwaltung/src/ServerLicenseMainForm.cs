/*
 * Shows the license counts reported by the server and the list of machine licenses, and lets the
 * user release the selected one. OnLoad opens the connection and does a first refresh, and the
 * five-second timer starts only if both succeed. Each timer tick and each release then calls
 * RefreshFromServer, which rebuilds the list and keeps the chosen computer selected. A failed
 * refresh at any of these points closes the form, and OnFormClosed stops the timer on every close
 * path.
 */
using LorroMex.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Lizenzverwaltung: zeigt den Zustand des laufenden LorroMex-Servers und die vergebenen
    /// Arbeitsplatzlizenzen und gibt eine ausgewählte Lizenz frei.
    /// </summary>
    public class ServerLicenseMainForm : Form
    {
        /// <summary>
        /// Owns timerRefresh, which is created with this container, so Dispose releases the timer
        /// together with the form.
        /// </summary>
        private IContainer components;
        private Panel panelTitle;
        private Label labelTitle;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label labelAvailableLicenses;
        private Label labelNumFreeLicences;
        private Label labelUsedMachineLicenses;
        private Label labelNumRunningApps;
        private ListView listViewMachineLicenses;
        private ColumnHeader columnHeaderMachine;
        private ColumnHeader columnHeaderLastUsed;
        private ColumnHeader columnHeaderUsedBy;
        private Button buttonDeleteLicense;
        private Button buttonClose;
        private Timer timerRefresh;

        public ServerLicenseMainForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // ohne Verbindung zum Server gibt es nichts zu verwalten
            if (!ServerCommunication.Init() || !RefreshFromServer())
            {
                // Closing here happens before timerRefresh.Start, so a form that could not reach
                // the server never gets a Tick.
                Close();
                return;
            }
            // The interval is 5000 ms (set in InitializeComponent), so the display is refreshed
            // every five seconds from here on.
            timerRefresh.Start();
        }

        /// <summary>
        /// Holt Zustand und Arbeitsplatzlizenzen vom Server
        /// </summary>
        /// <returns>false, wenn der Server nicht erreichbar ist</returns>
        private bool RefreshFromServer()
        {
            FmServerState state = ServerCommunication.GetServerState();
            // Both queries must succeed before any label or list item changes; a null from either
            // keeps the previous display and returns false, which every caller treats as a lost
            // server.
            if (state == null)
            {
                return false;
            }
            List<ComputerLicenseData> licenses = ServerCommunication.GetComputerLicensesState();
            if (licenses == null)
            {
                return false;
            }

            labelAvailableLicenses.Text = state.NumAvailableLicenses.ToString();
            labelNumFreeLicences.Text = state.NumFreeLicenses.ToString();
            labelUsedMachineLicenses.Text = state.NumUsedMachineLicenses.ToString();
            labelNumRunningApps.Text = state.NumRunningApps.ToString();

            // Auswahl über die Aktualisierung hinweg behalten
            string selectedId = listViewMachineLicenses.SelectedItems.Count > 0 ? listViewMachineLicenses.SelectedItems[0].Text : null;
            // BeginUpdate/EndUpdate hold back redrawing while the list is cleared and refilled, so
            // a refresh repaints once rather than once per item.
            listViewMachineLicenses.BeginUpdate();
            listViewMachineLicenses.Items.Clear();
            foreach (ComputerLicenseData license in licenses)
            {
                // ComputerId muss die erste Spalte bleiben, ButtonDeleteLicense_Click gibt item.Text frei
                ListViewItem item = new ListViewItem(new string[] { license.ComputerId, license.LastConnectionTime.ToShortDateShortTimeString(), license.WindowsUserName });
                listViewMachineLicenses.Items.Add(item);
                // The selection is restored by matching ComputerId with the remembered
                // first-column text; if that computer is gone, e.g. just released, nothing is
                // selected afterwards and the release button does nothing until a new row is
                // chosen.
                item.Selected = license.ComputerId == selectedId;
            }
            listViewMachineLicenses.EndUpdate();
            return true;
        }

        private void TimerRefresh_Tick(object sender, EventArgs e)
        {
            if (!RefreshFromServer())
            {
                // The timer is stopped before Close so no further Tick queries the server while
                // the form shuts down.
                timerRefresh.Stop();
                Close();
            }
        }

        private void ButtonDeleteLicense_Click(object sender, EventArgs e)
        {
            if (listViewMachineLicenses.SelectedItems.Count == 0)
            {
                return;
            }
            // The first column holds ComputerId, so item.Text is the id to release; the refresh
            // right after shows the list as the server now reports it.
            ServerCommunication.RemoveMachineLicense(listViewMachineLicenses.SelectedItems[0].Text);
            if (!RefreshFromServer())
            {
                Close();
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopping here covers every way the form closes: the Close button, Escape via
            // CancelButton, and the Close calls after a failed refresh.
            timerRefresh.Stop();
            base.OnFormClosed(e);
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

        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelTitle = new Panel();
            this.labelTitle = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.labelAvailableLicenses = new Label();
            this.labelNumFreeLicences = new Label();
            this.labelUsedMachineLicenses = new Label();
            this.labelNumRunningApps = new Label();
            this.listViewMachineLicenses = new ListView();
            this.columnHeaderMachine = new ColumnHeader();
            this.columnHeaderLastUsed = new ColumnHeader();
            this.columnHeaderUsedBy = new ColumnHeader();
            this.buttonDeleteLicense = new Button();
            this.buttonClose = new Button();
            this.timerRefresh = new Timer(this.components);
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = Color.SteelBlue;
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Dock = DockStyle.Top;
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new Size(600, 42);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelTitle.ForeColor = Color.Gainsboro;
            this.labelTitle.Location = new Point(10, 5);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(580, 32);
            this.labelTitle.Text = "LorroMex-Server - Lizenzverwaltung";
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 55);
            this.label1.Name = "label1";
            this.label1.Text = "Erworbene Lizenzen:";
            // 
            // labelAvailableLicenses
            // 
            this.labelAvailableLicenses.Location = new Point(200, 55);
            this.labelAvailableLicenses.Name = "labelAvailableLicenses";
            this.labelAvailableLicenses.Size = new Size(60, 16);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 75);
            this.label2.Name = "label2";
            this.label2.Text = "Freie Lizenzen:";
            // 
            // labelNumFreeLicences
            // 
            this.labelNumFreeLicences.Location = new Point(200, 75);
            this.labelNumFreeLicences.Name = "labelNumFreeLicences";
            this.labelNumFreeLicences.Size = new Size(60, 16);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(300, 55);
            this.label3.Name = "label3";
            this.label3.Text = "Vergebene Arbeitsplatzlizenzen:";
            // 
            // labelUsedMachineLicenses
            // 
            this.labelUsedMachineLicenses.Location = new Point(500, 55);
            this.labelUsedMachineLicenses.Name = "labelUsedMachineLicenses";
            this.labelUsedMachineLicenses.Size = new Size(60, 16);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(300, 75);
            this.label4.Name = "label4";
            this.label4.Text = "Laufende Programme:";
            // 
            // labelNumRunningApps
            // 
            this.labelNumRunningApps.Location = new Point(500, 75);
            this.labelNumRunningApps.Name = "labelNumRunningApps";
            this.labelNumRunningApps.Size = new Size(60, 16);
            // 
            // listViewMachineLicenses
            // 
            this.listViewMachineLicenses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewMachineLicenses.Columns.AddRange(new ColumnHeader[] { this.columnHeaderMachine, this.columnHeaderLastUsed, this.columnHeaderUsedBy });
            this.listViewMachineLicenses.FullRowSelect = true;
            this.listViewMachineLicenses.HideSelection = false;
            this.listViewMachineLicenses.Location = new Point(12, 100);
            this.listViewMachineLicenses.MultiSelect = false;
            this.listViewMachineLicenses.Name = "listViewMachineLicenses";
            this.listViewMachineLicenses.Size = new Size(576, 250);
            this.listViewMachineLicenses.View = View.Details;
            // 
            // columnHeaderMachine
            // 
            this.columnHeaderMachine.Text = "Computer";
            this.columnHeaderMachine.Width = 250;
            // 
            // columnHeaderLastUsed
            // 
            this.columnHeaderLastUsed.Text = "Letzte Verbindung";
            this.columnHeaderLastUsed.Width = 150;
            // 
            // columnHeaderUsedBy
            // 
            this.columnHeaderUsedBy.Text = "Windows-Anwender";
            this.columnHeaderUsedBy.Width = 150;
            // 
            // buttonDeleteLicense
            // 
            this.buttonDeleteLicense.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonDeleteLicense.Location = new Point(12, 362);
            this.buttonDeleteLicense.Name = "buttonDeleteLicense";
            this.buttonDeleteLicense.Size = new Size(170, 23);
            this.buttonDeleteLicense.Text = "Ausgewählte Lizenz &freigeben";
            this.buttonDeleteLicense.Click += new EventHandler(this.ButtonDeleteLicense_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(480, 362);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(108, 23);
            this.buttonClose.Text = "&Schließen";
            this.buttonClose.Click += new EventHandler(this.ButtonClose_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 5000;
            this.timerRefresh.Tick += new EventHandler(this.TimerRefresh_Tick);
            // 
            // ServerLicenseMainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(600, 397);
            this.Controls.Add(this.listViewMachineLicenses);
            this.Controls.Add(this.buttonDeleteLicense);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelNumRunningApps);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelUsedMachineLicenses);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNumFreeLicences);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelAvailableLicenses);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelTitle);
            this.Name = "ServerLicenseMainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LorroMex Lizenzverwaltung";
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
