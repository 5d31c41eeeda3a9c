/*
 * Turns images into bitmaps sized and formatted for a given control, reads and writes single image
 * property items, and saves JPEG files in place. The Control-based ReadCompatibleBitmapFromFile
 * overloads and all CreateCompatibleBitmap overloads funnel into the seven-parameter
 * CreateCompatibleBitmap. That method picks a target size through ScaleImageSize or
 * ScaleImageSizeUpAndDown and redraws the source onto a new bitmap. The file-based integer setter
 * writes through SaveJpegImageAndDispose, which, like SaveJpegImageAndReload, saves via
 * SaveJpegImage to a temporary sibling file, moves it over the original and restores the original
 * file times. Most failures are logged or swallowed and come back as null, false, an empty string
 * or a sentinel number.
 */
using System; 
using System.Drawing; 
using System.Drawing.Imaging;
using System.Windows.Forms; 
using LorroMex.Helper; 
 
namespace GallaRen.Controls
{
    public class CsBitmapHelper
    {
        /// <summary>
        /// Grayscale matrix in GDI+ row-vector order: the first row is how much red feeds each
        /// output channel, so every output R, G and B becomes 0.299R + 0.587G + 0.114B while alpha
        /// passes through unchanged; pure red 255,0,0 becomes about 76,76,76.
        /// </summary>
        private static float[][] _colorMatrixElements = {
            new float[]{0.299f, 0.299f, 0.299f, 0, 0},
            new float[]{0.587f, 0.587f, 0.587f, 0, 0},
            new float[]{0.114f, 0.114f, 0.114f, 0, 0},
            new float[]{0,      0,      0,      1, 0},
            new float[]{0,      0,      0, 0, 1}
     };

        private static ColorMatrix _grayscaleColorMatrix = new ColorMatrix(
        _colorMatrixElements);

        /// <summary>
        /// Returns a new ImageAttributes on each call carrying the shared grayscale matrix, applied
        /// to bitmaps only; hand it to a DrawImage overload that takes attributes, and the caller
        /// owns and disposes it.
        /// </summary>
        public static System.Drawing.Imaging.ImageAttributes GetGrayscaleAttributes()
        {
            System.Drawing.Imaging.ImageAttributes imageAttributes = new ImageAttributes();

            imageAttributes.SetColorMatrix(_grayscaleColorMatrix, ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);

            return imageAttributes; 

        }
       
