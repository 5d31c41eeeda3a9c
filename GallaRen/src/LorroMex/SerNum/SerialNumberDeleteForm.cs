/*
 * Shows the serial number bound to this computer and lets the user release it so it can be used on
 * another computer. The constructor reads the serial from FmLicenseManager.SerNum and fills the
 * labels with it, the machine ID and a description from FmSerNumConverter. OnShown closes the
 * dialog with an error message if no serial is present. Releasing asks for confirmation and checks
 * connectivity. It then calls FmSerNumUninstall with the serial and CsComputerId.ID, and removes
 * the local serial only if that call succeeded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Security;
using LorroMex;

namespace LorroMex.SerNum {
	public class SerialNumberDeleteForm : GallaRenForm	{
		#region H E L P E R
		/// <summary>
		/// The check runs when the form is shown, and it returns before base.OnShown, so handlers
		/// of the Shown event are not raised for a form that is closing.
		/// </summary>
		protected override void OnShown(EventArgs e)		{
			if (string.IsNullOrEmpty(GallaRen.FmLicenseManager.SerNum)) {
				MessageBox.Show("Dem Programm wurde noch keine Seriennummer zugeordnet", "Freigabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			base.OnShown(e);
		}
		#endregion H E L P E R

		#region OnBild C O N S T R U C T O R

		public SerialNumberDeleteForm()		{
			string serNum = GallaRen.FmLicenseManager.SerNum;
			InitializeComponent();
			AppConfig.ReplaceAppName(labelTitle);
			AppConfig.ReplaceAppName(this);
			labelSerNum.Text = serNum;
			// An empty serial passes this test and is still converted, while OnShown treats empty
			// the same as null.
			if (serNum != null) {
				labelMachineId.Text = CsComputerId.ID;
				labelSerNumDecription.Text = FmSerNumConverter.StringToObject(serNum).ToString();
			}  else {
				labelMachineId.Text = string.Empty;
				labelSerNumDecription.Text = string.Empty;
			}
		}

		#endregion OnBild C O N S T R U C T O R


		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonDeleteSerNum_Click(object sender, EventArgs e)
		{
      // The serial to release comes from the license wrapper, not from FmLicenseManager.SerNum,
      // which the labels show, and it is read before the confirmation prompt.
      string serNum = Register.LicenseWrapper.License.SerialNumber;
			if (MessageBox.Show("Möchten Sie die Seriennummer jetzt freigeben?", "Seriennummer freigeben", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

			// With an empty serial nothing is released and no message appears; the dialog simply
			// closes.
			if (!string.IsNullOrEmpty(serNum)) {
				// Connectivity is checked first so the user gets a specific no-internet warning,
				// and the dialog stays open for a retry.
				if(!FmSerNumUninstall.CanConnectWithGuiHint()) {
					MessageBox.Show("Die Seriennummer kann nicht freigegeben werden.\r\nDer Computer hat zur Zeit keine Internet-Verbindung.", "Freigabe nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				bool okay = FmSerNumUninstall.UninstallWithGuiHint(serNum, CsComputerId.ID, "Seriennummer freigeben...");
				// The local serial is removed only after the remote release succeeded, so a failed
				// remote call leaves the license on this machine unchanged.
				if (okay) {
					okay = Register.LicenseWrapper.RemoveSerNum();
				}
				if (okay)	{
					MessageBox.Show("Die Seriennummer wurde freigegeben.", "Freigabe", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show("Die Seriennummer konnte nicht freigegeben werden.", "Freigabe nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			Close();
		}

		#region D E S I G N E R

		private IContainer components;
		private Button buttonCancel;
		private Label labelTitle;
		private Panel panel2;
		private Label labelActivateTitel;
		private Label label1;
		private Label labelPlatzhalter;
		private Label labelSerNum;
		private Button buttonChangeSerNum;
		private ToolTip toolTip1;
		private Label labelMachineId;
		private Label labelSerNumDecription;
		private Label label2;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SerialNumberDeleteForm));
			this.buttonCancel = new Button();
			this.labelTitle = new Label();
			this.panel2 = new Panel();
			this.label1 = new Label();
			this.labelPlatzhalter = new Label();
			this.labelActivateTitel = new Label();
			this.labelSerNum = new Label();
			this.buttonChangeSerNum = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this.labelMachineId = new Label();
			this.labelSerNumDecription = new Label();
			this.label2 = new Label();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.OK;
			this.buttonCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.buttonCancel.Location = new Point(571, 502);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(145, 38);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Abbrechen";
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
			this.label1.Size = new Size(336, 63);
			this.label1.TabIndex = 9;
			this.label1.Text = "Seriennummer freigeben";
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
			this.labelActivateTitel.Location = new Point(131, 264);
			this.labelActivateTitel.Name = "labelActivateTitel";
			this.labelActivateTitel.Size = new Size(469, 43);
			this.labelActivateTitel.TabIndex = 10;
			this.labelActivateTitel.Text = "Ihre Seriennummer lautet";
			// 
			// labelSerNum
			// 
			this.labelSerNum.AutoSize = true;
			this.labelSerNum.BackColor = Color.Gainsboro;
			this.labelSerNum.Font = new Font("Courier New", 24F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labelSerNum.Location = new Point(129, 298);
			this.labelSerNum.Name = "labelSerNum";
			this.labelSerNum.Size = new Size(471, 36);
			this.labelSerNum.TabIndex = 26;
			this.labelSerNum.Text = "XXXX-XXXX-XXXX-XXXX-XXXX";
			this.labelSerNum.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// buttonChangeSerNum
			// 
			this.buttonChangeSerNum.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonChangeSerNum.BackColor = Color.SandyBrown;
			this.buttonChangeSerNum.DialogResult = DialogResult.OK;
			this.buttonChangeSerNum.FlatAppearance.BorderColor = Color.DarkGray;
			this.buttonChangeSerNum.FlatStyle = FlatStyle.Flat;
			this.buttonChangeSerNum.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.buttonChangeSerNum.Location = new Point(405, 502);
			this.buttonChangeSerNum.Name = "buttonChangeSerNum";
			this.buttonChangeSerNum.Size = new Size(145, 38);
			this.buttonChangeSerNum.TabIndex = 28;
			this.buttonChangeSerNum.Text = "&Freigeben";
			this.toolTip1.SetToolTip(this.buttonChangeSerNum, "Eine andere Seriennummer eingeben");
			this.buttonChangeSerNum.UseVisualStyleBackColor = false;
			this.buttonChangeSerNum.Click += new EventHandler(this.ButtonDeleteSerNum_Click);
			// 
			// labelMachineId
			// 
			this.labelMachineId.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelMachineId.ForeColor = Color.SlateGray;
			this.labelMachineId.Location = new Point(392, 345);
			this.labelMachineId.Name = "labelMachineId";
			this.labelMachineId.Size = new Size(208, 23);
			this.labelMachineId.TabIndex = 30;
			this.labelMachineId.Text = "labelMachineId";
			this.labelMachineId.TextAlign = ContentAlignment.MiddleRight;
			// 
			// labelSerNumDecription
			// 
			this.labelSerNumDecription.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelSerNumDecription.ForeColor = Color.SlateGray;
			this.labelSerNumDecription.Location = new Point(132, 380);
			this.labelSerNumDecription.Name = "labelSerNumDecription";
			this.labelSerNumDecription.Size = new Size(468, 73);
			this.labelSerNumDecription.TabIndex = 31;
			this.labelSerNumDecription.Text = "serNumDescription";
			// 
			// label2
			// 
			this.label2.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.ForeColor = Color.DimGray;
			this.label2.Location = new Point(12, 136);
			this.label2.Name = "label2";
			this.label2.Size = new Size(701, 99);
			this.label2.TabIndex = 32;
			this.label2.Text = "Durch die Freigabe der Seriennummer, lösen Sie die Verbindung zwischen der Seriennummer und ihrem Computer. Die Seriennummer kann anschließend auf einem anderen Computer verwendet werden.";
			// 
			// SerialNumberDeleteForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.WhiteSmoke;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(728, 561);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelSerNumDecription);
			this.Controls.Add(this.labelMachineId);
			this.Controls.Add(this.buttonChangeSerNum);
			this.Controls.Add(this.labelSerNum);
			this.Controls.Add(this.labelActivateTitel);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.buttonCancel);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "SerialNumberDeleteForm";
			this.Text = "LorroMex";
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion D E S I G N E R

	} // class
} // namespace
