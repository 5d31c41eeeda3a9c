namespace GallaRen.Controls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Rahmenloses Fenster, das eine Bitmap mit einstellbarer Deckkraft zeigt.
	/// </summary>
	public class CsAlphaBlendingForm : Form
	{
		private Bitmap bitmap;

		public CsAlphaBlendingForm()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Zeigt die Bitmap mit der Deckkraft opacity (0 = unsichtbar, 255 = deckend).
		/// </summary>
		public void SetBitmap(Bitmap bitmap, byte opacity)
		{
			this.bitmap = bitmap;
			this.Opacity = opacity / 255.0;
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.bitmap != null)
				e.Graphics.DrawImage(this.bitmap, this.ClientRectangle);
		}
	}
}
