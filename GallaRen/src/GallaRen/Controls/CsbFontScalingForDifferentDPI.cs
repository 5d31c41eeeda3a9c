/*
 * Rescales every font in a control tree by 96 divided by the screen DPI. The resulting Font
 * objects are shared through a static cache, so controls with equal size, family and style reuse
 * one instance.
 */
using System.Collections.Generic;
using LorroMex.Helper;
using System.Windows.Forms;
using System.Drawing;
using System;

namespace GallaRen.Controls
{
    public class CsbFontScalingForDifferentDPI
    {
        private static List<Font> fontCache = new List<Font>();

        private static bool dpiErmittelt;
        private static float dpi = 96; // default

        private static float GetDPI(Control ctrl)
        {
            // DPI is read from the first control passed in and kept for the rest of the process.
            if (dpiErmittelt)
            {
                return dpi;
            }
            else
            {
                using (Graphics gfx = ctrl.CreateGraphics())
                {
                    dpi = gfx.DpiX;
                    gfx.Dispose();
                }
                dpiErmittelt = true;
                return dpi;
            }
        }
        public static void ChangeControlFonts(Control ctrl)
        {
            var currentDpi = GetDPI(ctrl);
            foreach (Control childCtrl in ctrl.Controls)
            {
                ChangeControlFonts(childCtrl);
            }
            // Each call divides the control's current size, so 12 pt at 144 DPI becomes 8 pt.
            // Calling again on the same tree shrinks it again, to about 5.33 pt.
            var updatedSize = 96 * ctrl.Font.SizeInPoints / currentDpi;
            try
            {
                var sizedFont = GetCachedFont(updatedSize, ctrl.Font.FontFamily, ctrl.Font.Style);
                if (sizedFont == null)
                {
                    sizedFont = new Font(ctrl.Font.FontFamily, updatedSize, ctrl.Font.Style);
                    AddFontInCache(sizedFont);
                }
                ctrl.Font = sizedFont;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, $"Kann Control-Font nicht anpassen.");
            }
        }

        private static void AddFontInCache(Font font)
        {
            fontCache.Add(font);
        }

        private static Font GetCachedFont(float size, FontFamily fontFamily, FontStyle style)
        {
            foreach (var font in fontCache)
            {
                // Sizes match after rounding to two decimals and families match by name; cached
                // fonts are never removed or disposed.
                if (Math.Round(font.Size, 2) == Math.Round(size, 2) && font.FontFamily.Name == fontFamily.Name && font.Style == style)
                {
                    return font;
                }
            }
            return null;
        }
    }
}
