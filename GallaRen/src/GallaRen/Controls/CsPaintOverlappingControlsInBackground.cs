/*
 * Draws images of sibling controls that overlap a control into the Graphics of that control's
 * paint event, shifted into the control's own coordinates.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GallaRen.Controls
{
    /// <summary>
    /// Alle darueberliegende Controls werden hinter dem aktuellen Control gezeichnet.
    /// Problem dabei ist, das Fenster muessen zusaetzlich behandelt werden.
    /// </summary>
    public class CsPaintOverlappingControlsInBackground
    {
        public static void Run(Control control, PaintEventArgs e)
        {
            var graphics = e.Graphics;
            if (control.Parent == null) return;

            var childIndex = control.Parent.Controls.GetChildIndex(control);

            // Takes the siblings after this control in the parent's collection, which in WinForms
            // z-order lie behind it. It starts with the back-most, so nearer ones are drawn over
            // farther ones.
            for (var i = control.Parent.Controls.Count - 1; i > childIndex; i--)
            {
                PaintControlInBackground(control.Parent.Controls[i], control, graphics);
            }
        }

        private static void PaintControlInBackground(Control from, Control into, Graphics intoGraphics)
        {
            if (from.Bounds.IntersectsWith(into.Bounds) && from.Visible)
            {
                var current = new Bitmap(from.Width, from.Height, intoGraphics);
                from.DrawToBitmap(current, from.ClientRectangle);
                // Moves the origin by the sibling's offset: a sibling at (30,20) and a control at
                // (10,10) give (20,10). The next translation undoes it.
                intoGraphics.TranslateTransform(from.Left - into.Left, from.Top - into.Top);
                intoGraphics.DrawImageUnscaled(current, Point.Empty);
                intoGraphics.TranslateTransform(into.Left - from.Left, into.Top - from.Top);
                current.Dispose();
            }
        }
    }
}
