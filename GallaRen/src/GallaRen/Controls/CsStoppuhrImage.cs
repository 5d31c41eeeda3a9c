/*
 * A stopwatch label drawn from bitmaps. An optional background image also sets the control's size
 * and a clipping region. A strip of ten equal-width digits supplies the numbers, and hours,
 * minutes and seconds are each painted as two digits at configurable positions. Start records the
 * start time and runs a 200 ms timer whose ticks only invalidate, so every repaint reads the time
 * again through GetShowTime. Stop freezes the span by recording the end time, and visibility
 * changes pause and resume the timer without touching the times.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Controls
{
public class CsStoppuhrImage : Label
    {
    /// <summary>
    /// Both times are set at construction, so ElapsedTime is zero before the first Start.
    /// </summary>
    private System.DateTime StartTime;
    private System.DateTime EndTime;
    private Bitmap backgroundImage;
    private Bitmap NumberImage;
    /// <summary>
    /// Tracks whether Region has been built from the current background; it is reset whenever a new
    /// background is loaded.
    /// </summary>
    private bool clipped;
    private Size SingleImageSize;

    private System.Windows.Forms.Timer timer;
    private System.ComponentModel.IContainer components;

    private bool running;
    private string numberImageFile;
    private string backgroundImageFile;
    private bool clip;
    private bool showHours = true;
    private System.Drawing.Point hourPosition = new System.Drawing.Point(0, 0);
    private System.Drawing.Point minutePosition = new System.Drawing.Point(0, 0);
    private System.Drawing.Point secondPosition = new System.Drawing.Point(0, 0);

    public CsStoppuhrImage()
        {
        // This call is required by the Windows.Forms Designer.
        StartTime = DateTime.Now;
        EndTime = DateTime.Now;
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        // All painting in WM_PAINT plus double buffering keeps the frequent repaints from
        // flickering.
        SetStyle(ControlStyles.DoubleBuffer, true);
        InitializeComponent();
        }


    private void InitializeComponent()
        {
        components = new System.ComponentModel.Container();
        timer = new System.Windows.Forms.Timer(this.components);
        timer.Interval = 200;
        timer.Tick += new System.EventHandler(timer_Tick);
        }

    /// <summary>
    /// Derived classes can override this to paint a different span; the default paints ElapsedTime.
    /// </summary>
    protected virtual TimeSpan GetShowTime()
        {
        return ElapsedTime;
        }

    public void Start()
        {
        timer.Start();
        // Calling Start again resets StartTime, so the time counts from the latest Start.
        StartTime = DateTime.Now;
        running = true;
        }

    public virtual TimeSpan Stop()
        {
        timer.Stop();
        // A second Stop keeps the first end time and returns the same span.
        if (!Running)
            {
            return EndTime - StartTime;
            }
        running = false;
        EndTime = DateTime.Now;
        return EndTime - StartTime;
        }

    public bool Running
        {
        get
            {
            return running;
            }
        }

    public TimeSpan ElapsedTime
        {
        get
            {
            if (Running)
                {
                return DateTime.Now - StartTime;
                }
            else
                {
                return EndTime - StartTime;
                }
            }
        }

    public string NumberImageFile
        {
        get
            {
            return numberImageFile;
            }
        set
            {
            // A null or empty name is ignored, and the current image stays.
            if (value == null | value == string.Empty)
                {
                return;
                }
            numberImageFile = value;
            NumberImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, value);
            // The strip holds the digits 0 to 9 side by side, so a strip 200 pixels wide gives
            // digits 20 pixels wide.
            SingleImageSize = new Size(NumberImage.Width / 10, NumberImage.Height);
            Invalidate();
            }
        }

    public string BackgroundImageFile
        {
        get
            {
            return backgroundImageFile;
            }
        set
            {
            if (value == null | value == string.Empty)
                {
                return;
                }
            backgroundImageFile = value;
            backgroundImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, value);
            // This makes the next OnPaint build the clipping region for the new image.
            clipped = false;
            Size = backgroundImage.Size;
            Invalidate();
            }
        }

    [Description("Clipping anhand der transparenten Anteile der Hintergrundgrafik?")]
    public bool Clip
        {
        get
            {
            return clip;
            }
        set
            {
            clip = value;
            }
        }


    public bool ShowHours
        {
        get
            {
            return showHours;
            }
        set
            {
            showHours = value;
            Invalidate();
            }
        }

    public System.Drawing.Point HourPosition
        {
        get
            {
            return hourPosition;
            }
        set
            {
            hourPosition = value;
            Invalidate();
            }
        }

    public System.Drawing.Point MinutePosition
        {
        get
            {
            return minutePosition;
            }
        set
            {
            minutePosition = value;
            Invalidate();
            }
        }

    public System.Drawing.Point SecondPosition
        {
        get
            {
            return secondPosition;
            }
        set
            {
            secondPosition = value;
            Invalidate();
            }
        }

    private Rectangle GetImageRect(int Ziffer)
        {
        // Anything outside 0–9, such as a digit of a negative span, gives an empty rectangle, so
        // nothing is drawn.
        if (Ziffer < 0 | Ziffer > 9)
            {
            return new Rectangle(0, 0, 0, 0);
            }
        return new Rectangle(Ziffer * SingleImageSize.Width, 0, SingleImageSize.Width, SingleImageSize.Height);
        }

    private void PaintNumber(Graphics g, int number, Point pos)
        {
        // The tens digit is drawn first and the ones digit one digit-width to its right, so 7
        // minutes paints 0 then 7.
        g.DrawImage(NumberImage, pos.X, pos.Y, GetImageRect(number % 100 / 10), GraphicsUnit.Pixel);
        g.DrawImage(NumberImage, pos.X + SingleImageSize.Width, pos.Y, GetImageRect(number % 10), GraphicsUnit.Pixel);
        }

    protected override void OnPaint(PaintEventArgs e)
        {
        if (backgroundImage == null && NumberImage == null)
            base.OnPaint(e);
        else
            {
            if (backgroundImage == null)
                {
                // Without a background image, the label's normal background is painted under the
                // digits.
                base.OnPaintBackground(e);
                }
            if (backgroundImage != null && !clipped)
                {
                // The region is built from the background's transparent pixels only once per
                // loaded background.
                Region = CsClippingRegion.Create(this, backgroundImage, Color.Transparent, true);
                clipped = true;
                }
            if (backgroundImage != null)
                e.Graphics.DrawImage(backgroundImage, 0, 0);
            if (NumberImage != null)
                {
                TimeSpan X = GetShowTime();
                // With ShowHours off, no hour digits are drawn and HourPosition is not used.
                if (showHours)
                    PaintNumber(e.Graphics, X.Hours, hourPosition);
                PaintNumber(e.Graphics, X.Minutes, minutePosition);
                PaintNumber(e.Graphics, X.Seconds, secondPosition);
                }
            }
        }

    protected override void OnVisibleChanged(System.EventArgs e)
        {
        if (timer != null)
            {
            // The timer runs only while the control is both visible and running.
            if (Visible && running)
                {
                timer.Start();
                }
            else
                {
                timer.Stop();
                }
            }
        base.OnVisibleChanged(e);
        }

    private void timer_Tick(object sender, EventArgs e)
        {
        // Stopping before Invalidate and starting again afterwards restarts the 200 ms interval
        // from this tick.
        timer.Stop();
        Invalidate();
        timer.Start();
        }
    }
}
