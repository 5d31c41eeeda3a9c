/*
 * A PictureBox with a transparent back color that is painted from outside through PaintInForm,
 * with the caller's PaintEventArgs. On the first call, Image and BackgroundImage are each replaced
 * by the bitmap that CsBitmapHelper.CreateCompatibleBitmap returns for them. BackgroundImage is
 * then drawn through CsControlPainter at the control's place in its parent. The usual PictureBox
 * paint runs last. The pictureLoaded flag keeps the conversion to a single pass.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Summary description for CsBackgroundPictureBox.
    /// </summary>
    public class CsBackgroundPictureBox : PictureBox
    {
        #region private bool pictureLoaded = false
        /// <summary>
        /// Becomes true at the end of the first PaintInForm call and is never reset, so images
        /// assigned after that are drawn as they are and not converted.
        /// </summary>
        private bool pictureLoaded = false;
        #endregion


        #region public CsBackgroundPictureBox()
        /// <summary>
        /// Constructor.
        /// </summary>
        public CsBackgroundPictureBox()
            : base()
        {
            InitializeComponent();

            this.BackColor = Color.Transparent;
        }
        #endregion

        #region - Component Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
        }
        #endregion

        #region public void PaintInForm(PaintEventArgs e)
        /// <summary>
        /// Paints the Control
        /// </summary>
        /// <param name="e">PaintEventArgs.</param>
        public void PaintInForm(PaintEventArgs e)
        {
            // The conversion is done lazily here, not in the constructor, because Image and
            // BackgroundImage are normally set after construction.
            if (!pictureLoaded)
            {
                if (Image != null)
                {
                    Image = CsBitmapHelper.CreateCompatibleBitmap(this, Image);
                }

                if (BackgroundImage != null)
                {
                    BackgroundImage = CsBitmapHelper.CreateCompatibleBitmap(this, BackgroundImage);
                }

                pictureLoaded = true;
            }

            if (BackgroundImage != null)
            {
                // The rectangle is in the parent's coordinates: a control at Left 20, Top 30 in a
                // parent whose client rectangle starts at 0,0 gives r at (20, 30) with the
                // control's size. This matches a Graphics whose origin is the parent's client
                // area.
                Rectangle r = new Rectangle(
                    Parent.ClientRectangle.Left + Left,
                    Parent.ClientRectangle.Top + Top,
                    Width,
                    Height);
                // The same rectangle is passed for both rectangle arguments.
                CsControlPainter.DrawBackgroundImage(
                    e.Graphics,
                    BackgroundImage,
                    Color.Transparent,
                    BackgroundImageLayout,
                    r,
                    r);
            }
            // The PictureBox's own paint then runs with the same arguments, drawing Image and
            // raising the Paint event.
            base.OnPaint(e);
        }
        #endregion
    }
}
