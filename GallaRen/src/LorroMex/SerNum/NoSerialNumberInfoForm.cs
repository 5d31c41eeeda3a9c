/*
 * Modal notice that no serial number is present: it shows the app name and the computer ID and
 * offers either to close or to start activation. Show creates the form, blocks in ShowDialog and
 * disposes it afterward.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Security;

namespace LorroMex.SerNum
{
    public class NoSerialNumberInfoForm : GallaRenForm
    {
        private IContainer components;
        private Button buttonCancel;
        private Label labelTitle;
        private Panel panel2;
        private Label labelActivateTitel;
        private Label label1;
        private Label labelPlatzhalter;
        private Button buttonChangeSerNum;
        private ToolTip toolTip1;
        private Label labelMachineId;

        public NoSerialNumberInfoForm()
        {
            InitializeComponent();
            AppConfig.ReplaceAppName(this.labelTitle);
            AppConfig.ReplaceAppName(this);
            // Fills the lower-left label with the computer ID.
            this.labelMachineId.Text = CsComputerId.ID;
        }

        private void ButtonCancel_Click(Object sender, EventArgs e)
        {
            base.Close();
        }

        private void ButtonChangeSerNum_Click(Object sender, EventArgs e)
        {
            // Activation is started first; the dialog closes only after StartAktivierung returns.
            FmFreischaltung.StartAktivierung();
            base.Close();
        }

        public static void Show()
        {
            var form = new NoSerialNumberInfoForm();
            form.ShowDialog();
            form.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NoSerialNumberInfoForm));
            this.buttonCancel = new Button();
            this.labelTitle = new Label();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.labelPlatzhalter = new Label();
            this.labelActivateTitel = new Label();
            this.buttonChangeSerNum = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.labelMachineId = new Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.OK;
            this.buttonCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonCancel.Location = new Point(451, 326);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(106, 38);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Schließen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Dock = DockStyle.Left;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelTitle.ForeColor = Color.SteelBlue;
            this.labelTitle.Location = new Point(0, 53);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new Padding(10, 0, 0, 30);
            this.labelTitle.Size = new Size(236, 63);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = "LorroMex #v";
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.labelTitle);
            this.panel2.Controls.Add(this.labelPlatzhalter);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(585, 104);
            this.panel2.TabIndex = 24;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Dock = DockStyle.Left;
            this.label1.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.Gray;
            this.label1.Location = new Point(236, 53);
            this.label1.Name = "label1";
            this.label1.Padding = new Padding(0, 0, 0, 30);
            this.label1.Size = new Size(207, 63);
            this.label1.TabIndex = 9;
            this.label1.Text = "Seriennummer";
            this.label1.TextAlign = ContentAlignment.BottomLeft;
            // 
            // labelPlatzhalter
            // 
            this.labelPlatzhalter.Dock = DockStyle.Top;
            this.labelPlatzhalter.Location = new Point(0, 0);
            this.labelPlatzhalter.Name = "labelPlatzhalter";
            this.labelPlatzhalter.Size = new Size(585, 53);
            this.labelPlatzhalter.TabIndex = 10;
            // 
            // labelActivateTitel
            // 
            this.labelActivateTitel.AutoSize = true;
            this.labelActivateTitel.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelActivateTitel.ForeColor = Color.SteelBlue;
            this.labelActivateTitel.Location = new Point(107, 182);
            this.labelActivateTitel.Name = "labelActivateTitel";
            this.labelActivateTitel.Size = new Size(370, 50);
            this.labelActivateTitel.TabIndex = 10;
            this.labelActivateTitel.Text = "Es ist keine Seriennummer vorhanden.\r\nDas Programm wurde noch nicht aktiviert.";
            // 
            // buttonChangeSerNum
            // 
            this.buttonChangeSerNum.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonChangeSerNum.DialogResult = DialogResult.OK;
            this.buttonChangeSerNum.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonChangeSerNum.Location = new Point(226, 326);
            this.buttonChangeSerNum.Name = "buttonChangeSerNum";
            this.buttonChangeSerNum.Size = new Size(204, 38);
            this.buttonChangeSerNum.TabIndex = 28;
            this.buttonChangeSerNum.Text = "Seriennummer &eingeben";
            this.toolTip1.SetToolTip(this.buttonChangeSerNum, "Eine andere Seriennummer eingeben");
            this.buttonChangeSerNum.UseVisualStyleBackColor = true;
            this.buttonChangeSerNum.Click += new EventHandler(this.ButtonChangeSerNum_Click);
            // 
            // labelMachineId
            // 
            this.labelMachineId.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelMachineId.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelMachineId.ForeColor = Color.SlateGray;
            this.labelMachineId.Location = new Point(12, 334);
            this.labelMachineId.Name = "labelMachineId";
            this.labelMachineId.Size = new Size(208, 23);
            this.labelMachineId.TabIndex = 30;
            this.labelMachineId.Text = "labelMachineId";
            this.labelMachineId.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // NoSerialNumberInfoForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.WhiteSmoke;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(585, 385);
            this.Controls.Add(this.labelMachineId);
            this.Controls.Add(this.buttonChangeSerNum);
            this.Controls.Add(this.labelActivateTitel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonCancel);
            this.CreateSpeechCollectionAndExplanation = false;
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "NoSerialNumberInfoForm";
            this.Text = "LorroMex";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
