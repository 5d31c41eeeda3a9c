/*
 * Draws a background image through a cached bitmap that is rebuilt only when the image or the
 * control size changes. Setting BackgroundImage or resizing the control marks the cache stale. The
 * next OnPaintBackground then disposes the old bitmap, asks CsBitmapHelper for a new one for this
 * control and draws it centered. Only the Zoom layout takes this path. LoadImage records the path
 * and loads the image from file, and the cached bitmap is released when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Controls
{
    /// <summary>
    /// Es muss immer der ImagePath angegeben werden,
    /// anderfalls kein Resizen des Bildes möglich
    /// </summary>
    public class CsPictureBoxHQ : PictureBox
    {
        /// <summary>
        /// Copy of BackgroundImage built for the current size; null until the first Zoom paint that
        /// has an image.
        /// </summary>
        private Bitmap resizedBitmap;
        /// <summary>
        /// Starts true so the first paint builds the cache; set again by the BackgroundImage setter
        /// and OnSizeChanged, and cleared right after a rebuild.
        /// </summary>
        private bool bitmapResizingNeeded = true;
        private bool transparencyOverOtherControls = false;
        private System.ComponentModel.IContainer components = null;
        private Image backgroundImage = null;
        private bool grow;

        
        /// <summary>
        /// Hides the inherited property, so the image is stored only in this class's field; code
        /// reaching the control through a PictureBox or Control reference gets the inherited
        /// property instead.
        /// </summary>
        new public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
                // The next background paint rebuilds the cached bitmap from the new image.
                bitmapResizingNeeded = true;
                Invalidate();
            }
        }


        [Description("Transparent und liegt über andeen Controls? In OnPaintBackground() alle anderen Controls zeichnen.")]
        [DefaultValue(false)]
        public bool TransparencyOverOtherControls
        {
            get { return transparencyOverOtherControls; }
            set
            {
                this.transparencyOverOtherControls = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Set only by LoadImage; assigning BackgroundImage directly leaves it unchanged.
        /// </summary>
        public string ImagePath { get; private set; }

        [DefaultValue(false)]
        [Description("Soll das Bild ggf. größer als das Original skaliert werden?")]
        public bool Grow 
        {
            get { return this.grow; }
            set { this.grow = value; }
        }


        public CsPictureBoxHQ()
        {
            InitializeComponent();
            this.Disposed += new EventHandler(CsPictureBoxHQ_Disposed);
        }

        /// <summary>
        /// setzt ein rechteckiges Bild
        /// </summary>
        /// <param name="imagePath"></param>
        public void LoadImage(string imagePath)
        {
            ImagePath = imagePath;
            // Goes through the BackgroundImage setter so the cache is marked stale and a repaint
            // is queued.
            this.BackgroundImage = Image.FromFile(imagePath);
        }

        public CsPictureBoxHQ(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }


        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (TransparencyOverOtherControls)
            {
                // Runs after the base fill and before the image is drawn, so anything it paints
                // ends up beneath the image.
                CsPaintOverlappingControlsInBackground.Run(this, pevent);
            }

            // With any other layout nothing beyond the base background is drawn here.
            if (this.BackgroundImage != null && this.BackgroundImageLayout == ImageLayout.Zoom)
            {
                // Rebuilds on first use or after an image or size change; the previous bitmap is
                // disposed before its reference is replaced.
                if (resizedBitmap == null || this.bitmapResizingNeeded)
                {
                    if (this.resizedBitmap != null)
                        resizedBitmap.Dispose();
                    resizedBitmap = CsBitmapHelper.CreateCompatibleBitmap(this, this.BackgroundImage, grow: grow);
                    bitmapResizingNeeded = false;
                }
                // Centers the bitmap: a 200x100 control with a 160x100 bitmap gives x =
                // (200-160)/2 = 20 and y = 0. Integer division drops the half pixel on odd
                // differences, and a bitmap larger than the control gets a negative offset and is
                // cut off at both edges.
                Rectangle renderRectInParent = new Rectangle((Width - resizedBitmap.Width) / 2, (Height - resizedBitmap.Height) / 2, resizedBitmap.Width, resizedBitmap.Height);
                pevent.Graphics.DrawImage(resizedBitmap, renderRectInParent);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only marks the cache stale; the rebuild happens at the next background paint.
            bitmapResizingNeeded = true;
        }

        /// <summary>
        /// Subscribed to Disposed in the parameterless constructor.
        /// </summary>
        void CsPictureBoxHQ_Disposed(object sender, EventArgs e)
        {
            if (this.resizedBitmap != null)
                resizedBitmap.Dispose();
        }  

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
