/*
 * Finds a font size at which text fits a rectangle by stepping one point at a time: down while the
 * text overflows, or, when growth is asked for, up while it still fits, under an optional cap. The
 * control overloads build the rectangle from the client area and assign the result to the control.
 * Each step makes a new Font; intermediate ones are disposed, and the caller's font never is.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    public class CsFontScaling
    {
        private const float fontIncrement = 1f;

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow)
        {
            AdjustFontToFitText(control, text, baseFont, shouldFontGrow, 0, true);
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, bool allowWordBreak)
        {
            AdjustFontToFitText(control, text, baseFont, shouldFontGrow, 0, allowWordBreak);
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, int borderInPercent)
        {
            AdjustFontToFitText(control, text, baseFont, shouldFontGrow, borderInPercent, true);
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, int borderInPercent, bool allowWordBreak, float maxFontSize = 0)
        {
            // Height is cut by borderInPercent of itself, so 50 px at 10 % gives 50 - 5 = 45; the
            // measuring below uses only the rectangle's size.
            var rect = new Rectangle(
                control.ClientRectangle.Left,
                control.ClientRectangle.Right,
                control.ClientRectangle.Width,
                control.ClientRectangle.Height - (int)(control.ClientRectangle.Height / 100f  * borderInPercent)
                );

            var newFont = AdjustFontToFitText(rect, text, baseFont, shouldFontGrow, allowWordBreak, maxFontSize);
            // Reference comparison: the font is reassigned only when a different Font object came
            // back.
            if (control.Font != newFont)
            {
                control.Font = newFont;
            }
        }

        public static Font AdjustFontToFitText(Rectangle rect, string text, Font font, bool shouldFontGrow)
        {
            // Unlike the control overloads, this one defaults to no word breaking.
            return AdjustFontToFitText(rect, text, font, shouldFontGrow, false);
        }
        public static Font AdjustFontToFitText(Rectangle rect, string text, Font font, bool shouldFontGrow, bool allowWordBreak, float maxFontSize = 0)
        {
            if (text == null || text == string.Empty)
            {
                return font;
            }

            // Fits current font
            if (CsFontMeasuring.FitsTextIntoRectangle(rect, text, font, allowWordBreak))
            {
                // A maxFontSize of 0 means no cap; a font already at or above the cap is returned
                // as is.
                if (!shouldFontGrow || maxFontSize > 0 && font.Size >= maxFontSize)
                {
                    return font;
                }

                return GrowFontToFit(rect, text, font, allowWordBreak, maxFontSize);
            }

            // DOes NOT fits current font
            return ShrinkFontToFit(rect, text, font, allowWordBreak);
        }

        private static Font ShrinkFontToFit(Rectangle rect, string text, Font currentfont, bool allowWordBreak)
        {
            var fontWork = currentfont;

            // Stops once the text fits or the next step would reach 2 points or less, so the
            // result can still overflow; from 5 points it goes to 4, then 3, and stops there.
            while (!CsFontMeasuring.FitsTextIntoRectangle(rect, text, fontWork, allowWordBreak) && fontWork.Size - fontIncrement > 2)
            {
                var current = fontWork;
                fontWork = new Font(currentfont.FontFamily.Name, fontWork.Size - fontIncrement, currentfont.Style);
                // Intermediate fonts are disposed, but the caller's original is left alone.
                if (current != currentfont)
                {
                    current.Dispose();
                }
            }

            return fontWork;
        }

        private static Font GrowFontToFit(Rectangle rect, string text, Font font, bool allowWordBreak, float maxFontSize = 0)
        {
            var fontWork = font;
            var lastFit = font;

            // Dispose: nur Originalobjekt von Parameter nicht abraeumen
            while (true)
            {
                var currentFontSize = fontWork.Size + fontIncrement;
                // At the cap the current font is returned, which is the last one that fit; from 10
                // with a cap of 12 it tries 11 and 12, then returns the 12-point font.
                if (maxFontSize > 0 && currentFontSize > maxFontSize)
                {
                    return fontWork;
                }

                fontWork = new Font(font.FontFamily.Name, currentFontSize, font.Style);

                // The first size that overflows is thrown away and the previous fitting one
                // returned.
                if (!CsFontMeasuring.FitsTextIntoRectangle(rect, text, fontWork, allowWordBreak))
                {
                    fontWork.Dispose();
                    return lastFit;
                }

                // Dispose: lastFit => ist immer neu weil Schrift am wachsen ist
                if (lastFit != font)
                {
                    lastFit.Dispose();
                }

                lastFit = fontWork;
            }
        }
    }
}
