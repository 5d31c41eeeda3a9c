/*
 * Offline activation dialog. The constructor shows a hardware-bound identifier built from
 * ProduktId. The user sends this identifier to the vendor, optionally as e-mail text copied to the
 * clipboard. The code received in return is typed into the text box and checked by
 * Unlock.UnlockIfCodeIsCorrect against the same product name and ID. On success the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.Security;
using LorroMex;
using LorroMex.SerNum;

namespace Register {
	public class FreischaltungForm : GallaRenForm {

    #region S T A T I C
    /// <summary>
    /// Static fields are initialized once per process, with the app-name placeholders already
    /// replaced, and are shared by every instance.
    /// </summary>
    private static string Produkt = AppConfig.ReplaceAppName("LorroMex #v");
    private static string ProduktId = AppConfig.ReplaceAppName("fm#v");
    #endregion S T A T I C

    #region OnBild C O N S T R U C T O R

    public FreischaltungForm()
		{
			InitializeComponent();
			AppConfig.ReplaceAppName(labelTitle);
			AppConfig.ReplaceAppName(labelHint);
			AppConfig.ReplaceAppName(this);
			AppConfig.ReplaceAppName(this);
			// The identifier and the later unlock check both use ProduktId, so changing one
			// without the other breaks activation.
			textBoxKennung.Text = RegisterSecurity.CreateHWProductId(ProduktId);
		}
		#endregion OnBild C O N S T R U C T O R

		#region M E T H O D E N
		private void UnlockIfCodeIsCorrect(string unlockCode) {
      // Trimming removes spaces picked up when pasting; a code of only spaces enables the button
      // but becomes empty here.
      unlockCode = unlockCode.Trim();
      if (Unlock.UnlockIfCodeIsCorrect(unlockCode, Produkt, ProduktId))	{
				// On a wrong code the form stays open so the user can correct the input.
				Close();
			}
		}
		#endregion M E T H O D E N

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void TextBoxFreischaltcode_TextChanged(object sender, EventArgs e)
		{
			// Any non-empty text, including whitespace alone, enables activation.
			buttonActivate.Enabled = textBoxFreischaltcode.Text.Length > 0;
		}

		private void ButtonActivate_Click(object sender, EventArgs e)
		{
			UnlockIfCodeIsCorrect(textBoxFreischaltcode.Text);
		}

		private void ButtonCreateEMail_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(UnlockCodeRequestEMail.CreateEMailText(textBoxKennung.Text, Produkt));
			MessageBox.Show("Der E-Mail-Text wurde in die Zwischenablage geschrieben und kann über die Tastenkombination STRG-V in eine E-Mail eingefügt werden.", "Fertig", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		#region D E S I G N E R

		private IContainer components;
		private Button buttonCancel;
		private Panel panel1;
		private Label label4;
		private Label label2;
		private Label label1;
		private TextBox textBoxKennung;
		private Button buttonCreateEMail;
		private Panel panel5;
		private Button buttonActivate;
		private TextBox textBoxFreischaltcode;
		private Label label5;
		private Label label8;
		private Label labelHint;
		private Panel panel2;
		private Label label3;
		private Label labelTitle;
		private Label labelPlatzhalter;

		/// <summary>
		/// This form's InitializeComponent never creates components, so the field stays null and
		/// only base.Dispose runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FreischaltungForm));
			this.buttonCancel = new Button();
			this.panel1 = new Panel();
			this.textBoxKennung = new TextBox();
			this.buttonCreateEMail = new Button();
			this.label4 = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.panel5 = new Panel();
			this.buttonActivate = new Button();
			this.textBoxFreischaltcode = new TextBox();
			this.label5 = new Label();
			this.label8 = new Label();
			this.labelHint = new Label();
			this.panel2 = new Panel();
			this.label3 = new Label();
			this.labelTitle = new Label();
			this.labelPlatzhalter = new Label();
			this.panel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.OK;
			this.buttonCancel.Location = new Point(696, 511);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(97, 38);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "&Schließen";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.WhiteSmoke;
			this.panel1.Controls.Add(this.textBoxKennung);
			this.panel1.Controls.Add(this.buttonCreateEMail);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new Point(150, 150);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(522, 117);
			this.panel1.TabIndex = 19;
			// 
			// textBoxKennung
			// 
			this.textBoxKennung.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.textBoxKennung.BackColor = Color.White;
			this.textBoxKennung.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.textBoxKennung.Location = new Point(106, 79);
			this.textBoxKennung.Name = "textBoxKennung";
			this.textBoxKennung.ReadOnly = true;
			this.textBoxKennung.Size = new Size(308, 38);
			this.textBoxKennung.TabIndex = 2;
			this.textBoxKennung.Text = "1234567890";
			// 
			// buttonCreateEMail
			// 
			this.buttonCreateEMail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonCreateEMail.Location = new Point(418, 79);
			this.buttonCreateEMail.Name = "buttonCreateEMail";
			this.buttonCreateEMail.Size = new Size(97, 38);
			this.buttonCreateEMail.TabIndex = 8;
			this.buttonCreateEMail.Text = "E-Mail Text in die Zwischenablage";
			this.buttonCreateEMail.UseVisualStyleBackColor = true;
			this.buttonCreateEMail.Click += new EventHandler(this.ButtonCreateEMail_Click);
			// 
			// label4
			// 
			this.label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
			this.label4.ForeColor = Color.DimGray;
			this.label4.Location = new Point(107, 48);
			this.label4.Name = "label4";
			this.label4.Size = new Size(292, 24);
			this.label4.TabIndex = 2;
			this.label4.Text = "(telefonisch oder per E-Mail an support@vertrieb.example)";
			// 
			// label2
			// 
			this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.ForeColor = Color.SteelBlue;
			this.label2.Location = new Point(106, 3);
			this.label2.Name = "label2";
			this.label2.Size = new Size(413, 43);
			this.label2.TabIndex = 1;
			this.label2.Text = "Übermitteln Sie folgende computerspezifische Programmkennung an den LorroMex-Vertrieb";
			// 
			// label1
			// 
			this.label1.BackColor = Color.LightGray;
			this.label1.Dock = DockStyle.Left;
			this.label1.Font = new Font("Microsoft Sans Serif", 48F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label1.ForeColor = Color.White;
			this.label1.Location = new Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(100, 117);
			this.label1.TabIndex = 0;
			this.label1.Text = "1.";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// panel5
			// 
			this.panel5.BackColor = Color.WhiteSmoke;
			this.panel5.Controls.Add(this.buttonActivate);
			this.panel5.Controls.Add(this.textBoxFreischaltcode);
			this.panel5.Controls.Add(this.label5);
			this.panel5.Controls.Add(this.label8);
			this.panel5.Location = new Point(150, 312);
			this.panel5.Name = "panel5";
			this.panel5.Size = new Size(522, 117);
			this.panel5.TabIndex = 22;
			// 
			// buttonActivate
			// 
			this.buttonActivate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonActivate.Enabled = false;
			this.buttonActivate.Location = new Point(418, 77);
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.Size = new Size(97, 38);
			this.buttonActivate.TabIndex = 9;
			this.buttonActivate.Text = "Freischalten";
			this.buttonActivate.UseVisualStyleBackColor = true;
			this.buttonActivate.Click += new EventHandler(this.ButtonActivate_Click);
			// 
			// textBoxFreischaltcode
			// 
			this.textBoxFreischaltcode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.textBoxFreischaltcode.BackColor = Color.White;
			this.textBoxFreischaltcode.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.textBoxFreischaltcode.Location = new Point(109, 77);
			this.textBoxFreischaltcode.Name = "textBoxFreischaltcode";
			this.textBoxFreischaltcode.Size = new Size(305, 38);
			this.textBoxFreischaltcode.TabIndex = 3;
			this.textBoxFreischaltcode.TextChanged += new EventHandler(this.TextBoxFreischaltcode_TextChanged);
			// 
			// label5
			// 
			this.label5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label5.ForeColor = Color.SteelBlue;
			this.label5.Location = new Point(106, 2);
			this.label5.Name = "label5";
			this.label5.Size = new Size(413, 53);
			this.label5.TabIndex = 1;
			this.label5.Text = "Geben Sie hier Ihren Freischaltcode ein und klicken Sie auf 'Freischalten'";
			// 
			// label8
			// 
			this.label8.BackColor = Color.LightGray;
			this.label8.Dock = DockStyle.Left;
			this.label8.Font = new Font("Microsoft Sans Serif", 48F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label8.ForeColor = Color.White;
			this.label8.Location = new Point(0, 0);
			this.label8.Name = "label8";
			this.label8.Size = new Size(100, 117);
			this.label8.TabIndex = 0;
			this.label8.Text = "2.";
			this.label8.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelHint
			// 
			this.labelHint.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelHint.ForeColor = Color.Chocolate;
			this.labelHint.Location = new Point(147, 450);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new Size(518, 53);
			this.labelHint.TabIndex = 23;
			this.labelHint.Text = "Bitte beachten Sie:\r\nEine LorroMex #v Einzelplatzlizenz darf nicht gleichzeitig auf mehreren Computern installiert werden!";
			// 
			// panel2
			// 
			this.panel2.BackColor = Color.White;
			this.panel2.Controls.Add(this.label3);
			this.panel2.Controls.Add(this.labelTitle);
			this.panel2.Controls.Add(this.labelPlatzhalter);
			this.panel2.Dock = DockStyle.Top;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(823, 104);
			this.panel2.TabIndex = 24;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = Color.Transparent;
			this.label3.Dock = DockStyle.Left;
			this.label3.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.ForeColor = Color.Gray;
			this.label3.Location = new Point(236, 53);
			this.label3.Name = "label3";
			this.label3.Padding = new Padding(0, 0, 0, 30);
			this.label3.Size = new Size(318, 63);
			this.label3.TabIndex = 12;
			this.label3.Text = "Programmfreischaltung";
			this.label3.TextAlign = ContentAlignment.BottomLeft;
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
			this.labelTitle.TabIndex = 11;
			this.labelTitle.Text = "LorroMex #v";
			this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// labelPlatzhalter
			// 
			this.labelPlatzhalter.Dock = DockStyle.Top;
			this.labelPlatzhalter.Location = new Point(0, 0);
			this.labelPlatzhalter.Name = "labelPlatzhalter";
			this.labelPlatzhalter.Size = new Size(823, 53);
			this.labelPlatzhalter.TabIndex = 13;
			// 
			// FreischaltungForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.WhiteSmoke;
			this.ClientSize = new Size(823, 561);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelHint);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.panel1);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "FreischaltungForm";
			this.Text = "Freischaltung";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion D E S I G N E R

	} // class
}
