/*
 * Measures text with TextRenderer and tells whether it fits a rectangle, inclusive on both axes;
 * only the rectangle's size is used, never its position.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GallaRen.Controls
{
    public class CsFontMeasuring
    {
        public static Size GetTextSize(string strText, Font font)
        {
            return TextRenderer.MeasureText(strText, font);
        }

        public static Size GetTextSize(Rectangle rect, string text, Font font, bool allowWordBreak)
        {
            var style = TextFormatFlags.Default;

            // With word breaking, the proposed width caps the line length, so long text wraps and
            // grows in height instead.
            if (allowWordBreak)
            {
                style |= TextFormatFlags.WordBreak;
            }

            return TextRenderer.MeasureText(text, font, rect.Size, style);
        }

        public static bool FitsTextIntoRectangle(Rectangle rect, string text, Font font, bool allowWordBreak)
        {
            var size = GetTextSize(rect, text, font, allowWordBreak);
            return size.Width <= rect.Width && size.Height <= rect.Height;
        }
    }
}
