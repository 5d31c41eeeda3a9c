/*
 * Blends one ARGB color into another over a fixed time counted from construction. The constructor
 * stores the start channels and signed per-channel differences, and CurrentColor recomputes all
 * four channels from the elapsed wall-clock time, so it can be polled without a timer. When a
 * handler is given, a WinForms timer reads CurrentColor at the given interval and passes it on
 * until the duration is over, then drops the handler and disposes the timer.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace GallaRen.Controls
{
    public class CsColorMorpher : IDisposable
    {
        public delegate void ColorChangedDelegate(Color newColor);

        private bool disposed = false;

        /// <summary>
        /// Initialized with the instance, so the clock runs from construction.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        private int redStart;
        private int greenStart;
        private int blueStart;
        private int alphaStart;

        private int redDiff;
        private int greenDiff;
        private int blueDiff;
        private int alphaDiff;

        private int animationDuration;
        private Timer timer;
        private ColorChangedDelegate changeHandler;

        public bool Completed => (DateTime.Now - startTime).TotalMilliseconds > animationDuration;

        public Color CurrentColor
        {
            get
            {
                var elapsedTime = (float) (DateTime.Now - startTime).TotalMilliseconds;

                return Color.FromArgb(
                    GetCurrentValue(alphaStart, alphaDiff, elapsedTime, animationDuration),
                    GetCurrentValue(redStart, redDiff, elapsedTime, animationDuration),
                    GetCurrentValue(greenStart, greenDiff, elapsedTime, animationDuration),
                    GetCurrentValue(blueStart, blueDiff, elapsedTime, animationDuration));
            }
        }

        public CsColorMorpher(Color startColor, Color endColor, int durationInMs)
            : this(startColor, endColor, durationInMs, 0, null)
        { }

        public CsColorMorpher(Color startColor, Color endColor, int durationInMs, int changeIntervalInMs, ColorChangedDelegate changeHandler)
        {
            alphaStart = startColor.A;
            redStart = startColor.R;
            greenStart = startColor.G;
            blueStart = startColor.B;

            // Signed: start R 200 and end R 50 give -150, so a channel can fall as well as rise.
            alphaDiff = endColor.A - startColor.A;
            redDiff = endColor.R - startColor.R;
            greenDiff = endColor.G - startColor.G;
            blueDiff = endColor.B - startColor.B;

            animationDuration = durationInMs;

            this.changeHandler = changeHandler;
            if (changeHandler != null)
            {
                timer = new Timer { Interval = changeIntervalInMs };
                timer.Tick += Timer_Tick;
                timer.Start();
            }
        }

        /// <summary>
        /// Keeps the start value for the first half, then rises with the square of the elapsed
        /// fraction; halving both times leaves that fraction unchanged. With duration 1000, start 0
        /// and change 100, elapsed 400 gives 0, 500 gives 25, 800 gives 64, and anything over 1000
        /// gives 100.
        /// </summary>
        private int GetCurrentValue(float startValue, float maxChange, float elapsedTime, float animationDuration)
        {
            if (elapsedTime > animationDuration) return (int) (startValue + maxChange);
            if (elapsedTime < animationDuration / 2f) return (int) startValue;
            elapsedTime = elapsedTime / 2f;
            animationDuration = animationDuration / 2f;
            return (int)(maxChange * (elapsedTime / animationDuration) * (elapsedTime / animationDuration) + startValue);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping first restarts the interval only after the handler returns. Completed is
            // read before the color, so the last call carries the end color.
            timer.Stop();
            var completed = Completed;
            changeHandler?.Invoke(CurrentColor);
            if (!completed)
            {
                timer.Start();
            }
            else
            {
                changeHandler = null;
                timer.Dispose();
            }
        }

        ~CsColorMorpher()
        {
            Dispose( false );
        }

        protected virtual void Dispose( bool disposing )
        {
            if( !disposed )
            {
                if( disposing )
                {
                    Disposer.Dispose( timer );
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
