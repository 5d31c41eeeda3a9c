/*
 * Supplies chart colours and gradient fills from a fixed palette of 20 colours. GetColor and
 * GetFill wrap indexes modulo the palette length. Each gradient fill is built from three shades
 * that GetDarkColor derives from one base colour with increasing arguments.
 */
using System;
using ZedGraph;
using System.Drawing;
using LorroMex.Helper;

namespace GallaRen.Chart
{
    public class CsChartFillColor
    {
        /// <summary>
        /// Twenty base colours. The modulo lookup maps index 23 to 23 % 20 = 3, the fourth entry.
        /// </summary>
        static Color[] colors = 
            {
                // for colors see http://www.colourlovers.com/palette/162176/Dumpster_Fire
                Color.FromArgb( 106, 156, 212 ),
                Color.FromArgb( 231, 123, 102 ),
                Color.FromArgb( 176, 243, 114 ),
                Color.FromArgb( 239, 216, 91 ),
                Color.FromArgb( 225, 221, 217 ),
                Color.FromArgb( 198, 166, 95 ),
                Color.FromArgb( 195, 223, 250 ),
                Color.FromArgb( 249, 204, 177 ),
                Color.FromArgb( 178, 186, 52 ),
                Color.FromArgb( 132, 179, 176 ),
                Color.FromArgb( 239, 154, 87 ),
                Color.FromArgb( 242, 224, 52 ),
                Color.FromArgb( 175, 127, 196 ),
                Color.FromArgb( 113, 130, 39 ),
                Color.FromArgb(  84, 66,  96 ),
                Color.FromArgb( 212, 90,  29 ),
                Color.FromArgb( 101, 101, 65 ),
                Color.FromArgb( 149, 35,  40 ),
                Color.FromArgb(  78, 103, 96 ),
                Color.FromArgb( 120, 79,  49 ),
            };

        /// <summary>
        /// Builds a new gradient from the first palette colour on every access, so callers never
        /// share one Fill object.
        /// </summary>
        public static Fill BarFill 
        { 
            get { return CreateGradientFill(colors[0]); }
        }

        /// <summary>
        /// Uses a three-colour Fill with angle 1 and FillType.Brush so the gradient brush is drawn.
        /// The shades come from GetDarkColor with arguments 1, 30 and 60.
        /// </summary>
        public static Fill CreateGradientFill(Color color)
        {
            Fill result = new Fill
                (
                    color.GetDarkColor(1),
                    color.GetDarkColor(30),
                    color.GetDarkColor(60), 1
                )
            {
                Type = FillType.Brush
            };

            return result;
        }

        public static Fill CreateGradientFill(int r, int g, int b)
        {
            return CreateGradientFill(Color.FromArgb( r, g, b ));
        }

        /// <summary>
        /// The index must not be negative: a negative remainder such as -1 % 20 = -1 falls outside
        /// the array. GetColor has the same requirement.
        /// </summary>
        public static Fill GetFill(int index)
        {
            return CreateGradientFill( colors[ index % colors.Length ] );
        }

        public static Color GetColor(int index)
        {
            return colors[index % colors.Length];
        }
    }
}
