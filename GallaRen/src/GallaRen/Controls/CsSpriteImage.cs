/*
 * Holds one sprite's picture as a grid of equal frames, columns by rows. The source is drawn into
 * a new bitmap created with the view's Graphics, optionally scaled and passed through
 * ImageAttributes. The frame size is the bitmap size divided by the grid and is recomputed
 * whenever the image or the grid changes. AddImage grows a single-row strip one frame at a time.
 * The instance owns its bitmap and disposes it with itself.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using LorroMex.Helper;

namespace GallaRen.Controls
{
    public class CsSpriteImage : IDisposable
    {
        /// <summary>
        /// Static, so it applies to every instance. It affects only images drawn after it changes.
        /// </summary>
        private static bool highQuality = true;

        /// <summary>
        /// Qualität auch bei bei der Bildberechnung anwenden
        /// </summary>
        public static bool HighQuality
        {
            get
            {
                return highQuality;
            }
            set
            {
                highQuality = value;
            }
        }

        private bool disposed = false;
        /// <summary>
        /// Used only to get a Graphics, so new bitmaps match the screen's resolution.
        /// </summary>
        private CsAnimationView view;
        private Bitmap spriteImage;
        private int numberOfFrames;

        public Bitmap SpriteImage
        {
            get
            {
                return spriteImage;
            }
            // Copies the value into a new bitmap of the same size. The passed bitmap is not
            // disposed here.
            set
            {
                SetAndAdjustImage(value, value.Width, value.Height, null);
            }
        }

        private Point imageRowColumns = new Point(0, 0);
        public Point ImageRowColumns
        {
            get
            {
                return imageRowColumns;
            }
            // Uses integer division. Example: a 256x64 image with (4,1) gives 64x64 frames and 4
            // frames in all. Without an image, only the frame count changes.
            set
            {
                imageRowColumns = value;
                if (spriteImage != null)
                    singleImageSize = new Size(Convert.ToInt32(spriteImage.Size.Width / imageRowColumns.X),
                        Convert.ToInt32(spriteImage.Size.Height / imageRowColumns.Y));
                numberOfFrames = imageRowColumns.X * imageRowColumns.Y;
            }
        }
        private Size singleImageSize = new Size(0, 0);
        public Size SingleImageSize
        {
            get
            {
                return singleImageSize;
            }
        }

        public int NumberOfFrames
        {
            get
            {
                return numberOfFrames;
            }
        }

        public CsSpriteImage(CsAnimationView animationView)
        {
            this.view = animationView;
        }

        public CsSpriteImage(CsAnimationView animationView, Bitmap picture, int numCols, int numRows)
        {
            this.view = animationView;
            // The image is set before the grid, so the grid setter computes the frame size.
            this.SpriteImage = picture;
            this.ImageRowColumns = new Point(numCols, numRows);
        }

        public CsSpriteImage(CsAnimationView animationView, Bitmap picture, int numCols, int numRows,
                                  int imageWidth, int imageHeight)
        {
            this.view = animationView;
            // The image is scaled to imageWidth by imageHeight first, and frames are cut from the
            // scaled image. Example: 400x100 scaled to 200x50 with a 4x1 grid gives 50x50 frames.
            SetAndAdjustImage(picture, imageWidth, imageHeight, null);
            this.ImageRowColumns = new Point(numCols, numRows);
        }

        public CsSpriteImage(CsAnimationView animationView, Bitmap picture, int numCols, int numRows,
                                  int imageWidth, int imageHeight, ImageAttributes imageAttributes)
        {
            this.view = animationView;
            SetAndAdjustImage(picture, imageWidth, imageHeight, imageAttributes);
            this.ImageRowColumns = new Point(numCols, numRows);
        }

        public CsSpriteImage(CsAnimationView animationView, string pictureFile, int numCols, int numRows)
        {
            this.view = animationView;
            this.SpriteImage = new Bitmap(pictureFile);
            this.ImageRowColumns = new Point(numCols, numRows);
        }

        public CsSpriteImage(CsAnimationView animationView, Bitmap picture)
        {
            this.view = animationView;
            this.SpriteImage = picture;
            this.ImageRowColumns = new Point(1, 1);
        }

        public CsSpriteImage(CsAnimationView animationView, string pictureFile)
        {
            this.view = animationView;
            // Here the grid is set first, so SetAndAdjustImage computes the frame size instead.
            this.ImageRowColumns = new Point(1, 1);
            this.SpriteImage = new Bitmap(pictureFile);
        }

        public void AddImage(string ImageFile)
        {
            AddImage(new Bitmap(ImageFile));
        }

        /// <summary>
        /// Only single-row strips can grow. A new strip X frames wide at the added image's height
        /// is created, the old strip is copied at 0,0 and the new image goes in the last slot.
        /// Example: a 64x32 strip with 2 frames plus a 32x32 image becomes a 96x32 strip with the
        /// new image at x=64. The old strip and the passed image are disposed.
        /// </summary>
        public void AddImage(Bitmap Image)
        {
            if (imageRowColumns.Y > 1)
                throw (new Exception("CsSpriteImage: Bilder können nur hinzugefügt werden\n" +
                    "wenn das Layout in Y-Richtung nur 1 Bid eingetragen hat(=einzeilige Bildlisten)"));

            // Turns the default grid (0,0) into (1,1), so the first added image becomes frame 0
            // with nothing copied before it.
            imageRowColumns.Y = 1;
            imageRowColumns.X++;

            Graphics g = view.CreateGraphics();
            Bitmap NewBitmap = new Bitmap(imageRowColumns.X * Image.Width, Image.Height, g);
            g.Dispose();

            g = Graphics.FromImage(NewBitmap);
            SetGraphicsQuality(g);

            // An earlier strip exists only when there is more than one column.
            if (imageRowColumns.X > 1)
                g.DrawImage(spriteImage, 0, 0, spriteImage.Width, spriteImage.Height);
            g.DrawImage(Image, (imageRowColumns.X - 1) * Image.Width, 0, Image.Width, Image.Height);

            if (spriteImage != null)
                spriteImage.Dispose();
            this.spriteImage = NewBitmap;
            // Frame size comes from the added image, so each added image should match the existing
            // frame size.
            this.singleImageSize = new Size(Image.Width, Image.Height);
            this.numberOfFrames = imageRowColumns.X * imageRowColumns.Y;

            g.Dispose();
            Image.Dispose();
        }

        private void SetGraphicsQuality(Graphics g)
        {
            if (HighQuality)
                g.SetHighQuality();
        }

        /// <summary>
        /// Creates a bitmap of the requested size at the screen's resolution and draws the whole
        /// source scaled into it. The frame size is recomputed only when neither grid value is
        /// zero, to avoid dividing by zero.
        /// </summary>
        private void SetAndAdjustImage(Bitmap sourceImage, int newWidth, int newHeight, ImageAttributes imageAttributes)
        {
            // bestmögliche Zeichengeschwindigkeit erzielen:
            Graphics g = view.CreateGraphics();
            spriteImage = new Bitmap(newWidth, newHeight, g);
            g.Dispose();

            g = Graphics.FromImage(spriteImage);
            SetGraphicsQuality(g);
            if (imageAttributes == null)
                g.DrawImage(sourceImage,
                  new Rectangle(0, 0, newWidth, newHeight),
                  new Rectangle(0, 0,
                                sourceImage.Width, sourceImage.Height),
                  GraphicsUnit.Pixel);
            else
                g.DrawImage(sourceImage,
                  new Rectangle(0, 0, newWidth, newHeight),
                  0, 0,
                                sourceImage.Width, sourceImage.Height,
                  GraphicsUnit.Pixel, imageAttributes);
            g.Dispose();
            // Einzelbildgröße neu berechnen, falls möglich
            if (imageRowColumns.X != 0 && imageRowColumns.Y != 0)
                singleImageSize = new Size(Convert.ToInt32(spriteImage.Size.Width / imageRowColumns.X),
                        Convert.ToInt32(spriteImage.Size.Height / imageRowColumns.Y));
        }

        #region IDisposable Members

        /// <summary>
        /// Called from the finalizer, where only the disposed flag is set and the bitmap is left
        /// alone.
        /// </summary>
        ~CsSpriteImage()
        {
            Dispose(false);
        }

        // Bei der Implementation des Dispose-Patterns gibt diese Dispose-Methode Speicher und andere Ressourcen frei
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls release the bitmap at most once.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Hier verwaltete Ressourcen aufräumen:
                    if (this.spriteImage != null)
                        this.spriteImage.Dispose();
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Frees the bitmap now and suppresses the finalizer, which has nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
