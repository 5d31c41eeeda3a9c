/*
 * Modal dialog for editing the proxy settings: the constructor fills the embedded proxy input
 * control from the stored configuration, and the close button writes the control's values back
 * before closing the form.
 */
using System;
using GallaRen.Controls;

namespace RenreVio
{
    public class CsProxyInputForm : CsPopupDlg
    {
        /// <summary>
        /// Shows the dialog modally and disposes it once ShowDialog returns, so each call works on
        /// a new form.
        /// </summary>
        public static void ShowProxyConfig()
        {
            CsProxyInputForm form = new CsProxyInputForm();
            form.ShowDialog();
            form.Dispose();
        }

        public CsProxyInputForm()
        {
            InitializeComponent();
            this.proxyInputControl.LoadFromConfig();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.proxyInputControl.SaveToConfig(true);

            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SetChildIndex(…, 0) runs in sequence, moving each control to the front in turn, so the
        /// close button, set last, ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsProxyInputForm));
            this.csLine1 = new GallaRen.Controls.CsLine();
            this.buttonClose = new GallaRen.Controls.CsStdButton(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.csLine2 = new GallaRen.Controls.CsLine();
            this.proxyInputControl = new TalraDor.Proxy.CsProxyInputControl();
            this.SuspendLayout();

            // 
            // csLine2
            // 
            this.csLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.csLine2.Location = new System.Drawing.Point(10, 151);
            this.csLine2.Name = "csLine2";
            this.csLine2.Size = new System.Drawing.Size(423, 1);
            this.csLine2.TabIndex = 8;

            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(13, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(416, 98);
            this.label1.TabIndex = 7;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // csLine1
            // 
            this.csLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.csLine1.Location = new System.Drawing.Point(10, 484);
            this.csLine1.Name = "csLine1";
            this.csLine1.Size = new System.Drawing.Size(423, 1);
            this.csLine1.TabIndex = 3;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.BackColor = System.Drawing.Color.Transparent;
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClose.Location = new System.Drawing.Point(260, 493);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(169, 47);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "&Schließen";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // proxyInputControl
            // 
            this.proxyInputControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.proxyInputControl.BackColor = System.Drawing.Color.Transparent;
            this.proxyInputControl.Location = new System.Drawing.Point(0, 158);
            this.proxyInputControl.Name = "proxyInputControl";
            this.proxyInputControl.Size = new System.Drawing.Size(444, 320);
            this.proxyInputControl.TabIndex = 0;
            // 
            // CsProxyInputForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(444, 546);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.csLine2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.proxyInputControl);
            this.Controls.Add(this.csLine1);
            this.CreateSpeechCollectionAndExplanation = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.HeaderText = "Proxyserver - Einstellungen";
            this.Name = "CsProxyInputForm";
            this.Controls.SetChildIndex(this.csLine1, 0);
            this.Controls.SetChildIndex(this.proxyInputControl, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.csLine2, 0);
            this.Controls.SetChildIndex(this.buttonClose, 0);

            this.ResumeLayout(false);
        }

        #region private data

        private GallaRen.Controls.CsLine csLine1;
        private GallaRen.Controls.CsStdButton buttonClose;
        private TalraDor.Proxy.CsProxyInputControl proxyInputControl;
        private System.Windows.Forms.Label label1;
        private GallaRen.Controls.CsLine csLine2;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
