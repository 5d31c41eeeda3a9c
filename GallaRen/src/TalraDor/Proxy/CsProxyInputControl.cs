/*
 * Edits proxy settings in a user control. LoadFromConfig copies the shared CsProxyConfig.Data into
 * the fields, and SaveToConfig writes them back and can also persist them. FillConfig is the one
 * mapping from fields to a config, used both for saving and for the connection test.
 * UpdateEnabledState runs after construction, after loading and on every checkbox change, so
 * address, port and the authentication box are editable only with the proxy on, and user and
 * password only when authentication is on as well.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalraDor.Proxy
{
    /// <summary>
    /// Eingabe der Proxy-Einstellungen (CsProxyConfig) mit Verbindungstest.
    /// </summary>
    public class CsProxyInputControl : UserControl
    {
        public CsProxyInputControl()
        {
            InitializeComponent();
            // Both checkboxes start unchecked, so this disables every field but the proxy checkbox
            // until settings are loaded.
            UpdateEnabledState();
        }

        /// <summary>
        /// Übernimmt die gespeicherten Einstellungen in die Eingabefelder.
        /// </summary>
        public void LoadFromConfig()
        {
            CsProxyConfig config = CsProxyConfig.Data;
            this.checkBoxUseProxy.Checked = config.UseProxy;
            this.textBoxAddress.Text = config.Address;
            // Clamps the stored port to the control's range of 1 to 65535, because
            // NumericUpDown.Value throws outside Minimum and Maximum; a stored 0 shows as 1, a
            // stored 70000 as 65535.
            this.numericPort.Value = Math.Max(this.numericPort.Minimum, Math.Min(this.numericPort.Maximum, config.Port));
            this.checkBoxUseAuthentication.Checked = config.UseUserAuthentication;
            this.textBoxUser.Text = config.User;
            this.textBoxPwd.Text = config.Pwd;
            // CheckedChanged only fires when a value actually changes, so the enabled state is set
            // explicitly after loading.
            UpdateEnabledState();
        }

        /// <summary>
        /// Schreibt die Eingaben in die Einstellungen; mit save werden sie auch in der Datei gespeichert.
        /// </summary>
        public void SaveToConfig(bool save)
        {
            // Writes into the shared instance, so with save false the new values are still used in
            // memory but not written to the file.
            FillConfig(CsProxyConfig.Data);
            if (save)
            {
                CsProxyConfig.Data.Save();
            }
        }

        private void FillConfig(CsProxyConfig config)
        {
            config.UseProxy = this.checkBoxUseProxy.Checked;
            // Only the address is trimmed; user and password are taken exactly as typed.
            config.Address = this.textBoxAddress.Text.Trim();
            config.Port = (int)this.numericPort.Value;
            config.UseUserAuthentication = this.checkBoxUseAuthentication.Checked;
            config.User = this.textBoxUser.Text;
            config.Pwd = this.textBoxPwd.Text;
        }

        private void UpdateEnabledState()
        {
            bool useProxy = this.checkBoxUseProxy.Checked;
            this.textBoxAddress.Enabled = useProxy;
            this.numericPort.Enabled = useProxy;
            this.checkBoxUseAuthentication.Enabled = useProxy;
            // User and password need both checkboxes ticked; their contents are still written by
            // FillConfig while disabled.
            bool useAuthentication = useProxy && this.checkBoxUseAuthentication.Checked;
            this.textBoxUser.Enabled = useAuthentication;
            this.textBoxPwd.Enabled = useAuthentication;
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledState();
        }

        private void ButtonTest_Click(object sender, EventArgs e)
        {
            // Getestet werden die eingegebenen, noch nicht gespeicherten Werte.
            CsProxyConfig config = new CsProxyConfig();
            // A fresh config keeps an untested entry from changing the shared CsProxyConfig.Data.
            FillConfig(config);
            TalraDorConnectionTestGui.ReportConnectionState(config);
        }

        private void InitializeComponent()
        {
            this.checkBoxUseProxy = new System.Windows.Forms.CheckBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.numericPort = new System.Windows.Forms.NumericUpDown();
            this.checkBoxUseAuthentication = new System.Windows.Forms.CheckBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelPwd = new System.Windows.Forms.Label();
            this.textBoxPwd = new System.Windows.Forms.TextBox();
            this.buttonTest = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxUseProxy
            // 
            this.checkBoxUseProxy.Location = new System.Drawing.Point(13, 10);
            this.checkBoxUseProxy.Name = "checkBoxUseProxy";
            this.checkBoxUseProxy.Size = new System.Drawing.Size(416, 24);
            this.checkBoxUseProxy.TabIndex = 0;
            this.checkBoxUseProxy.Text = "Proxyserver verwenden";
            this.checkBoxUseProxy.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // labelAddress
            // 
            this.labelAddress.Location = new System.Drawing.Point(30, 44);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(90, 20);
            this.labelAddress.TabIndex = 1;
            this.labelAddress.Text = "Adresse:";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(125, 41);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(304, 20);
            this.textBoxAddress.TabIndex = 2;
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(30, 74);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(90, 20);
            this.labelPort.TabIndex = 3;
            this.labelPort.Text = "Port:";
            // 
            // numericPort
            // 
            this.numericPort.Location = new System.Drawing.Point(125, 71);
            this.numericPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericPort.Name = "numericPort";
            this.numericPort.Size = new System.Drawing.Size(80, 20);
            this.numericPort.TabIndex = 4;
            this.numericPort.Value = new decimal(new int[] { 80, 0, 0, 0 });
            // 
            // checkBoxUseAuthentication
            // 
            this.checkBoxUseAuthentication.Location = new System.Drawing.Point(30, 108);
            this.checkBoxUseAuthentication.Name = "checkBoxUseAuthentication";
            this.checkBoxUseAuthentication.Size = new System.Drawing.Size(399, 24);
            this.checkBoxUseAuthentication.TabIndex = 5;
            this.checkBoxUseAuthentication.Text = "Anmeldung am Proxyserver erforderlich";
            this.checkBoxUseAuthentication.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // labelUser
            // 
            this.labelUser.Location = new System.Drawing.Point(47, 142);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(73, 20);
            this.labelUser.TabIndex = 6;
            this.labelUser.Text = "Benutzer:";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new System.Drawing.Point(125, 139);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(304, 20);
            this.textBoxUser.TabIndex = 7;
            // 
            // labelPwd
            // 
            this.labelPwd.Location = new System.Drawing.Point(47, 172);
            this.labelPwd.Name = "labelPwd";
            this.labelPwd.Size = new System.Drawing.Size(73, 20);
            this.labelPwd.TabIndex = 8;
            this.labelPwd.Text = "Kennwort:";
            // 
            // textBoxPwd
            // 
            this.textBoxPwd.Location = new System.Drawing.Point(125, 169);
            this.textBoxPwd.Name = "textBoxPwd";
            this.textBoxPwd.PasswordChar = '*';
            this.textBoxPwd.Size = new System.Drawing.Size(304, 20);
            this.textBoxPwd.TabIndex = 9;
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(260, 212);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(169, 30);
            this.buttonTest.TabIndex = 10;
            this.buttonTest.Text = "&Verbindung testen";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.ButtonTest_Click);
            // 
            // CsProxyInputControl
            // 
            this.Controls.Add(this.checkBoxUseProxy);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.numericPort);
            this.Controls.Add(this.checkBoxUseAuthentication);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.labelPwd);
            this.Controls.Add(this.textBoxPwd);
            this.Controls.Add(this.buttonTest);
            this.Name = "CsProxyInputControl";
            this.Size = new System.Drawing.Size(444, 320);
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region private data

        private System.Windows.Forms.CheckBox checkBoxUseProxy;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.NumericUpDown numericPort;
        private System.Windows.Forms.CheckBox checkBoxUseAuthentication;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.Label labelPwd;
        private System.Windows.Forms.TextBox textBoxPwd;
        private System.Windows.Forms.Button buttonTest;

        #endregion
    }
}
