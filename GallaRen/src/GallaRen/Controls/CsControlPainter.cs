/*
 * Static GDI+ helpers that paint background images and text for controls, and that pick a font
 * size so a string fits a rectangle. DrawBackgroundImage either tiles the image with a brush
 * anchored at the bounds origin, or gets a target rectangle from CalculateBackgroundImageRectangle
 * and draws only the part that overlaps the clip rectangle. Every AdjustFontToFitText overload
 * ends in the Rectangle overload. It measures with TextFitIntoRectangle, then changes the size by
 * fontIncrement per step in ShrinkFontToFit or GrowFontToFit. PaintScaledText chains that font
 * search with PaintText and GetStringFormat. Apart from the constant step size, nothing is kept
 * between calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace GallaRen.Controls {
    public class CsControlPainter {

        /// <summary>
        /// Size step added or removed on each iteration of ShrinkFontToFit and GrowFontToFit; it is
        /// passed as the size argument of the Font constructor.
        /// </summary>
        private const float fontIncrement = 1.0f;

        /// <summary>
        ///		Draws the background image rectangle for those parent Controls that
        ///		have BackgroundImageLayout settings other than Tile.
        /// </summary>		
        public static void DrawBackgroundImage(Graphics g, Image backgroundImage, Color backColor, ImageLayout backgroundImageLayout, Rectangle bounds, Rectangle clipRect) {
            // Only the Graphics argument is validated here; the image goes straight into the GDI+
            // calls below.
            if( g == null ) {
                throw new ArgumentNullException( "g" );
            }

            if( backgroundImageLayout == ImageLayout.Tile ) {
                Point scrollOffset = Point.Empty;
                // The brush is shifted by the bounds origin so the first tile starts at the
                // top-left of bounds instead of at the Graphics origin; for bounds at (0,0) the
                // Point.Empty test below skips the transform.
                scrollOffset = new Point( bounds.X, bounds.Y );

                // WrapMode.Tile repeats the image over whatever area is filled, and only clipRect
                // is filled, so painting stays inside the region being redrawn.
                using( TextureBrush backgroundBrush = new TextureBrush( backgroundImage, WrapMode.Tile ) ) {
                    if( scrollOffset != Point.Empty ) {
                        System.Drawing.Drawing2D.Matrix m = backgroundBrush.Transform;
                        m.Translate( scrollOffset.X, scrollOffset.Y );
                        backgroundBrush.Transform = m;
                    }

                    g.FillRectangle( backgroundBrush, clipRect );
                }
            }
            else {
                // For every layout except Tile, imageBounds is where the whole image would land
                // relative to bounds, and it may extend past clipRect.
                Rectangle imageBounds = CalculateBackgroundImageRectangle( bounds, backgroundImage, backgroundImageLayout );

                // The back colour is filled first so that areas the image does not cover (Center,
                // None or the Zoom margins) show it; Color.Transparent skips the fill and leaves
                // what is already drawn.
                if( backColor != Color.Transparent ) {
                    using( SolidBrush backB = new SolidBrush( backColor ) ) {
                        g.FillRectangle( backB, clipRect );
                    }
                }

                // When the image rectangle is not entirely inside the clip rectangle, only the
                // overlapping part is drawn, and each layout maps that part back to image pixels
                // differently.
                if( !clipRect.Contains( imageBounds ) ) {
                    if( backgroundImageLayout == ImageLayout.Stretch || backgroundImageLayout == ImageLayout.Zoom ) {
                        imageBounds.Intersect( clipRect );
                        g.DrawImage( backgroundImage, imageBounds );
                    }
                    else if( backgroundImageLayout == ImageLayout.None ) {
                        // None places the image at clipRect's location and copies pixels unscaled
                        // from the image's top-left corner; e.g. clipRect (50,40,100,80) with a
                        // 300x200 image at bounds (0,0) gives imageBounds (50,40,100,80) and
                        // source pixels (0,0,100,80).
                        imageBounds.Offset( clipRect.Location );
                        imageBounds.Intersect( clipRect );
                        g.DrawImage( backgroundImage, imageBounds, 0, 0, imageBounds.Width, imageBounds.Height, GraphicsUnit.Pixel );
                    }
                    else {
                        // Center, normal and any other.
                        Rectangle scrollRect = imageBounds;
                        scrollRect.Intersect( clipRect );

                        // imageRect is the visible part expressed in image coordinates:
                        // imageBounds (-20,10,200,50) clipped by (0,0,100,100) gives scrollRect
                        // (0,10,100,50), so source pixels starting at (20,0), 100x50, are drawn
                        // 1:1 at (0,10).
                        Rectangle imageRect = new Rectangle( new Point( scrollRect.X - imageBounds.X, scrollRect.Y - imageBounds.Y ), scrollRect.Size );
                        g.DrawImage( backgroundImage, scrollRect, imageRect.X, imageRect.Y, imageRect.Width, imageRect.Height, GraphicsUnit.Pixel );
                    }
                }
                else {
                    // Background Image is smaller compared to Client Rectangle.
                    ImageAttributes imageAttr = new ImageAttributes();
                    // The whole image is drawn into imageBounds; TileFlipXY sets how GDI+ samples
                    // beyond the image edge while scaling, so the outer rows and columns are not
                    // blended with transparent pixels.
                    imageAttr.SetWrapMode( WrapMode.TileFlipXY );
                    g.DrawImage( backgroundImage, imageBounds, 0, 0, backgroundImage.Width, backgroundImage.Height, GraphicsUnit.Pixel, imageAttr );

                    imageAttr.Dispose();
                }
            }
        }


        /// <summary>
        ///		Paints the glyph's text.
        /// </summary>		
        public static void PaintText(Graphics g, Rectangle rect, string text, Font font, Color foreColor, ContentAlignment alignment) {
            // The brush lives only for this call, but the TextRenderingHint set below stays on g
            // after return and applies to later text drawn with the same Graphics.
            using( SolidBrush foreBrush = new SolidBrush( foreColor ) ) {
                // The threshold is checked against the font's own Size, e.g. a 24 pt font gets
                // grayscale AntiAliasGridFit and a 12 pt font gets ClearTypeGridFit.
                if( font.Size > 20.0f ) {
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                }
                else {
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                }

                // Passing rect makes DrawString wrap and clip the text to it; alignment only
                // positions the text inside rect.
                StringFormat textStringFormat = GetStringFormat( alignment );
                g.DrawString( text, font, foreBrush, rect, textStringFormat );
            }
        }


        public static void PaintScaledText(Graphics g, Rectangle rect, string text, Font font, Color foreColor, ContentAlignment alignment) {
            // The text may only shrink here (shouldFontGrow false, word breaks allowed). A new
            // Font, if one is returned, is disposed after painting, while the caller's own font is
            // left untouched.
            Font scaledFont = AdjustFontToFitText( rect, text, font, false, true );
            PaintText( g, rect, text, scaledFont, foreColor, alignment );
            if( scaledFont != font ) {
                scaledFont.Dispose();
            }
        }

        public static void PaintScaledText(Image img, string text, Font font, Color foreColor, ContentAlignment alignment, float borderInPercent) {
            // borderInPercent is the total margin per axis, split evenly between both sides: a
            // 200x100 image with 10 gives a 180x90 rectangle at (10,5).
            int width = img.Width - (int)((img.Width / 100f) * borderInPercent);
            int height = img.Height - (int)((img.Height / 100f) * borderInPercent);
            Rectangle rect = new Rectangle( (img.Width - width) / 2, (img.Height - height) / 2, width, height );
            // The Graphics is created on the image itself, so the text ends up in the image's
            // pixels.
            Graphics g = Graphics.FromImage( img );
            PaintScaledText( g, rect, text, font, foreColor, alignment );
            g.Dispose();
        }


        /// <summary>
        /// Maps the nine ContentAlignment values to a vertical position (LineAlignment: Top,
        /// Middle, Bottom become Near, Center, Far) and a horizontal position (Alignment: Left,
        /// Center, Right become Near, Center, Far).
        /// </summary>
        public static StringFormat GetStringFormat(ContentAlignment contentAlignment) {
            StringFormat sf = StringFormat.GenericDefault;
            switch( contentAlignment ) {
                case ContentAlignment.MiddleCenter:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleRight:
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopCenter:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomCenter:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomRight:
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                    break;
            }
            // With HotkeyPrefix.Show an ampersand is not printed; the character after it is
            // underlined.
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            return sf;
        }


        /// <summary>
        /// Returns the top-left corner for a width x height box aligned inside rect. Offsets are
        /// computed relative to rect, then shifted by rect.Left and rect.Top. Example: rect
        /// (10,20,100,50), box 40x10, MiddleCenter gives X = 10 + (100-40)/2 = 40 and Y = 20 +
        /// (50-10)/2 = 40. A box larger than rect gets negative offsets and overhangs to the left
        /// or top.
        /// </summary>
        public static Point CalculateLeftEdgeTopEdge(ContentAlignment alignment, Rectangle rect, int width, int height) {
            Point glyphTopLeftCorner = new Point( 0, 0 );
            switch( alignment ) {
                case ContentAlignment.BottomCenter:
                    glyphTopLeftCorner.X = (rect.Width - width) / 2;
                    glyphTopLeftCorner.Y = rect.Height - height;
                    break;
                case ContentAlignment.BottomLeft:
                    glyphTopLeftCorner.X = 0;
                    glyphTopLeftCorner.Y = rect.Height - height;
                    break;
                case ContentAlignment.BottomRight:
                    glyphTopLeftCorner.X = rect.Width - width;
                    glyphTopLeftCorner.Y = rect.Height - height;
                    break;
                case ContentAlignment.MiddleCenter:
                    glyphTopLeftCorner.X = (rect.Width - width) / 2;
                    glyphTopLeftCorner.Y = (rect.Height - height) / 2;
                    break;
                case ContentAlignment.MiddleLeft:
                    glyphTopLeftCorner.X = 0;
                    glyphTopLeftCorner.Y = (rect.Height - height) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    glyphTopLeftCorner.X = rect.Width - width;
                    glyphTopLeftCorner.Y = (rect.Height - height) / 2;
                    break;
                case ContentAlignment.TopCenter:
                    glyphTopLeftCorner.X = (rect.Width - width) / 2;
                    glyphTopLeftCorner.Y = 0;
                    break;
                case ContentAlignment.TopLeft:
                    glyphTopLeftCorner.X = 0;
                    glyphTopLeftCorner.Y = 0;
                    break;
                case ContentAlignment.TopRight:
                    glyphTopLeftCorner.X = rect.Width - width;
                    glyphTopLeftCorner.Y = 0;
                    break;
            }
            glyphTopLeftCorner.X += rect.Left;
            glyphTopLeftCorner.Y += rect.Top;
            return glyphTopLeftCorner;
        }

        /// <summary>
        ///		Gets the dimesions of the passed in string in the passed in font
        ///	using TextRenderer helper class.
        /// </summary>		
        public static Size GetTextSize(string strText, Font font) {
            // TextRenderer measures the way GDI draws text, which can differ from the
            // Graphics.DrawString output produced by PaintText.
            return TextRenderer.MeasureText( strText, font );
        }


        /// <summary>
        ///		Adjusts the size of the control's text font and sets the font for the control.
        /// </summary>		
        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow) {
            // The Control overloads default to no border and to allowing word breaks.
            AdjustFontToFitText( control, text, baseFont, shouldFontGrow, 0, true );
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, bool allowWordBreak) {
            AdjustFontToFitText( control, text, baseFont, shouldFontGrow, 0, allowWordBreak );
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, int borderInPercent) {
            AdjustFontToFitText( control, text, baseFont, shouldFontGrow, borderInPercent, true );
        }

        public static void AdjustFontToFitText(Control control, string text, Font baseFont, bool shouldFontGrow, int borderInPercent, bool allowWordBreak) {
            // borderInPercent reduces only the height, e.g. a 100 px high client area with 10
            // leaves 90 px, and the width is kept. Only the rectangle's size matters to the font
            // search below.
            Rectangle rect = new Rectangle( control.ClientRectangle.Left, control.ClientRectangle.Right, control.ClientRectangle.Width, control.ClientRectangle.Height - (int)((control.ClientRectangle.Height / 100f) * borderInPercent) );
            Font fontToSet = AdjustFontToFitText( rect, text, baseFont, shouldFontGrow, allowWordBreak );
            // When the search returns a font that the control already holds, nothing is assigned.
            if( control.Font != fontToSet ) {
                control.Font = fontToSet;
            }
        }

        /// <summary>
        /// Unlike the Control overloads, this overload defaults to no word breaking.
        /// </summary>
        public static Font AdjustFontToFitText(Rectangle rect, string text, Font font, bool shouldFontGrow) {
            return AdjustFontToFitText( rect, text, font, shouldFontGrow, false );
        }

        /// <summary>
        /// Returns either font itself or a newly created Font, so a caller must dispose a result
        /// that differs from font. Text that fits keeps font unless shouldFontGrow is set. Text
        /// that does not fit always goes the shrink path.
        /// </summary>
        public static Font AdjustFontToFitText(Rectangle rect, string text, Font font, bool shouldFontGrow, bool allowWordBreak) {
            // if no text is present no calculation is needed, simply return the base font
            if( text == null || text == string.Empty ) {
                return font;
            }

            // try to fit the text box in the rect
            if( TextFitIntoRectangle( rect, text, font, allowWordBreak ) ) {
                // if this fits, check if the Text can grow
                if( shouldFontGrow ) {
                    // the Text can grow: do so
                    return GrowFontToFit( rect, text, font, allowWordBreak );
                }
                else {
                    // the Text cannot grow, return the base font
                    return font;
                }
            }
            else {
                // if the Text does not fit, shrink it
                return ShrinkFontToFit( rect, text, font, allowWordBreak );
            }
        }



        /// <summary>
        ///		Checks if the passed in text will fit into the rectangle using the font passed in.
        /// </summary>		
        public static bool TextFitIntoRectangle(Rectangle rect, string text, Font font, bool allowWordBreak) {
            // With WordBreak, MeasureText wraps at the proposed width and the measured height
            // grows with the number of lines; without it, each line of text is measured on its own
            // line.
            TextFormatFlags format = TextFormatFlags.Default;
            if( allowWordBreak ) {
                format |= TextFormatFlags.WordBreak;
            }
            Size textSize = TextRenderer.MeasureText( text, font, rect.Size, format );
            // Both dimensions must lie within the rectangle, and an equal size counts as fitting.
            return (textSize.Width <= rect.Width) && (textSize.Height <= rect.Height);
        }


        /// <summary>
        ///		Calculates the size of the passed in image keeping in the mind the property for ImageLayout.
        ///		No Ajusting is needed for ImageLayoutEnum.Tile.
        /// </summary>		
        private static Rectangle CalculateBackgroundImageRectangle(Rectangle bounds, Image backgroundImage, ImageLayout imageLayout) {
            // Starting from bounds keeps the bounds position unless a layout moves it; a null
            // image returns bounds unchanged.
            Rectangle resizedRect = bounds;

            if( backgroundImage != null ) {
                switch( imageLayout ) {
                    case ImageLayout.None:
                        resizedRect.Size = backgroundImage.Size;
                        return resizedRect;
                    case ImageLayout.Tile:
                        return resizedRect;
                    case ImageLayout.Center:
                        resizedRect.Size = backgroundImage.Size;
                        Size controlSize = bounds.Size;
                        // Center moves the image only along an axis where bounds is larger than
                        // the image; along an axis where the image is larger, it keeps the bounds'
                        // left or top edge and runs past the other side.
                        if( controlSize.Width > resizedRect.Width ) {
                            resizedRect.X = bounds.X + (controlSize.Width - resizedRect.Width) / 2;
                        }
                        if( controlSize.Height > resizedRect.Height ) {
                            resizedRect.Y = bounds.Y + (controlSize.Height - resizedRect.Height) / 2;
                        }
                        return resizedRect;
                    case ImageLayout.Stretch:
                        resizedRect.Size = bounds.Size;
                        return resizedRect;
                    case ImageLayout.Zoom:
                        Size imageSize = backgroundImage.Size;
                        // Zoom scales by the smaller of the two ratios so the whole image fits,
                        // then centres it along the other axis. Bounds 200x100 with a 400x100
                        // image give xRatio 0.5 and yRatio 1, so the width is 200, the height
                        // (int)(100*0.5+0.5) = 50 and Y = bounds.Y + 25. The +0.5 rounds to the
                        // nearest pixel.
                        float xRatio = (float)bounds.Width / (float)imageSize.Width;
                        float yRatio = (float)bounds.Height / (float)imageSize.Height;

                        if( xRatio >= yRatio ) {
                            resizedRect.Height = bounds.Height;
                            resizedRect.Width = (int)((imageSize.Width * yRatio) + 0.5);
                            // Centring is applied only when the bounds origin is not negative;
                            // otherwise the edge stays at bounds.X, and at bounds.Y in the branch
                            // below.
                            if( bounds.X >= 0 ) {
                                resizedRect.X = bounds.X + (bounds.Width - resizedRect.Width) / 2;
                            }
                        }
                        else {
                            resizedRect.Width = bounds.Width;
                            resizedRect.Height = (int)((imageSize.Height * xRatio) + 0.5);
                            if( bounds.Y >= 0 ) {
                                resizedRect.Y = bounds.Y + (bounds.Height - resizedRect.Height) / 2;
                            }
                        }
                        return resizedRect;
                }
            }
            return resizedRect;
        }


        /// <summary>
        /// Steps down by fontIncrement from font until the text fits or the next size would not
        /// exceed 2. A 10 pt font that never fits tries 9, 8 and so on down to 3 and stops there,
        /// because 3 - 1 = 2 fails the &gt; 2 test. The result can therefore still be larger than
        /// rect.
        /// </summary>
        private static Font ShrinkFontToFit(Rectangle rect, string text, Font font, bool allowWordBreak) {
            Font fontToFit = font;

            while( !TextFitIntoRectangle( rect, text, fontToFit, allowWordBreak ) && fontToFit.Size - fontIncrement > 2.0f ) {
                // Keep shirking the font until it fits or until a minimum is reached.

                Font oldFont = fontToFit; // Start by creating a new smaller font.
                // Each step builds a font from the base font's family name and style, so only the
                // size changes; intermediate fonts are disposed, but the caller's font never is.
                fontToFit = new Font( font.FontFamily.Name, fontToFit.Size - fontIncrement, font.Style );

                // Dispose old font, but don't dispose base font.
                if( oldFont != font ) {
                    oldFont.Dispose();
                }
            }
            return fontToFit;
        }

        /// <summary>
        /// Grows by fontIncrement and returns the largest size that still fits, e.g. 12 fits, 13
        /// fits, 14 fails, so 13 is returned. The failing font is disposed, and each fitting font
        /// is disposed once a larger one also fits. The loop ends only when a size fails to fit. It
        /// is called only after font itself fit, so the result is never smaller than font.
        /// </summary>
        private static Font GrowFontToFit(Rectangle rect, string text, Font font, bool allowWordBreak) {
            Font lastFittingFont = font;
            Font fontToFit = lastFittingFont;

            while( true ) {
                fontToFit = new Font( font.FontFamily.Name, fontToFit.Size + fontIncrement, font.Style );

                if( !TextFitIntoRectangle( rect, text, fontToFit, allowWordBreak ) ) {
                    // The new Font doesn't fit into the rectangle.
                    // Take the old one and dispose the new one
                    fontToFit.Dispose();
                    // return the last font that could be used
                    return lastFittingFont;
                }
                else {
                    // If the new font still fits in the rect, 
                    // dispose the old font and continue
                    if( lastFittingFont != font ) {
                        lastFittingFont.Dispose();
                    }
                    lastFittingFont = fontToFit;
                }
            }
        }

    }
}
