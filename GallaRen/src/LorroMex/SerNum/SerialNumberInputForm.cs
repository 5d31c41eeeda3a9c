using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;

namespace LorroMex.SerNum {
	/// <summary>
	/// Dialog zur Aktivierung mit einer Seriennummer: sie wird offline und online geprüft und erst
	/// dann in die Lizenz geschrieben und gespeichert.
	/// </summary>
	public class SerialNumberInputForm : GallaRenForm {
		private readonly LorroMexLicense license;

		#region OnBild C O N S T R U C T O R

		public SerialNumberInputForm(LorroMexLicense license) {
			this.license = license;
			InitializeComponent();
			AppConfig.ReplaceAppName(labelTitle);
			AppConfig.ReplaceAppName(this);
			serNumInputControl.LicenseToCheckWith = license;
		}

		#endregion OnBild C O N S T R U C T O R

		/// <summary>
		/// The designer starts the button disabled, so Activate stays unusable until the control
		/// reports a complete number.
		/// </summary>
		private void SerNumInputControl_CompletedStateChanged(bool isCompleted) {
			buttonActivate.Enabled = isCompleted;
		}

		private void ButtonActivate_Click(object sender, EventArgs e) {
			string serNum = serNumInputControl.SerNumLongText;
			// errorText is filled by whichever check fails. Because || short-circuits, the online
			// check runs only after the offline check has passed.
			string errorText = null;
			// Die Seriennummer wird nur gespeichert, wenn beide Prüfungen sie annehmen; sonst bleibt
			// der Dialog zur Korrektur offen.
			if (!FmSerNumOfflineCheck.Check(serNum, license, ref errorText) || !FmSerNumOnlineCheck.CheckWithGuiHint(serNum, true, ref errorText)) {
				MessageBox.Show("Die Seriennummer '" + serNum + "' wurde nicht angenommen:\r\n\r\n" + errorText, "Seriennummer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Save writes Register.LicenseWrapper.License. The change reaches the file only if
			// that is the same object as the license given to this form.
			FmSerNumWriteToLicense.Set(serNum, license);
			if (!Register.LicenseWrapper.Save()) {
				MessageBox.Show("Die Lizenz konnte nicht gespeichert werden.", "Seriennummer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			MessageBox.Show("Die Seriennummer wurde gespeichert.\r\nBitte starten Sie das Programm neu.", "Seriennummer", MessageBoxButtons.OK, MessageBoxIcon.Information);
			// OK is set only after a successful save. Cancel and both failure paths never return
			// OK to the caller.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void ButtonCancel_Click(object sender, EventArgs e) {
			Close();
		}

		#region D E S I G N E R

		private Button buttonCancel;
		private Button buttonActivate;
		private Label labelTitle;
		private Panel panel2;
		private Label label1;
		private Label labelPlatzhalter;
		private Label labelActivateTitel;
		private FmSerNumInputControl serNumInputControl;

		private void InitializeComponent() {
			this.buttonCancel = new Button();
			this.buttonActivate = new Button();
			this.labelTitle = new Label();
			this.panel2 = new Panel();
			this.label1 = new Label();
			this.labelPlatzhalter = new Label();
			this.labelActivateTitel = new Label();
			this.serNumInputControl = new FmSerNumInputControl();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.buttonCancel.Location = new Point(571, 402);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(145, 38);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
			// 
			// buttonActivate
			// 
			this.buttonActivate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonActivate.Enabled = false;
			this.buttonActivate.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.buttonActivate.Location = new Point(405, 402);
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.Size = new Size(145, 38);
			this.buttonActivate.TabIndex = 1;
			this.buttonActivate.Text = "A&ktivieren";
			this.buttonActivate.UseVisualStyleBackColor = true;
			this.buttonActivate.Click += new EventHandler(this.ButtonActivate_Click);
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
			this.panel2.Size = new Size(728, 104);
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
			this.label1.Text = "Aktivierung";
			this.label1.TextAlign = ContentAlignment.BottomLeft;
			// 
			// labelPlatzhalter
			// 
			this.labelPlatzhalter.Dock = DockStyle.Top;
			this.labelPlatzhalter.Location = new Point(0, 0);
			this.labelPlatzhalter.Name = "labelPlatzhalter";
			this.labelPlatzhalter.Size = new Size(728, 53);
			this.labelPlatzhalter.TabIndex = 10;
			// 
			// labelActivateTitel
			// 
			this.labelActivateTitel.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelActivateTitel.ForeColor = Color.SteelBlue;
			this.labelActivateTitel.Location = new Point(75, 150);
			this.labelActivateTitel.Name = "labelActivateTitel";
			this.labelActivateTitel.Size = new Size(578, 43);
			this.labelActivateTitel.TabIndex = 10;
			this.labelActivateTitel.Text = "Bitte geben Sie Ihre Seriennummer ein";
			// 
			// serNumInputControl
			// 
			this.serNumInputControl.Location = new Point(75, 200);
			this.serNumInputControl.Name = "serNumInputControl";
			this.serNumInputControl.Size = new Size(578, 108);
			this.serNumInputControl.TabIndex = 0;
			this.serNumInputControl.CompletedStateChanged += new FmSerNumInputControl.CompletedStateChangedDelegate(this.SerNumInputControl_CompletedStateChanged);
			// 
			// SerialNumberInputForm
			// 
			this.AcceptButton = this.buttonActivate;
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.WhiteSmoke;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(728, 461);
			this.Controls.Add(this.serNumInputControl);
			this.Controls.Add(this.labelActivateTitel);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.buttonActivate);
			this.Controls.Add(this.buttonCancel);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "SerialNumberInputForm";
			this.Text = "LorroMex";
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion D E S I G N E R

	} // class
} // namespace
