namespace GallaRen.Controls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Trennlinie: füllt ihre Fläche (üblicherweise 1 Pixel hoch) mit der Vordergrundfarbe.
	/// </summary>
	public class CsLine : Control
	{
		public CsLine()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
			this.ForeColor = Color.Gray;
			this.Size = new Size(100, 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(this.ForeColor))
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
		}
	}
}
