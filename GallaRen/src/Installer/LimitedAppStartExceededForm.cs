/*
 * A fixed-size notice that the demo has run out: the constructor builds the controls, then passes
 * title, caption and message to AppConfig.ReplaceAppName, which must run after InitializeComponent
 * because the labels only exist from then on.
 */
using System.Drawing;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using LorroMex;

namespace Installer
{
    /// <summary>
    /// Meldet, dass die Demoversion abgelaufen ist (Testzeitraum oder Zahl der Programmstarts); der Start endet danach.
    /// </summary>
    public class LimitedAppStartExceededForm : GallaRenForm
    {
        private Button buttonOk;
        private Label labelTitle;
        private Panel panel2;
        private Label label1;
        private Label labelPlatzhalter;
        private Label labelText;

        public LimitedAppStartExceededForm()
        {
            InitializeComponent();
            AppConfig.ReplaceAppName(this.labelTitle);
            AppConfig.ReplaceAppName(this);
            AppConfig.ReplaceAppName(this.labelText);
        }

        /// <summary>
        /// buttonOk is both AcceptButton and CancelButton, so Enter and Escape each click it and
        /// the dialog always ends with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new Button();
            this.labelTitle = new Label();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.labelPlatzhalter = new Label();
            this.labelText = new Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonOk.Location = new Point(451, 326);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(106, 38);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "&Schließen";
            this.buttonOk.UseVisualStyleBackColor = true;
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
            this.label1.Text = "Demoversion";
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
            // labelText
            // 
            this.labelText.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelText.ForeColor = Color.SteelBlue;
            this.labelText.Location = new Point(40, 140);
            this.labelText.Name = "labelText";
            this.labelText.Size = new Size(505, 160);
            this.labelText.TabIndex = 11;
            this.labelText.Text = "Die Demoversion von #AppName ist abgelaufen.\r\n\r\nFür den weiteren Betrieb benötigen Sie eine Vollversion bzw. eine Seriennummer. Bitte wenden Sie sich hierfür an den LorroMex-Vertrieb.";
            // 
            // LimitedAppStartExceededForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.WhiteSmoke;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(585, 385);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonOk);
            this.CreateSpeechCollectionAndExplanation = false;
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LimitedAppStartExceededForm";
            this.Text = "LorroMex";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
