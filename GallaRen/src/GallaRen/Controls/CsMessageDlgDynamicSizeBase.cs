/*
 * Lays out a dialog with a title label, a message label and a separator, and on load grows the
 * window in fixed steps until the message fits. The constructor hides the inherited header and
 * makes the title label the drag handle. OnLoad then calls AdjustDialogSize, which asks
 * TextFitsIntoLabel for the needed size after each step. The message label is anchored to all four
 * sides, so enlarging the form enlarges the label by the same amount.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class CsMessageDlgDynamicSizeBase : CsPopupDlg
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelTitle;

		#region static Properties

		/// <summary>
		/// Shared by all instances and read in OnShown, so it affects every dialog shown while it
		/// is true.
		/// </summary>
		public static bool CreateTopmost { get; set; }

		#endregion static Properties

		#region Properties
		#region MessageTextAlignement
		[System.ComponentModel.DefaultValue(typeof(System.Drawing.ContentAlignment), "MiddleCenter")]
		public System.Drawing.ContentAlignment MessageTextAlignement
		{
			get { return this.label.TextAlign; }
			set { this.label.TextAlign = value; }
		}
		#endregion MessageTextAlignement

		#region Title
		public string Title
		{
			get { return this.labelTitle.Text; }
			set { this.labelTitle.Text = value; }
		}
		#endregion Title

		#region MessageText
		public string MessageText
		{
			get { return this.label.Text; }
			set { this.label.Text = value; }
		}
		#endregion MessageText

		#region FitSizeToText
		[System.ComponentModel.DefaultValue(true)]
		public bool FitSizeToText { get; set; } = true;
		#endregion FitSizeToText

		#region AllowWordWrap
		[System.ComponentModel.DefaultValue(true)]
		public bool AllowWordWrap { get; set; } = true;
		#endregion AllowWordWrap
		#endregion Properties

		#region Constructors
		public CsMessageDlgDynamicSizeBase()
		{
			InitializeComponent();
			this.IsHeaderVisible = false;
			this.SetFormMovingControl(labelTitle);
		}

		public CsMessageDlgDynamicSizeBase(string Title, string OutText, ContentAlignment alignment, bool allowWordWrap, bool fitSizeToText)
			: this()
		{
			this.Title = Title;
			this.MessageText = OutText;
			this.MessageTextAlignement = alignment;
			this.FitSizeToText = fitSizeToText;
			this.AllowWordWrap = allowWordWrap;
		}
		#endregion Constructors

		/// <summary>
		/// Many of the properties of a Form should be set before the form is displayed for the first time.
		/// You should set these in either the constructor or in the OnLoad method.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.IsHeaderVisible = false;
			// Skipped in the designer; with FitSizeToText false the designer size of 429 by 225
			// stays.
			if (!CsDesignMode.IsActive && this.FitSizeToText)
				this.AdjustDialogSize(this.AllowWordWrap);
		}

		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (CreateTopmost)
			{
				this.TopMost = CreateTopmost;
				this.BringToFront();
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsMessageDlgDynamicSizeBase));
			this.label = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
			this.label.BackColor = System.Drawing.Color.Transparent;
			this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label.ForeColor = System.Drawing.Color.Black;
			this.label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label.Location = new System.Drawing.Point(5, 33);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(419, 131);
			this.label.TabIndex = 4;
			this.label.Text = "Meldungstext";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Location = new System.Drawing.Point(1, 167);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(427, 4);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.SteelBlue;
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(429, 28);
			this.labelTitle.TabIndex = 6;
			this.labelTitle.Text = "label1";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CsMessageDlgDynamicSizeBase
			// 
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(429, 225);
			this.Controls.Add(this.label);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.labelTitle);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.IsHeaderVisible = false;
			this.Name = "CsMessageDlgDynamicSizeBase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Controls.SetChildIndex(this.labelTitle, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.label, 0);
			this.ResumeLayout(false);
		}
		#endregion Vom Windows Form-Designer generierter Code

		private void AdjustDialogSize(bool allowWordWrap)
		{
			int neededWidth, neededHeight;
			var ScreenWidth = Screen.GetWorkingArea(this).Width;
			var ScreenHeight = Screen.GetWorkingArea(this).Height;

			// Each pass grows the form by 40 pixels in width and 30 in height, each capped at the
			// working area of the screen showing the form, while the text does not fit and one
			// dimension is still below that area. Example: a 419-wide label whose text needs 500
			// widens the form from 429 to 469, then 509, measuring after each step. The
			// previousSize check ends the loop once both capped dimensions stop changing.
			while (!this.TextFitsIntoLabel(allowWordWrap, out neededWidth, out neededHeight) && (this.Width < ScreenWidth || this.Height < ScreenHeight))
			{
				var previousSize = this.Size;
				if (label. Width < neededWidth)
					this.Width = Math.Min(ScreenWidth, this.Width + 40);
				if (label.Height < neededHeight)
					this.Height = Math.Min(ScreenHeight, this.Height + 30);
				if (this.Size == previousSize)
					break;
			}
			if (!this.TextFitsIntoLabel(allowWordWrap, out neededWidth, out neededHeight))
			{
				this.AllowWordWrap = true;
			}
		}

		private bool TextFitsIntoLabel(bool allowWordBreak, out int neededWidth, out int neededHeight)
		{
			var availableSpace = label.ClientRectangle;
			// Measures against 95 percent of the label width and divides the result back by 0.95:
			// a width of 419 gives 398 available, and a measured 500 gives 526 needed.
			availableSpace.Width = (int)(availableSpace.Width * 0.95f);	// 95% Available width
			availableSpace.Height = availableSpace.Height;

			var flags = TextFormatFlags.Default;
			// With WordBreak the text wraps at the available width, so a long message mostly shows
			// up as too much height.
			if (allowWordBreak)
				flags |= TextFormatFlags.WordBreak;

			var textSpace = TextRenderer.MeasureText(label.Text, label.Font, availableSpace.Size, flags);
			neededWidth = (int)(textSpace.Width / 0.95f);
			neededHeight = textSpace.Height;

			return (textSpace.Width <= availableSpace.Width) && (textSpace.Height <= availableSpace.Height);
		}
	}
}
