/*
 * Base popup dialog with a header bar, a drop-shadow window style, closing on a time limit, and
 * dragging by any control registered through SetFormMovingControl. OnLoad either closes at once
 * when the time limit tolerance is already reached, or loads the background, arms the cancel timer
 * and starts the focus timer. The drag handlers share savedMouseClickPoint and clickedFlag between
 * the press, move and release of the mouse.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using LorroMex.Helper;

	/// <summary>
	/// Summary description for PopupDlg.
	/// </summary>
	public class CsPopupDlg : GallaRenForm
	{
		private System.Windows.Forms.Timer timerTimeCancel;
		private System.ComponentModel.IContainer components;
		private Timer timerFocus;
		private GallaRenFormHeader labelFormHeader;
		private bool isHeaderVisible = true;
		private bool cancelOnTimeLimit = true;
		private bool clickedFlag = true;

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Titelzeile für den Dialog.")]
		[System.ComponentModel.Category("DialogHeader")]
		public string HeaderText
		{
			get { return labelFormHeader.LabelText; }
			set { labelFormHeader.LabelText = value; }
		}

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Titelzeile sichtbar?")]
		[System.ComponentModel.Category("DialogHeader")]
		[System.ComponentModel.DefaultValue(true)]
		public bool IsHeaderVisible
		{
			get { return this.isHeaderVisible; }
			set
			{
				this.isHeaderVisible = value;
				this.labelFormHeader.Visible = value;
				this.Invalidate();
			}
		}

		public bool CancelOnTimeLimit
		{
			get { return this.cancelOnTimeLimit; }
			set { this.cancelOnTimeLimit = value; }
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x00020000;    //CS_DROPSHADOW
				return cp;
			}
		}

		#region Constructors

		public CsPopupDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.StartPosition = FormStartPosition.CenterParent;
			this.AutoScaleMode = AutoScaleMode.None;

			// Pushes the field's starting value into the header label; here the field still holds
			// its initial true, so the header label is always registered as a drag handle.
			this.IsHeaderVisible = this.isHeaderVisible;
			if (this.isHeaderVisible)
			{
				this.SetFormMovingControl(this.labelFormHeader.Label);
			}
		}
		#endregion Constructors

		#region Windows Form Designer generated code

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelFormHeader = new GallaRenFormHeader();
			this.timerTimeCancel = new System.Windows.Forms.Timer(this.components);
			this.timerFocus = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelFormHeader
			// 
			this.labelFormHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFormHeader.LabelText = string.Empty;
			this.labelFormHeader.Location = new System.Drawing.Point(0, 0);
			this.labelFormHeader.Name = "labelFormHeader";
			this.labelFormHeader.Size = new System.Drawing.Size(426, 48);
			this.labelFormHeader.TabIndex = 1;
			this.labelFormHeader.TabStop = false;
			// 
			// timerTimeCancel
			// 
			this.timerTimeCancel.Interval = 1000;
			this.timerTimeCancel.Tick += new System.EventHandler(this.timerTimeCancel_Tick);
			// 
			// timerFocus
			// 
			this.timerFocus.Tick += new System.EventHandler(this.timerFocus_Tick);
			// 
			// GallaRenPopupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 386);
			this.ControlBox = false;
			this.Controls.Add(this.labelFormHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CsPopupDlg";
			this.ShowInTaskbar = false;
			this.Text = string.Empty;
			this.ResumeLayout(false);
		}
		#endregion InitializeComponent
		#endregion Windows Form Designer generated code

		#region OnLoad
		/// <summary>
		/// Many of the properties of a Form should be set before the form is displayed for the first time.
		/// You should set these in either the constructor or in the OnLoad method.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
		  if (this.CancelOnTimeLimit && CsTimeLimit.TimeLimitToleranceReached)
				this.Close();
			else
			{
				try
				{
					// A failure to read the image is ignored and the form keeps whatever
					// background it had.
					this.BackgroundImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, FmGamePath.BasePopupFormBackImage);
				}
				catch
				{ }
				try
				{
					// Exceptions from the base OnLoad are logged and swallowed, so the dialog
					// still opens.
					base.OnLoad(e);
				}
				catch (Exception exc)
				{
					LorroMex.Helper.FmExceptionHandling.LogException(exc, "Fehler im OnLoad-Event der BaseForm\nProgramm wird nicht abgebrochen");
				}
        if (this.CancelOnTimeLimit)
          CsTimeLimit.SetTimer(this.timerTimeCancel, true);
				this.timerFocus.Start();
			}
		}
		#endregion OnLoad

		#region Errorhandling-Ereignishandler
		private void timerTimeCancel_Tick(object sender, System.EventArgs e)
		{
			timerTimeCancel.Stop();						// Timer anhalten
			// The dialog is cancelled only while it is the active form; otherwise the timer is
			// armed again, so a dialog behind another window waits until it gets the focus.
			if (this != Form.ActiveForm)
				CsTimeLimit.SetTimer(this.timerTimeCancel, true);	// Fenster ist nicht aktiv
			else										// Fenster ist weiterhin aktiv
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}
		#endregion Errorhandling-Ereignishandler

		public void SetFormMovingControl(Control ctrl)
		{
			ctrl.MouseDown += labelFormHeader_MouseDown;
			ctrl.MouseMove += labelFormHeader_MouseMove;
			ctrl.MouseUp += labelFormHeader_MouseUp;
		}

		private System.Drawing.Point savedMouseClickPoint;
		private void labelFormHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Stores the negated press position inside the control; on move, adding it to the
			// cursor's screen position gives the new Location. Example: a press at 30,10 with the
			// cursor at 500,300 gives 470,290.
			this.savedMouseClickPoint = new Point(-e.X, -e.Y);
			this.clickedFlag = true;
			base.OnMouseDown(e);
		}
		private void labelFormHeader_MouseMove(object sender, MouseEventArgs e)
		{
			// Moves only while the left button is held after a press; MouseUp clears clickedFlag.
			if (this.clickedFlag && (e.Button == System.Windows.Forms.MouseButtons.Left))
			{
				Point rel = Control.MousePosition;
				rel.Offset(savedMouseClickPoint.X, savedMouseClickPoint.Y);
				this.Location = rel;
			}
			base.OnMouseMove(e);
		}
		private void labelFormHeader_MouseUp(object sender, MouseEventArgs e)
		{
			this.clickedFlag = false;
			base.OnMouseUp(e);
		}

		private void timerFocus_Tick(object sender, System.EventArgs e)
		{
			// timerFocus keeps the default interval of 100 ms and stops on its first tick, so it
			// fires once; it raises this dialog only when some form of the application is active.
			this.timerFocus.Stop();
			if (Form.ActiveForm != null)
			{
				this.BringToFront();
				this.SetTopLevel(true);
				this.UpdateZOrder();
			}
		}
	}
}
