/*
 * Computes sizes and placement for showing content of one size inside a space of another. FitSize
 * scales while keeping the aspect ratio, and ResizeInRect derives the allowed area from percentage
 * borders and min/max limits, then centers the result.
 */
using System;
using System.Drawing;

namespace GallaRen.Layout
{
  public class FmScaling
  {
    public static Size FitSize(Size originalSize, Size maxSize, int border, bool maximize)
    {
      double fakt = 1;
      Size neueSize = originalSize;

      int maxWidth = maxSize.Width - border*2;
      int maxHeight = maxSize.Height - border*2;

      // Width is fitted first; with maximize the content is also enlarged to the full width. For
      // example, 800x600 into 500x500 with border 10 gives a 480x480 box and a size of 480x360.
      if (originalSize.Width > maxWidth | maximize)
      {
        fakt = (double)maxWidth / originalSize.Width;
        neueSize.Width = maxWidth;
        neueSize.Height = (int)(fakt * originalSize.Height);
      }

      // If the height still overflows, both sides shrink again; 300x900 into a 480x480 box gives
      // 160x480.
      if (neueSize.Height > maxHeight)
      {
        fakt = (double)maxHeight / neueSize.Height;
        neueSize.Width = (int)(fakt * neueSize.Width);
        neueSize.Height = maxHeight;
      }

      return neueSize;
    }

    public static Rectangle ResizeInRect(Size originalSize, Size minSize, Size maxSize, Rectangle availableRect, bool proportional, int minHorBorderInPercent, int minVertBorderInPercent)
    {
      int minHorBorder = (availableRect.Width * minHorBorderInPercent) / 100;
      int minVertBorder = (availableRect.Height * minVertBorderInPercent) / 100;

      int maxAbbildungsbreite = availableRect.Width - minHorBorder * 2;
      int maxAbbildungshoehe = availableRect.Height - minVertBorder * 2;

      if (minSize != Size.Empty)
      {
        maxAbbildungsbreite = Math.Max(maxAbbildungsbreite, minSize.Width);
        maxAbbildungshoehe = Math.Max(maxAbbildungshoehe, minSize.Height);
      }

      // Applied after minSize, so maxSize wins when the two conflict.
      if (maxSize != Size.Empty)
      {
        maxAbbildungsbreite = Math.Min(maxAbbildungsbreite, maxSize.Width);
        maxAbbildungshoehe = Math.Min(maxAbbildungshoehe, maxSize.Height);
      }

      Size abbildungssize = new Size(maxAbbildungsbreite, maxAbbildungshoehe);

      if (proportional)
        abbildungssize = FitSize(originalSize, new Size(maxAbbildungsbreite, maxAbbildungshoehe), 0, true);

      // Centers the size; the offset turns negative when the result is larger than availableRect.
      int rectAbbildungsHorOffset = (availableRect.Width - abbildungssize.Width) / 2;
      int rectAbbildungsVertOffset = (availableRect.Height - abbildungssize.Height) / 2;

      Rectangle rectAbbildung = new Rectangle(availableRect.Left + rectAbbildungsHorOffset, availableRect.Top + rectAbbildungsVertOffset, abbildungssize.Width, abbildungssize.Height);
      return rectAbbildung;
    }
  }
}
