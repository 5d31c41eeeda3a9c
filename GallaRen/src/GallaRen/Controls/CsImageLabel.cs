/*
 * A label that draws everything itself: Image stretched over the client area, then Text
 * left-aligned at x 4, centered vertically, with anti-aliased glyphs. On resize, the height is
 * forced to the image's height. The label disposes its Image when it is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace GallaRen.Controls
{
    /// <summary>
    ///	Label mit ggf. beliebigem Hintergrundbild ua.
    /// </summary>
    public class CsImageLabel : Label
    {
        public CsImageLabel(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitMembers();
        }

        /// <summary>
        /// The Image is disposed with the label, so an image assigned to it must not be used
        /// elsewhere afterwards.
        /// </summary>
        protected override void Dispose(bool Dummy)
        {
            if (Image != null)
                Image.Dispose();
            Image = null;
            base.Dispose(Dummy);
        }
        /// <summary>
        /// CsImageLabel Konstruktor
        /// </summary>
        public CsImageLabel()
        {
            InitializeComponent();
            InitMembers();
        }
        //*************************
        void InitMembers()
        {
            // Together with UserPaint, this makes WM_PAINT do all drawing through
            // OnPaintBackground and OnPaint. OnPaint does not call base, so the Label's own text
            // drawing never runs.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        /// <summary>
        /// Paint
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.PaintEventArgs"/></param>
        protected override void OnPaint(
            PaintEventArgs e)
        {
            // The image is scaled to fill ClientRectangle, whatever its own size.
            if (Image != null)
                e.Graphics.DrawImage(Image, ClientRectangle);
            if (Text.Length != 0)
            {
                e.Graphics.TextRenderingHint =
                    TextRenderingHint.AntiAliasGridFit;
                SizeF sizeOfText =
                    e.Graphics.MeasureString(Text, Font);
                Brush tbrush = new SolidBrush(ForeColor);
                // The text is centered in height: Height 40 with a measured text height of 24
                // gives y = 8. Text longer than the width is not wrapped.
                e.Graphics.DrawString(Text, Font, tbrush, 4, (Height - sizeOfText.Height) / 2);
                tbrush.Dispose();
            }
        }
        //*************************
        protected override void OnResize(EventArgs e)
        {
            // Setting Height here raises another resize, but on that pass the height already
            // matches, so it stops. The width stays free.
            if (Image != null)
                Height = Image.Height;
            base.OnResize(e);
        }
        //*************************

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F,
                FontStyle.Bold, GraphicsUnit.Point,
                ((byte)(0)));

        }
        #endregion

    }
}
