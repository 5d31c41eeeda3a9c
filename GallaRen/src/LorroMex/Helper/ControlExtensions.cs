using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace LorroMex.Helper
{
    public static class ControlExtensions
    {
        /// <summary>
        /// sizeFactor is a fraction of the parent's outer size, at most 1. Returns true only if the
        /// size changed; the control is centred in either case.
        /// </summary>
        public static bool ScaleAndCenterInParent(this Control control, float sizeFactor)
        {
            // Ergebnisflag
            bool resized = false;

            // Skalierungsfaktor auf 1 begrenzen
            if (sizeFactor > 1)
                throw (new Exception(String.Format("SizeFactor ('{0}') darf nicht größer als 1 sein.", sizeFactor)));

            // Without a parent, nothing is resized or moved.
            if (control.Parent == null)
                return resized;

            // Neue Größe berechnen (SizeFactor holen)
            Int32 newW = (Int32)(control.Parent.Width * sizeFactor);
            // Example: a parent of 800x600 with factor 0.5 gives 400x300.
            Int32 newH = (Int32)(control.Parent.Height * sizeFactor);

            // Auf Maximalgröße begrenzen
            if (control.MaximumSize.Width != 0)
                newW = Math.Min(newW, control.MaximumSize.Width);
            // A MaximumSize component of 0 means no limit in Windows Forms, so only non-zero
            // components cap the size.
            if (control.MaximumSize.Height != 0)
                newH = Math.Min(newH, control.MaximumSize.Height);

            if (control.Width != newW || control.Height != newH)
            {
                control.Size = new Size(newW, newH);
                resized = true;
            }

            // Fenster zentrieren
            control.CenterInParent();

            return resized;
        }

        /// <summary>
        /// Centres within the parent's client area, while ScaleAndCenterInParent scales from the
        /// parent's outer size. A control larger than the client area gets a negative offset.
        /// </summary>
        public static void CenterInParent(this Control c)
        {
            if (c.Parent == null)
                return;

            // Neue Position berechnen
            // Width /2, abzgl. Hälfte Dialogbreite
            Int32 newX = (c.Parent.ClientSize.Width - c.Width) / 2;
            // Height /2, abzgl. Hälfte Dialoghöhe
            Int32 newY = (c.Parent.ClientSize.Height - c.Height) / 2;
            // Punkt der neuen Position nehmen
            Point p = new Point(newX, newY);
            // Wenn Position geändert, dann Position aktualisieren
            if (!p.Equals(c.Location))
                c.Location = p;
        }

        public static Point GetCenterInScreen(this Control c)
        {
            // Converts the top-left corner to screen coordinates before adding half the size.
            Point location = c.PointToScreen(Point.Empty);
            Int32 x = location.X + c.Width / 2;
            Int32 y = location.Y + c.Height / 2;

            return new Point(x, y);
        }

        public static Point GetCenterInParent(this Control c)
        {
            // Based on Left and Top, i.e. coordinates in the parent's client area.
            Int32 x = c.Left + c.Width / 2;
            Int32 y = c.Top + c.Height / 2;

            return new Point(x, y);
        }

        public static void SetCenter(this Control c, Point center)
        {
            // Inverse of GetCenterInParent. Both halve with the same integer division, so a round
            // trip keeps the position even for odd sizes.
            c.Left = center.X - c.Width / 2;
            c.Top = center.Y - c.Height / 2;
        }

        /// <summary>
        /// Einheitliche Art und Weise dem Control den Fokus zu setzen (falls man ein anderes Vorgehen haben will, muss man nur diese Methode ändern)
        /// </summary>
        public static void SetFocus(this Control c)
        {
            c.Select();
            c.Focus();
        }

        /// <summary>
        /// Control auf verfügbaren Platz skalieren
        /// </summary>
        /// <param name="c">Das zu skalierende Steuerelement</param>
        /// <param name="availableRect">Der verfügbare Platz</param>
        /// <param name="proportionalResizing">Darf das Seitenverhältnis geändert werden?</param>
        /// <param name="minHorBorderInPercent">Der freizuhaltende Rand in horizontale Richtung in Prozent</param>
        /// <param name="minVertBorderInPercent">Der freizuhaltende Rand in vertikale Richtung in Prozent</param>
        public static void ResizeInRect(this Control c, Rectangle availableRect, Boolean proportionalResizing, Int32 minHorBorderInPercent, Int32 minVertBorderInPercent)
        {
            // Size and position are assigned together through Bounds, so the control is laid out
            // once.
            c.Bounds = GallaRen.Layout.FmScaling.ResizeInRect(c.Size, c.MinimumSize, c.MaximumSize, 
                                                            availableRect, 
                                                            proportionalResizing, 
                                                            minHorBorderInPercent, minVertBorderInPercent);
        }
    }
}