        /// <summary>
        /// Copies at the image's own size: the call chains through the three-, five- and
        /// six-argument overloads, which fill in no high quality, no disposal, kept aspect ratio
        /// and no growing.
        /// </summary>
        public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp)
        {
            return CreateCompatibleBitmap(ctrl, bmp, false);
         
        }
		/// <summary>
		/// Keeps the aspect ratio when scaling.
		/// </summary>
		public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp, bool scale, bool highQuality, bool disposeOldBitmap)
		{
			return CreateCompatibleBitmap(ctrl, bmp, scale, highQuality,disposeOldBitmap,true); 
		}

		/// <summary>
		/// Defaults highQuality and disposeOldBitmap to false, unlike the optional defaults of the
		/// full overload.
		/// </summary>
		public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp, bool scale)
		{
			return CreateCompatibleBitmap(ctrl, bmp, scale, false,false); 
		}
		/// <summary>
		/// Never grows, so with scaling on the image can only shrink to fit.
		/// </summary>
		public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp, bool scale, bool highQuality, bool disposeOldBitmap, bool keepAspectRatio)
		
		{
			return CreateCompatibleBitmap(ctrl,bmp, scale, highQuality,disposeOldBitmap,keepAspectRatio,false); 
		}

        /// <summary>
        /// resizeImage entspricht scale, das Seitenverhältnis bleibt erhalten.
        /// </summary>
        public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp, bool highQuality, bool resizeImage)
        {
            // Argument order differs from the callee: resizeImage becomes scale and highQuality
            // moves to fourth place; the aspect ratio is kept, nothing grows and the source is
            // kept.
            return CreateCompatibleBitmap(ctrl, bmp, resizeImage, highQuality, false, true, false);
        }

        /// <summary>
        /// Size rules: without scale the source size is kept; with keepAspectRatio the image is
        /// fitted to the control's outer Width and Height, only shrinking, or also enlarging when
        /// grow is set; otherwise it is stretched to the client area. The source is disposed only
        /// after a successful draw; on any failure the error is logged, null is returned and the
        /// source is left alone.
        /// </summary>
        public static Bitmap CreateCompatibleBitmap(Control ctrl, Image bmp, bool scale = true, bool highQuality = true, bool disposeOldBitmap = false, bool keepAspectRatio = true, bool grow = false)
        {
            Size size;
            size = new Size(bmp.Width, bmp.Height);
            if (scale)
            {

                if (keepAspectRatio)
                {
                    if (grow)
                    {
                        size = ScaleImageSizeUpAndDown(bmp, ctrl);
                    }
                    else
                    {
                        size = ScaleImageSize(bmp, ctrl);
                    }
                }
                else
                {
                    size = ctrl.ClientRectangle.Size;
                }
            }
            try
            {
                Bitmap tmpImage;
                // A Graphics from the control is needed even when not scaling, because the new
                // bitmap takes its resolution from it; it is released as soon as the bitmap
                // exists.
                Graphics tmpDC = ctrl.CreateGraphics();
                tmpImage = new Bitmap(size.Width, size.Height, tmpDC);

                tmpDC.Dispose();
                // Drawing through a Graphics on the new bitmap resamples the source to the chosen
                // size.
                tmpDC = Graphics.FromImage(tmpImage);

                if (highQuality)
                {
                    tmpDC.SetHighQuality();
                }
                tmpDC.DrawImage(bmp, 0, 0, size.Width, size.Height);
                tmpDC.Dispose();

                if (disposeOldBitmap)
                {
                    bmp.Dispose();
                }
                return tmpImage;
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, "Kann die übergebene Grafik nicht konvertieren");
                return null;
            }
        }

        /// <summary>
        /// Reads without scaling.
        /// </summary>
        public static Bitmap ReadCompatibleBitmapFromFile(Control ctrl, string bmpFile)
        {
            return ReadCompatibleBitmapFromFile(ctrl, bmpFile, false); 
        }

        public static Bitmap ReadCompatibleBitmapFromFile(string bmpFile)
        {
            // Uses the first open form as the control that supplies the resolution; with no form
            // open this overload throws instead of returning null like the others.
            Form frm = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0] : null; 
            if(frm == null)
            {
                throw new Exception("Die Anwendung hat kein aktives, geöffnetes Fenster!"); 
            }
            return ReadCompatibleBitmapFromFile(frm, bmpFile, false); 
        }
        
        public static Bitmap ReadCompatibleBitmapFromFile(Control ctrl, string bmpFile, bool scale)
        {
            try
            {
                // The bitmap loaded from the file is disposed when the using block ends, which
                // works because CreateCompatibleBitmap draws into a separate bitmap; its null on
                // failure is passed through.
                using (Bitmap bitmap = new Bitmap(bmpFile))
                {
                    return CreateCompatibleBitmap(ctrl, bitmap, scale);
                }
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann die Grafik " + bmpFile + " nicht laden");
                return null;
            }
        }

        /// <summary>
        /// Stretches the file's image to exactly size, ignoring the aspect ratio, with the
        /// resolution taken from g; this reader has no handler, so load errors reach the caller.
        /// </summary>
        public static Bitmap ReadCompatibleBitmapFromFile(Graphics g, Size size, string bitmapPath)
        {
            Bitmap tmp_bmp = new Bitmap(bitmapPath); 
            
            Bitmap control_bmp = new Bitmap(size.Width, size.Height, g);
            Graphics g2 = Graphics.FromImage(control_bmp);

            g2.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            g2.DrawImage(tmp_bmp, 0, 0, size.Width, size.Height);
            g2.Dispose();
            tmp_bmp.Dispose(); 
            return control_bmp; 
        }
        /// <summary>
        /// Fits to the control's outer size, not its client area.
        /// </summary>
        public static Size ScaleImageSize(Image image, Control control)
        {
            return ScaleImageSize(image, control.Width, control.Height); 
        }


        /// <summary>
        /// Only shrinks: first to the width, then, if still too tall, to the height, keeping the
        /// ratio with truncating integer division. Example: 800x600 into 400x400 gives width 400
        /// and height 600*400/800 = 300, which fits, so the result is 400x300; an image already
        /// inside the box keeps its size.
        /// </summary>
        public static Size ScaleImageSize(
            Image image,
            int MaxWidth, 
            int MaxHeight)
        {
            int k_x = image.Width;
            int k_y = image.Height;
            if (k_x > MaxWidth)
            {
                k_x = MaxWidth;
                k_y = image.Height * k_x / image.Width;
            }
            if (k_y > MaxHeight)
            {
                k_y = MaxHeight;
                k_x = image.Width * k_y / image.Height;
            }
            return new Size(k_x, k_y);
        }

        private static Size ScaleImageSizeUpAndDown(Image image, Control control)
        {
            return ScaleImageSizeUpAndDown(image, control.Width, control.Height); 
        }

        /// <summary>
        /// Width always ends up at MaxWidth, enlarging or shrinking, before height is clamped as in
        /// ScaleImageSize. Example: 200x100 into 400x300 gives 400x200; 100x200 into 400x300 first
        /// gives 400x800, then height 300 and width 100*300/200 = 150, so 150x300.
        /// </summary>
        public static Size ScaleImageSizeUpAndDown(
            Image image,
            int MaxWidth, 
            int MaxHeight)
        {
            int k_x = image.Width;
            int k_y = image.Height;
            if (k_x != MaxWidth)
            {
                k_x = MaxWidth;
                k_y = image.Height * k_x / image.Width;
            }
            if (k_y > MaxHeight)
            {
                k_y = MaxHeight;
                k_x = image.Width * k_y / image.Height;
            }
            return new Size(k_x, k_y);
        }


        /// <summary>
        /// Decodes the raw bytes of property item id as ASCII; a missing item or any other failure
        /// gives an empty string, and any zero byte stored in the value stays in the result.
        /// </summary>
        public static string GetJpegStringProperty(System.Drawing.Image img, int id)
        {
            try
            {
                PropertyItem i = img.GetPropertyItem(id);
                System.Text.ASCIIEncoding TextEncoding = new System.Text.ASCIIEncoding();
                return TextEncoding.GetString(i.Value);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Opens the file only for this read and disposes the image afterwards; a file that cannot
        /// be opened is logged and gives an empty string.
        /// </summary>
        public static string GetJpegStringProperty(string FileName, int id)
        {
            try
            {
                Image img = Image.FromFile(FileName);
                string r = GetJpegStringProperty(img, id);
                img.Dispose();
                return r;
            }
            catch
            {
                FmLogging.Write("Kann " + FileName + " nicht öffnen");
                return string.Empty;
            }

        }


        /// <summary>
        /// Returns the first byte of the item's value; a missing item, an empty value or any other
        /// failure gives 255.
        /// </summary>
        public static byte GetJpegByteProperty(System.Drawing.Image img, int id)
        {
            try
            {
                PropertyItem i = img.GetPropertyItem(id);
                return i.Value[0];
            }
            catch
            {
                return 255;
            }

        }

        /// <summary>
        /// Reads the first four bytes as an int in the machine's byte order, so bytes 1,0,0,0 give
        /// 1 on little-endian hardware; a missing item or a value shorter than four bytes gives -1.
        /// </summary>
        public static int GetJpegIntegerProperty(System.Drawing.Image img, int id)
        {
            try
            {
                PropertyItem i = img.GetPropertyItem(id);
                return BitConverter.ToInt32(i.Value, 0);
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// An unopenable file is logged and gives -1, the same value the image overload returns for
        /// a missing item.
        /// </summary>
        public static int GetJpegIntegerProperty(string FileName, int id)
        {
            try
            {
                Image img = Image.FromFile(FileName);
                int r = GetJpegIntegerProperty(img, id);
                img.Dispose();
                return r;
            }
            catch
            {
                FmLogging.Write("Kann " + FileName + " nicht öffnen");
                return -1;
            }

        }

        /// <summary>
        /// PropertyItem has no public constructor, so the image's first existing item is reused as
        /// a template and overwritten with the new id, type and ASCII bytes; an image without any
        /// property item throws here and yields false. Only the image in memory changes, and saving
        /// it is left to the caller.
        /// </summary>
        public static bool SetJpegStringProperty(System.Drawing.Image img, int id, string value)
        {
            try
            {
                System.Text.ASCIIEncoding tmpEncoding = new System.Text.ASCIIEncoding();
                System.Drawing.Imaging.PropertyItem pi = img.PropertyItems[0];
                pi.Id = id;
                pi.Type = 1;
                pi.Value = tmpEncoding.GetBytes(value);
                pi.Len = pi.Value.GetLength(0);

                img.SetPropertyItem(pi);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Same template approach with a one-byte value; gives false when the image has no property
        /// item or setting it fails.
        /// </summary>
        public static bool SetJpegByteProperty(System.Drawing.Image img, int id, byte value)
        {
            try
            {
                System.Drawing.Imaging.PropertyItem pi = img.PropertyItems[0];
                pi.Id = id;
                pi.Type = 1;
                pi.Value = new byte[1];
                pi.Value[0] = value;
                pi.Len = 1;

                img.SetPropertyItem(pi);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the four bytes of value in the machine's byte order, the layout
        /// GetJpegIntegerProperty reads back.
        /// </summary>
        public static bool SetJpegIntegerProperty(System.Drawing.Image img, int id, int value)
        {
            try
            {
                PropertyItem pi = img.PropertyItems[0];
                pi.Id = id;
                pi.Type = 1;
                pi.Len = BitConverter.GetBytes(value).Length;
                pi.Value = BitConverter.GetBytes(value);

                img.SetPropertyItem(pi);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opening and modifying are handled separately: an unopenable file is logged, while later
        /// failures just give false. On success the image is rewritten at quality 100 through
        /// SaveJpegImageAndDispose, which replaces the file and keeps its times.
        /// </summary>
        public static bool SetJpegIntegerProperty(string FileName, int id, int value)
        {
            Image img;
            try
            {
                img = System.Drawing.Image.FromFile(FileName);
            }
            catch
            {
                FmLogging.Write("Kann " + FileName + " nicht öffnen");
                return false;
            }
            try
            {
                PropertyItem pi = img.PropertyItems[0];
                pi.Id = id;
                pi.Type = 1;
                pi.Value = BitConverter.GetBytes(value);
                pi.Len = pi.Value.GetLength(0);

                img.SetPropertyItem(pi);
                return SaveJpegImageAndDispose(img, FileName, 100);
            }
            catch
            {
                return false;
            }
            finally
            {
                img.Dispose();
            }
        }

        /// <summary>
        /// Encodes with the JPEG codec found by MIME type and a single quality parameter; any
        /// failure is reported as false rather than thrown.
        /// </summary>
        public static bool SaveJpegImage(Image Img, string File, long Qualität)
        {
            try
            {
                ImageCodecInfo myImageCodecInfo;
                EncoderParameters myEncoderParameters;
                EncoderParameter myEncoderParameter;

                myImageCodecInfo = GetEncoderInfo("image/jpeg");

                myEncoderParameters = new EncoderParameters(1);

                myEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Qualität);
                myEncoderParameters.Param[0] = myEncoderParameter;
                Img.Save(File, myImageCodecInfo, myEncoderParameters);

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Writes to a sibling temporary file first (photo.jpg becomes photottt.jpg), then replaces
        /// the original and reloads the result into Img. The old image is disposed before the move
        /// because an image opened from a file keeps that file locked. Once the save succeeds Img
        /// is already disposed, so a false return from the move or the reload leaves the caller
        /// holding a disposed image.
        /// </summary>
        public static bool SaveJpegImageAndReload(ref Image Img, string FileName, long Qualität)
        {
            string TmpFileName = System.IO.Path.GetFileNameWithoutExtension(FileName) + "ttt" + System.IO.Path.GetExtension(FileName);
            TmpFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FileName), TmpFileName);
            // Times are captured before saving so that restoring them after the move leaves the
            // file's timestamps as they were.
            CsFileTimes FTimes = FileIO.GetFileTimes(FileName);
            if (SaveJpegImage(Img, TmpFileName, Qualität))
            {
                Img.Dispose();

                try
                {
                    FileIO.MoveFile(TmpFileName, FileName);
                }
                catch
                {
                    return false;
                }
                FileIO.SetFileTimes(FileName, FTimes);
                try
                {
                    Img = Image.FromFile(FileName);
                }
                catch (Exception ex)
                {
                    FmExceptionHandling.LogException(ex, "Kann das Image '" + FileName + "' nicht einlesen");
                    return false;
                }
                return true;


            }
            else
                return false;
        }


        /// <summary>
        /// Same sequence as SaveJpegImageAndReload without the reload; Img is disposed whenever the
        /// save to the temporary file succeeds, even if the move then fails.
        /// </summary>
        public static bool SaveJpegImageAndDispose(Image Img, string FileName, long Qualität)
        {
            string TmpFileName = System.IO.Path.GetFileNameWithoutExtension(FileName) + "ttt" + System.IO.Path.GetExtension(FileName);
            TmpFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FileName), TmpFileName);
            CsFileTimes FTimes = FileIO.GetFileTimes(FileName);
            if (SaveJpegImage(Img, TmpFileName, Qualität))
            {
                Img.Dispose();

                try
                {
                    FileIO.MoveFile(TmpFileName, FileName);
                }
                catch (System.Exception)
                {
                    return false;
                }

                FileIO.SetFileTimes(FileName, FTimes);
                return true;


            }
            else
                return false;
        }

        /// <summary>
        /// Linear search of the installed encoders by exact MIME type; returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }

            return null;
        }     
 
        /// <summary>
        /// Copies the image into a new bitmap of equal size, optionally limited to clippingRegion;
        /// a null region copies everything. The resolution comes from a Graphics on the source, so
        /// DrawImage at 0,0 without a size maps the source one to one.
        /// </summary>
        public static Bitmap CreateClippedImageCopy(System.Drawing.Image bitmap, System.Drawing.Region clippingRegion)
        {
            // Graphics.FromImage throws for images with an indexed pixel format, so such sources
            // cannot be copied here.
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bitmap);
            Bitmap returnImage = new Bitmap(bitmap.Width, bitmap.Height, g2);
            g2.Dispose();

            System.Drawing.Graphics g = Graphics.FromImage(returnImage);

            if (clippingRegion != null)
            {
                g.Clip = clippingRegion;
            }

            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            g.DrawImage(bitmap, 0, 0);
            g.Dispose(); 

            return returnImage;
        }

    }
}
