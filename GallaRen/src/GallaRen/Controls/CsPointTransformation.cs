/*
 * Converts a point from one control's client coordinates to another's by going through screen
 * coordinates.
 */
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Controls
{
    class CsPointTransformation
    {
        /// <summary>
        /// Label Position ermitteln
        /// </summary>
        public static Point PointToScreen(Control control, Point point)
        {
            // Walks up the parent chain, adding each control's position and half its non-client
            // size, which treats borders as equal on each side. Width 104 with client width 100
            // and Left 50 moves X from 10 to 62. The chain must reach a Form, whose own
            // PointToScreen finishes the conversion.
            while (true)
            {
                if (control is Form)
                {
                    point = control.PointToScreen(point);
                    return point;
                }

                point.X = point.X + (control.Width - control.ClientRectangle.Width) / 2;
                point.X = point.X + control.Left;
                point.Y = point.Y + (control.Height - control.ClientRectangle.Height) / 2;
                point.Y = point.Y + control.Top;
                control = control.Parent;
            }
        }

        public static Point TransformPointBetweenControls(Point sourcePoint, Control sourceControl, Control destControl)
        {
            // Null controls are only logged, and the method goes on afterwards.
            if (sourceControl == null)
                FmLogging.Write("** FEHLER: TransformPointBetweenControls: sourceControl = null!");

            if (destControl == null)
                FmLogging.Write("** FEHLER: TransformPointBetweenControls: destControl = null!");

            var sourcePointInScreenCoordinates = PointToScreen(sourceControl, sourcePoint);
            var point = destControl.PointToClient(sourcePointInScreenCoordinates);
            return point;
        }
    }
}
