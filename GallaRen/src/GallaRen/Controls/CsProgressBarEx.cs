/*
 * Progress bar drawn entirely in OnPaint from its fields. Every property setter except Step
 * invalidates, so the next paint shows the change. Fraction maps Value into 0..1, and the bar
 * width, the percent text and, for ColorChange, the fill color all come from it. Gradient spreads
 * a three-stop blend over the full inner width, so the filled part shows only the colors up to the
 * current value. ColorChange instead fills one solid color mixed along the same start-middle-end
 * path. Painting runs in this order: background, bar (whole or in segments), text clipped in two
 * colors, border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GallaRen.Controls
{
	/// <summary>
	/// Fortschrittsbalken in Segmenten, einfarbig, mit Farbverlauf (Start-, Mittel-, Endfarbe über die
	/// ganze Breite) oder mit einer Farbe, die sich mit dem Wert von der Start- zur Endfarbe ändert.
	/// </summary>
	public class CsProgressBarEx : Control
	{
		#region Felder
		private Color backgroundColor = Color.White;
		private Color borderColor = Color.Black;
		private Color foregroundColor = Color.Green;
		private Color gradientStartColor = Color.Green;
		private Color gradientMiddleColor = Color.Yellow;
		private Color gradientEndColor = Color.Red;
		private Color progressTextColor = Color.Black;
		private Color progressTextHiglightColor = Color.White;
		private EsProgressBarType barType = EsProgressBarType.Standard;
		private Border3DStyle border3D = Border3DStyle.Flat;
		private bool enableBorder3D;
		private bool showProgressText = true;
		private bool smooth;
		private int minimum;
		private int maximum = 100;
		private int step = 10;
		/// <summary>
		/// Width of each segment when Smooth is false; segments are separated by a 1-pixel gap.
		/// </summary>
		private int segmentWidth = 8;
		private int value;
		#endregion

		public CsProgressBarEx()
		{
			// ResizeRedraw repaints the whole control after a size change, and double buffering
			// keeps frequent Value updates from flickering.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region Eigenschaften
		public Color BackgroundColor { get { return backgroundColor; } set { backgroundColor = value; Invalidate(); } }
		public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(); } }
		public Color ForegroundColor { get { return foregroundColor; } set { foregroundColor = value; Invalidate(); } }
		public Color GradientStartColor { get { return gradientStartColor; } set { gradientStartColor = value; Invalidate(); } }
		public Color GradientMiddleColor { get { return gradientMiddleColor; } set { gradientMiddleColor = value; Invalidate(); } }
		public Color GradientEndColor { get { return gradientEndColor; } set { gradientEndColor = value; Invalidate(); } }
		public Color ProgressTextColor { get { return progressTextColor; } set { progressTextColor = value; Invalidate(); } }
		public Color ProgressTextHiglightColor { get { return progressTextHiglightColor; } set { progressTextHiglightColor = value; Invalidate(); } }
		public EsProgressBarType BarType { get { return barType; } set { barType = value; Invalidate(); } }
		public Border3DStyle Border3D { get { return border3D; } set { border3D = value; Invalidate(); } }
		public bool EnableBorder3D { get { return enableBorder3D; } set { enableBorder3D = value; Invalidate(); } }
		public bool ShowProgressText { get { return showProgressText; } set { showProgressText = value; Invalidate(); } }

		/// <summary>
		/// true: durchgehender Balken, false: Segmente der Breite SegmentWidth mit 1 Pixel Abstand
		/// </summary>
		public bool Smooth { get { return smooth; } set { smooth = value; Invalidate(); } }
		public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
		public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }
		public int Step { get { return step; } set { step = value; } }
		public int SegmentWidth { get { return segmentWidth; } set { segmentWidth = value; Invalidate(); } }
		/// <summary>
		/// Value is not clamped when set; Fraction clamps when drawing, so values outside
		/// Minimum..Maximum show as an empty or a full bar.
		/// </summary>
		public int Value { get { return value; } set { this.value = value; Invalidate(); } }
		#endregion

		#region Zeichnen
		/// <summary>
		/// Anteil des Wertes zwischen Minimum und Maximum (0..1)
		/// </summary>
		private float Fraction
		{
			get
			{
				// Maximum <= Minimum yields 0, which avoids a division by zero and shows an empty
				// bar with "0 %".
				if (maximum <= minimum)
					return 0;
				// Example: Minimum 0, Maximum 200, Value 50 gives 0.25; Value 250 gives 1.
				return Math.Max(0, Math.Min(1, (float)(value - minimum) / (maximum - minimum)));
			}
		}

		private static Color Mix(Color a, Color b, float f)
		{
			// Linear interpolation per channel with full opacity. Example: Green (0,128,0) to
			// Yellow (255,255,0) at 0.5 gives (127,191,0).
			return Color.FromArgb(
				(int)(a.R + (b.R - a.R) * f),
				(int)(a.G + (b.G - a.G) * f),
				(int)(a.B + (b.B - a.B) * f));
		}

		/// <summary>
		/// Farbe an der Stelle f (0..1) des Verlaufs Start - Mitte - Ende
		/// </summary>
		private Color GradientColorAt(float f)
		{
			// The first half of f runs from start to middle, the second from middle to end; f =
			// 0.75 becomes Mix(middle, end, 0.5).
			if (f < 0.5f)
				return Mix(gradientStartColor, gradientMiddleColor, f * 2);
			return Mix(gradientMiddleColor, gradientEndColor, (f - 0.5f) * 2);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Leaves a 1-pixel frame for the border drawn last.
			Rectangle inner = new Rectangle(1, 1, Width - 2, Height - 2);
			// A control 2 pixels wide or high, or smaller, paints nothing at all, not even the
			// background.
			if (inner.Width <= 0 || inner.Height <= 0)
				return;

			using (SolidBrush back = new SolidBrush(backgroundColor))
				g.FillRectangle(back, ClientRectangle);
			if (BackgroundImage != null)
				g.DrawImage(BackgroundImage, ClientRectangle);

			// Truncates toward zero. Example: Width 202 gives inner width 200, and Fraction 0.25
			// gives 50 pixels.
			int barWidth = (int)(inner.Width * Fraction);
			Rectangle bar = new Rectangle(inner.X, inner.Y, barWidth, inner.Height);

			if (barWidth > 0)
			{
				Brush brush;
				switch (barType)
				{
					case EsProgressBarType.Gradient:
						// The brush spans inner rather than bar, so each pixel's color depends on
						// its position across the whole control.
						LinearGradientBrush lgb = new LinearGradientBrush(inner, gradientStartColor, gradientEndColor, LinearGradientMode.Horizontal);
						ColorBlend blend = new ColorBlend(3);
						blend.Colors = new Color[] { gradientStartColor, gradientMiddleColor, gradientEndColor };
						blend.Positions = new float[] { 0f, 0.5f, 1f };
						lgb.InterpolationColors = blend;
						brush = lgb;
						break;
					case EsProgressBarType.ColorChange:
						brush = new SolidBrush(GradientColorAt(Fraction));
						break;
					default:
						brush = new SolidBrush(foregroundColor);
						break;
				}

				// Widths of 0 or less fall back to a solid fill; a width of -1 would make the loop
				// step 0 and never end.
				if (smooth || segmentWidth <= 0)
				{
					g.FillRectangle(brush, bar);
				}
				else
				{
					// Example: bar from x 1 to 51 with SegmentWidth 8 draws segments at 1, 10, 19,
					// 28, 37 and 46, and the last is cut to 5 pixels.
					for (int x = bar.X; x < bar.Right; x += segmentWidth + 1)
						g.FillRectangle(brush, x, bar.Y, Math.Min(segmentWidth, bar.Right - x), bar.Height);
				}
				// Disposed by hand because the switch creates different brush types.
				brush.Dispose();
			}

			if (showProgressText)
			{
				// Example: Fraction 0.25 gives "25 %".
				string text = ((int)Math.Round(Fraction * 100)).ToString() + " %";
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				// Über dem Balken in der Hervorhebungsfarbe, daneben in der Textfarbe
				using (SolidBrush textBrush = new SolidBrush(progressTextColor))
				{
					// The text is drawn twice over the whole inner area. This clip keeps the first
					// pass right of the bar, and the next clip keeps the second pass over it, so
					// the text changes color exactly at the bar's edge.
					g.SetClip(new Rectangle(bar.Right, 0, Width - bar.Right, Height));
					g.DrawString(text, Font, textBrush, inner, sf);
				}
				using (SolidBrush textBrush = new SolidBrush(progressTextHiglightColor))
				{
					g.SetClip(bar);
					g.DrawString(text, Font, textBrush, inner, sf);
				}
				// Removes the clip so the border is drawn around the whole control.
				g.ResetClip();
			}

			if (enableBorder3D)
			{
				ControlPaint.DrawBorder3D(g, ClientRectangle, border3D);
			}
			else
			{
				// Without a 3D border, a 1-pixel line in BorderColor takes up the outermost
				// pixels.
				using (Pen pen = new Pen(borderColor))
					g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}
		#endregion
	}
}
