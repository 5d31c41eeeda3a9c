using System;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    ///	Stellt eine Hintergrundgrafik dar sowie einen Zähler der über 10 Ziffern verfügt.
    /// Die Ziffern werden aus einem Bild genommen. Aufgebaut ist dieses in 10 Spalten: 0 1 2 3 4 5 6 7 8 9.
    /// </summary>

    public class CsCounterImage : Label
    {
        Bitmap backgroundImage;
        Bitmap NumberImage;
        /// <summary>
        /// This is the size of one digit cell, a tenth of the strip's width and its full height.
        /// </summary>
        Size SingleImageSize;
        bool clipped;

        string numberImageFile;
        string backgroundImageFile;
        bool clip;
        int numChars = 4;
        int counterValue;
        Point position = new Point(0, 0);

        /// <summary>
        /// CounterImage Konstruktor
        /// </summary>
        public CsCounterImage()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        #region + Component Designer generated code +
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        /// <summary>
        /// Die Grafik mit dem Zeichensatz.
        /// </summary>
        public string NumberImageFile
        {
            get { return numberImageFile; }
            set
            {
                // Null or empty is ignored and the previous image stays in use.
                if (value == null || value == string.Empty) return;
                numberImageFile = value;
                NumberImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(
                    this,
                    value);
                // The division is integer. A 205 px strip gives 20 px cells, and the last 5 px are
                // never drawn.
                SingleImageSize = new Size(
                    NumberImage.Width / 10,
                    NumberImage.Height);
                Invalidate();
            }
        }

        /// <summary>
        /// Die Hintergrundgrafik.
        /// </summary>
        public string BackgroundImageFile
        {
            get { return backgroundImageFile; }
            set
            {
                if (value == null || value == string.Empty) return;
                backgroundImageFile = value;
                backgroundImage =
                    CsBitmapHelper.ReadCompatibleBitmapFromFile(this, value);
                // Resetting clipped makes the next paint rebuild the window region from the new
                // background.
                clipped = false;
                // The control always takes the size of the background image.
                Size = backgroundImage.Size;
                Invalidate();
            }
        }

        /// <summary>
        /// Ob die Fläche der Hintergrundgrafik herausgeschnitten wird.
        /// </summary>
        public bool Clip
        {
            get { return clip; }
            set { clip = value; }
        }

        /// <summary>
        /// Anzahl der anzuzeigenden Ziffern.
        /// </summary>
        public int NumChars
        {
            get { return numChars; }
            set
            {
                numChars = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Der anzuzeigende Wert.
        /// </summary>
        public int CounterValue
        {
            get { return counterValue; }
            set
            {
                counterValue = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Position auf die die Ziffern gezeichnet werden sollen.
        /// </summary>
        public Point Position
        {
            get { return position; }
            set
            {
                position = value;
                Invalidate();
            }
        }

        #region Rectangle GetImageRect( int Ziffer)
        /// <summary>
        /// Liefert das Rechteck im NumberImage mit der angegebenen Ziffer.
        /// </summary>
        /// <param name="Ziffer">Zu zeichnende Ziffer.</param>
        /// <returns></returns>
        private Rectangle GetImageRect(
            int Ziffer)
        {
            // Any character that is not a digit maps to an empty rectangle and draws nothing.
            if (Ziffer < 0 || Ziffer > 9) return new Rectangle(0, 0, 0, 0);
            return new Rectangle(Ziffer * SingleImageSize.Width,
                0,
                SingleImageSize.Width,
                SingleImageSize.Height);

        }
        #endregion

        #region void PaintNumber( Graphics g, int number, Point pos)
        private void PaintNumber(
            Graphics g,
            int number,
            Point pos)
        {
            int x, y;
            x = pos.X;
            y = pos.Y;
            // The custom format pads with zeros: 42 with NumChars 4 gives "0042". Longer values
            // are not cut: 12345 gives "12345" and draws five cells. A negative value gives
            // "-0042"; the '-' produces a blank cell.
            string zahl = number.ToString(new string('0', NumChars));

            for (int i = 0; i < zahl.Length; i++)
            {
                int zifferNum = Convert.ToInt32(zahl[i]) - Convert.ToInt32('0');
                g.DrawImage(NumberImage,
                    x,
                    y,
                    GetImageRect(zifferNum),
                    GraphicsUnit.Pixel);
                // The pen moves one cell width even for a blank cell, so the digits keep their
                // columns.
                x += SingleImageSize.Width;
            }
        }
        #endregion

        #region protected override void OnPaint(PaintEventArgs e)
        /// <summary>
        /// Paint Methode des Counters.
        /// </summary>
        /// <param name="e">Die Zeichenereignisparameter.</param>
        protected override void OnPaint(
            PaintEventArgs e)
        {
            // With neither image set, the control paints as a plain Label.
            if (backgroundImage == null && NumberImage == null)
            {
                base.OnPaint(e);
                return;
            }
            if (backgroundImage == null)
            {
                // Without a background bitmap, the label's own background is painted behind the
                // digits.
                base.OnPaintBackground(e);
            }
            // The region is built once, on the first paint after a background is set, because it
            // needs the loaded bitmap.
            if (backgroundImage != null && !clipped)
            {
                Region = CsClippingRegion.Create(this,

                    backgroundImage,

                    Color.Transparent, true);
                clipped = true;
            }

            if (backgroundImage != null)
                e.Graphics.DrawImage(backgroundImage, 0, 0);
            if (NumberImage != null)
                PaintNumber(e.Graphics, counterValue, position);
        }
        #endregion
    }
}
