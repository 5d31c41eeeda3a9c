/*
 * Shows a borderless, topmost window with an arrow image that points at a spot on a parent form
 * and pulses between two opacities. The constructors and ChangePos take the target as a point in
 * the parent's client coordinates or as a control, whose centre GetFormPos turns into such a
 * point. SetImageAndPosition picks one of the arrow images from the point's third of the parent
 * area and places the window beside the point, then restarts the timer that drives the pulsing.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Zusammenfassung für PointerFm.
	/// </summary>
	public class CsPointerForm : CsAlphaBlendingForm
	{
		#region Properties
		private ImageList imageList;
		private Timer timer;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Form parentForm;
		#endregion

		#region static Methods
		/// <summary>
		/// A control's Bounds are relative to its parent, so the centre is taken there, converted
		/// to screen and then to the form's client area. Example: bounds at 10,20 sized 100 by 40
		/// give the centre 60,40 in the parent. A null form or control, or a control without a
		/// parent, gives 0,0.
		/// </summary>
		public static Point GetFormPos(Form form, Control Object)
		{
			if (form == null || Object == null || Object.Bounds == null || Object.Parent == null)
				return new Point(0, 0);

			Point pt = new Point(Object.Bounds.Left + Object.Bounds.Width / 2, Object.Bounds.Top + Object.Bounds.Height / 2);
			pt = Object.Parent.PointToScreen(pt);
			pt = form.PointToClient(pt);
			return pt;
		}
		#endregion

		public void ChangePos(Form ParentForm, Point Position)
		{
			this.parentForm = ParentForm;
			SetImageAndPosition(ParentForm, Position);
		}
		public void ChangePos(Form ParentForm, Control Object)
		{
			this.parentForm = ParentForm;
			SetImageAndPosition(ParentForm, GetFormPos(ParentForm, Object));
		}

		public CsPointerForm(Form ParentForm, Point Position)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			Init();
			this.parentForm = ParentForm;
			SetImageAndPosition(ParentForm, Position);
		}
		public CsPointerForm(Form ParentForm, Control Object)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			Init();
			this.parentForm = ParentForm;
			SetImageAndPosition(ParentForm, GetFormPos(ParentForm, Object));
		}
		private void Init()
		{
			imageList.ColorDepth = ColorDepth.Depth32Bit;
			imageList.ImageSize = new System.Drawing.Size(120, 120);
			// Every image is scaled to the 120 by 120 ImageSize; the order of the adds fixes the
			// indices SetImageAndPosition chooses. A missing file makes Image.FromFile throw
			// inside the constructor.
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil hoch.png")));					// 0
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil oben rechts.png")));				// 1
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil rechts.png")));					// 2
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil unten rechts.png")));			// 3
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil runter.png")));					// 4
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil unten links.png")));				// 5
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil links.png")));					// 6
			imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(FmGamePath.SystemControlGuiPath, "Pfeil oben links.png")));				// 7
		}

		private int ImageIndex;
		private void SetImageAndPosition(Form ParentForm, Point Position)
		{
			timer.Stop();
			// The parent client area is split into a 3 by 3 grid. Example: 900 by 600 gives x1 300
			// and y1 200; a point at 800,500 falls right and bottom, takes image 3, and the window
			// moves left and up by the image size so its bottom-right corner sits on the point. A
			// point at 100,100 takes image 7 with the window's top-left corner on it.
			int x1 = ParentForm.ClientRectangle.Width / 3;
			int y1 = ParentForm.ClientRectangle.Height / 3;
			int iw = imageList.Images[0].Size.Width;
			int ih = imageList.Images[0].Size.Height;
			Point pos = new Point(0, 0);
			Point pt = ParentForm.PointToScreen(Position);

			if (Position.X < x1 && Position.Y < y1)						// links, oben			Pfeil oben links
			{
				ImageIndex = 7;
				pos.Y = pt.Y;
				pos.X = pt.X;
			}
			else if (Position.X < x1 && Position.Y < y1 * 2)			// links, mitte
			{
				ImageIndex = 6;
				pos.Y = pt.Y - ih / 2;
				pos.X = pt.X;
			}
			else if (Position.X < x1)									// links, unten
			{
				ImageIndex = 5;
				pos.Y = pt.Y - ih;
				pos.X = pt.X;
			}
			else if (Position.X < x1 * 2 && Position.Y < y1)			// Mitte, oben
			{
				ImageIndex = 0;
				pos.Y = pt.Y;
				pos.X = pt.X - iw / 2;
			}
			else if (Position.X < x1 * 2 && Position.Y < y1 * 2)		// Mitte, mitte
			{
				ImageIndex = 0;
				pos.Y = pt.Y;
				pos.X = pt.X - iw / 2;
			}
			else if (Position.X < x1 * 2)								// Mitte, unten
			{
				ImageIndex = 4;
				pos.Y = pt.Y - ih;
				pos.X = pt.X - iw / 2;
			}
			else if (Position.Y < y1)									// rechts, oben
			{
				ImageIndex = 1;
				pos.Y = pt.Y;
				pos.X = pt.X - iw;
			}
			else if (Position.Y < y1 * 2)								// rechts, mitte
			{
				ImageIndex = 2;
				pos.Y = pt.Y - ih / 2;
				pos.X = pt.X - iw;
			}
			else														// rechts, unten
			{
				ImageIndex = 3;
				pos.Y = pt.Y - ih;
				pos.X = pt.X - iw;
			}
			this.DesktopBounds = new Rectangle(pos, imageList.Images[ImageIndex].Size);
			aktiv = false;
			// An interval of 1 makes the first tick come almost at once, which sets aktiv to true
			// and shows the image.
			timer.Interval = 1;
			timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode zur Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// PointerFm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(99, 99);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CsPointerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.CsPointerForm_Load);
			this.Closed += new System.EventHandler(this.CsPointerForm_Closed);
			this.ResumeLayout(false);

		}
		#endregion Vom Windows Form-Designer generierter Code

		private void timer_Tick(object sender, System.EventArgs e)
		{
			timer.Stop();
			// Each tick flips aktiv: one phase uses opacity 220 for 1200 ms, the other 150 for 300
			// ms, so a cycle lasts 1.5 seconds.
			aktiv = !aktiv;
			byte opacity;
			if (!aktiv)
			{
				opacity = 150;
				timer.Interval = InvisibleInterval;
			}
			else
			{
				opacity = 220;
				timer.Interval = VisibleInterval;
			}
			SetBitmap((Bitmap)imageList.Images[ImageIndex], opacity);

			timer.Start();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Hands activation back to the parent form.
			if (parentForm != null)
				parentForm.Activate();
			base.OnGotFocus(e);
		}

		#region Timing
		private const int VisibleInterval = 1200;
		private const int InvisibleInterval = 300;
		private bool aktiv;
		#endregion

		private void CsPointerForm_Load(object sender, System.EventArgs e)
		{
			this.Width = 120;
			this.Height = 120;
		}

		private void CsPointerForm_Closed(object sender, System.EventArgs e)
		{
			GC.Collect();
			this.timer.Stop();
		}
	}

}
