/*
 * Derives darker, lighter or gray variants of a System.Drawing colour channel by channel. The dark
 * and light methods shift red, green and blue by one shared amount or by one amount per channel,
 * clamping each to the byte range. They build the result with the three-argument FromArgb, so the
 * returned colour is fully opaque whatever the input alpha.
 */
using System;
using System.Drawing;

namespace LorroMex.Helper
{
    public static class ColorExtensions
    {
        public static Color GetDarkColor(this Color c, byte d)
        {
            byte newR = 0;
            byte newG = 0;
            byte newB = 0;
            // A channel not greater than the amount becomes 0, so R = 20 with d = 30 gives 0
            // instead of wrapping around.
            if (c.R > d)
                newR = (byte)(c.R - d);
            if (c.G > d)
                newG = (byte)(c.G - d);
            if (c.B > d)
                newB = (byte)(c.B - d);

            Color c2 = Color.FromArgb(newR, newG, newB);
            return c2;
        }

        public static Color GetDarkColor(this Color c, byte dr, byte dg, byte db)
        {
            byte newR = 0;
            byte newG = 0;
            byte newB = 0;
            if (c.R > dr)
                newR = (byte)(c.R - dr);
            if (c.G > dg)
                newG = (byte)(c.G - dg);
            if (c.B > db)
                newB = (byte)(c.B - db);

            Color c2 = Color.FromArgb(newR, newG, newB);
            return c2;
        }

        public static Color GetLightColor(this Color c, byte d)
        {
            byte newR = 255;
            byte newG = 255;
            byte newB = 255;
            // The sum is computed as int, so it cannot wrap; R = 250 with d = 10 gives 260, which
            // fails the test and leaves 255.
            if ((c.R + d) < 255)
                newR = (byte)(c.R + d);
            if ((c.G + d) < 255)
                newG = (byte)(c.G + d);
            if ((c.B + d) < 255)
                newB = (byte)(c.B + d);

            Color c2 = Color.FromArgb(newR, newG, newB);
            return c2;
        }

        public static Color GetLightColor(this Color c, byte dr, byte dg, byte db)
        {
            byte newR = 255;
            byte newG = 255;
            byte newB = 255;
            if ((c.R + dr) < 255)
                newR = (byte)(c.R + dr);
            if ((c.G + dg) < 255)
                newG = (byte)(c.G + dg);
            if ((c.B + db) < 255)
                newB = (byte)(c.B + db);

            Color c2 = Color.FromArgb(newR, newG, newB);
            return c2;
        }

        /// <summary>
        /// Konvertiert eine Farbe Graustufen, lässt aber 100% transparente Farben unverändert
        /// </summary>
        /// <param name="originalColor">Eingangsfarbe</param>
        /// <returns>Standardgrau</returns>
        public static Color ToGrayScale(this Color originalColor)
        {
            // Every colour with alpha zero is kept; every other colour becomes opaque gray.
            if (originalColor.A == 0)
                return originalColor;

            // Weights red, green and blue by 0.299, 0.587 and 0.114 and truncates the sum; pure
            // red (255, 0, 0) gives 76.
            int grayShade = (int)((originalColor.R * .299) + (originalColor.G * .587) + (originalColor.B * .114));
            return Color.FromArgb(grayShade, grayShade, grayShade);
        }
    }
}
