/*
 * Shows a modal message box on top of the self-sizing base dialog, with one button that closes it
 * and an optional Details button that opens the details text in a second message box. The static
 * Show overloads and the public constructors all lead to the six-argument constructor, so a new
 * option belongs there.
 */
namespace GallaRen.Controls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class CsMessageDlg : CsMessageDlgDynamicSizeBase
	{
		private CsStdButton buttonNo;
		private CsStdButton buttonDetails;
		private System.ComponentModel.IContainer components;
		private string details;

		#region Constructors
		/// <summary>
		/// Runs only the base class setup; the buttons of this class are created only by the
		/// constructors that call InitializeComponent.
		/// </summary>
		public CsMessageDlg()
		{
		}

		public CsMessageDlg(string Title, string OutText)
			: this(Title, OutText, ContentAlignment.MiddleCenter, true, true)
		{
		}

		public CsMessageDlg(string Title, string OutText, string details)
			: this(Title, OutText, details, ContentAlignment.MiddleCenter, true, true)
		{
		}

		public CsMessageDlg(string Title, string OutText, ContentAlignment alignment, bool allowWordWrap, bool fitSizeToText)
			: this(Title, OutText, null, alignment, allowWordWrap, fitSizeToText)
		{
		}

		public CsMessageDlg(string Title, string OutText, string details, ContentAlignment alignment, bool allowWordWrap, bool fitSizeToText)
			: base(Title, OutText, alignment, allowWordWrap, fitSizeToText)
		{
			this.InitializeComponent();
			// The Details button is shown only for a non-null, non-empty details string.
			this.buttonDetails.Visible = !string.IsNullOrEmpty(details);
			this.details = details;
		}
		#endregion Constructors

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsMessageDlg));
			this.buttonNo = new GallaRen.Controls.CsStdButton(this.components);
			this.buttonDetails = new GallaRen.Controls.CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// buttonNo
			// 
			this.buttonNo.AllowKeyboadControl = true;
			this.buttonNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNo.BackColor = System.Drawing.Color.Transparent;
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonNo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonNo.Location = new System.Drawing.Point(313, 177);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(104, 40);
			this.buttonNo.TabIndex = 3;
			this.buttonNo.Text = "&Ok";
			this.buttonNo.UseVisualStyleBackColor = false;
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// buttonDetails
			// 
			this.buttonDetails.AllowKeyboadControl = true;
			this.buttonDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonDetails.BackColor = System.Drawing.Color.Transparent;
			this.buttonDetails.DialogResult = System.Windows.Forms.DialogResult.None;
			this.buttonDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonDetails.Location = new System.Drawing.Point(4, 177);
			this.buttonDetails.Name = "buttonDetails";
			this.buttonDetails.Size = new System.Drawing.Size(104, 40);
			this.buttonDetails.TabIndex = 7;
			this.buttonDetails.Text = "&Details";
			this.buttonDetails.UseVisualStyleBackColor = false;
			this.buttonDetails.Visible = false;
			this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
			// 
			// CsMessageDlg
			// 
			this.AcceptButton = this.buttonNo;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.buttonNo;
			this.ClientSize = new System.Drawing.Size(429, 225);
			this.Controls.Add(this.buttonDetails);
			this.Controls.Add(this.buttonNo);
			this.Name = "CsMessageDlg";
			this.Controls.SetChildIndex(this.buttonNo, 0);
			this.Controls.SetChildIndex(this.buttonDetails, 0);
			this.ResumeLayout(false);
		}
		#endregion Vom Windows Form-Designer generierter Code

		#region Aktionen
		public static void Show(string Title, string OutText)
		{
			Show(Title, OutText, ContentAlignment.MiddleCenter, true);
		}
		public static void Show(string Title, string OutText, string details)
		{
			Show(Title, OutText, details, ContentAlignment.MiddleCenter, true);
		}
		public static void Show(string Title, string OutText, ContentAlignment alignment, bool allowWordWrap)
		{
			Show(Title, OutText, null, alignment, allowWordWrap);
		}
		public static void Show(string Title, string OutText, string details, ContentAlignment alignment, bool allowWordWrap)
		{
			CsMessageDlg form = new CsMessageDlg(Title, OutText, details, alignment, allowWordWrap, true);
			form.ShowDialog();
			// ShowDialog blocks until the dialog closes, so the form is disposed only after the
			// user has dismissed it.
			form.Dispose();
		}
		#endregion Aktionen

		#region EventHandling
		/// <summary>
		/// buttonNo is both AcceptButton and CancelButton and carries DialogResult.Cancel, so
		/// Enter, Escape and a click all end the dialog with Cancel.
		/// </summary>
		private void buttonNo_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void buttonDetails_Click(object sender, System.EventArgs e)
		{
			// Calls an overload without details, so the nested dialog has no Details button; it is
			// left-aligned and sized to its text.
			Show("Details", this.details, ContentAlignment.MiddleLeft, true);
		}
		#endregion EventHandling
	}
}
