/*
 * Builds GDI+ regions covering the non-transparent part of an image and caches them on disk as raw
 * region data. A pixel counts as transparent when it equals the given colour or Color.Transparent,
 * or has alpha 0. CreateInvertedRegion collects the transparent pixels as one-pixel-high
 * rectangles, and the public Create overloads subtract that from a bounding rectangle. The
 * path-taking Create reads the cache through GetFromFile first and only computes and saves the
 * region when nothing usable is stored.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	public class CsClippingRegion
	{
		public static Region Create(string Path, Control Ctrl, Image Img, Color TransparentColor, bool HasHole)
		{		
			Region Reg = GetFromFile(Path);
			if(Reg != null)
			{
				return (Reg); 
			}
			else
			{
				Reg = Create(Ctrl, Img, TransparentColor, HasHole); 
				if(Reg != null)
				{
					SaveToFile(Path, Reg); 
				}
				return Reg; 
			}
		}
		/// <summary>
		/// Bounds are the control's client rectangle, so parts of the client area beyond the image
		/// stay inside the region and parts of the image beyond it are cut off.
		/// </summary>
		public static Region Create(Control Ctrl, Image Img, Color TransparentColor, bool HasHole)
		{
			Region Reg = CreateInvertedRegion(Img, TransparentColor, HasHole);

			Region R = new Region(Ctrl.ClientRectangle);
			R.Exclude(Reg); 
			return R; 
		}

		public static Region Create(Image Img, Color TransparentColor, bool HasHole)
		{
			Region Reg = CreateInvertedRegion(Img, TransparentColor, HasHole);

			Region R = new Region(new Rectangle(0,0,Img.Width,Img.Height));
			R.Exclude(Reg); 
			return R; 
		}

		/// <summary>
		/// Without HasHole only the transparent runs at the left and right edge of each row are
		/// collected, so enclosed transparent pixels count as opaque; with HasHole every
		/// transparent run is collected. Example: a 10-pixel row with pixels 0-2 and 8-9
		/// transparent adds rectangles at x 0 width 3 and x 8 width 2. Work happens on a copy of
		/// Img; on failure the error is logged and null returned.
		/// </summary>
		static Region CreateInvertedRegion(Image Img, Color TransparentColor, bool HasHole)
		{

			Rectangle rectan = new Rectangle(0,0,0,0); 
			Bitmap Bmp = new Bitmap(Img); 
			Region Reg = new Region(new Rectangle(0,0,0,0)); 

			rectan.Height = 1; 
			
			try
			{
				Color DC; 
				int xRun, x;
				for (int yRun = 0; yRun < Bmp.Height; ++yRun)
				{
					if(!HasHole)
					{
						rectan.X = 0; 
						rectan.Y = yRun; 
						rectan.Width = 0; 
						for (xRun = 0; xRun < Bmp.Width; ++xRun) 
						{
							DC = Bmp.GetPixel(xRun, yRun); 
							if(DC.Equals(TransparentColor) || 
								DC.Equals(System.Drawing.Color.Transparent) || 
								DC.A == 0)
							{
								rectan.Width++;
							}
							else
							{
								break; 
							}	
						}	

						if(rectan.Width > 0)
						{
							Reg.Union(rectan); 

						}
						x = xRun; 
						rectan.X = 0; 
						rectan.Y = yRun; 
						rectan.Width = 0; 

						// The right-hand scan stops at the first opaque pixel found from the left,
						// so a fully transparent row, where that index equals the width, is not
						// added twice.
						for (xRun = Bmp.Width - 1; xRun >= x; xRun--) 
						{
							DC = Bmp.GetPixel(xRun, yRun); 
							if(DC.Equals(TransparentColor) || 
								DC.Equals(System.Drawing.Color.Transparent) || 
							DC.A == 0)
							{
								rectan.X = xRun; 
								rectan.Width++;
							}
							else
							{
								break; 
							}	
						}	

						if(rectan.Width > 0)
						{
							Reg.Union(rectan); 

						}
					}
					else
					{
						for (xRun = 0; xRun < Bmp.Width; ++xRun) 
						{
							rectan.X = xRun; 
							rectan.Y = yRun; 
							rectan.Width = 0; 
							
							// Shares xRun with the outer loop: it consumes a transparent run, and
							// the outer increment then steps past the opaque pixel that ended it.
							for (; xRun < Bmp.Width; ++xRun) 
							{
								DC = Bmp.GetPixel(xRun, yRun); 
								if(DC.Equals(TransparentColor) || 
									DC.Equals(System.Drawing.Color.Transparent) || 
									DC.A == 0)
								{
									rectan.Width++;
								}
								else
								{
									break; 
								}	
							}	

							if(rectan.Width > 0)
							{
								Reg.Union(rectan); 

							}
						}
					}
				}
				Bmp.Dispose(); 
				return Reg; 
			}
			catch (Exception ex)
			{
				FmExceptionHandling.LogException(ex, "Fehler beim Erzeugen der Region aus einer Grafik");
				return null; 
			}
		}

		
		/// <summary>
		/// Stores only the region's raw data bytes, the form GetFromFile rebuilds a region from.
		/// </summary>
		public static bool SaveToFile(string Path, Region Reg)
		{
			return  (FmBinarySerializer.Serialize(Path, Reg.GetRegionData().Data));
		}

		/// <summary>
		/// RegionData has no public constructor, so one is taken from an empty region and its bytes
		/// replaced by the stored ones; a missing or unreadable file gives null so the caller
		/// recomputes.
		/// </summary>
		public static Region GetFromFile(string Path)
		{
			try
			{
				Region R1 = new Region(new Rectangle(0,0,0,0)); 
				RegionData RD = R1.GetRegionData(); 
				RD.Data = (byte[]) FmBinarySerializer.Deserialize(Path); 
				if(RD.Data == null)
				{
					return null; 
				}
				Region R2 = new Region(RD); 
				return R2; 
			}
			catch
			{
				return null; 
			}
		}
	}
}
