using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// CsStoppuhrImage stellt die Zeit als Bild dar. Im Gegensatz zu CsCounterImage ist sie jedoch in der Lage die Formatierung 
    /// z.B. Sekunden, Tage anzuzeigen. Die Elemente für die Ziffern müssen im Bild vorhanden sein.
    /// </summary>
    public class CsCountdownImage : CsStoppuhrImage
    {
        /// <summary>
        /// Gibt die verbleibende Zeit des Countdowns zurück
        /// </summary>
        public TimeSpan RestTime
        {
            get
            {
                // The result is clamped at zero, so an overrun never shows a negative time. With
                // MaxTime 60 s and 65 s elapsed, RestTime is 0, not -5 s.
                if (ElapsedTime < MaxTime)
                {
                    return MaxTime - ElapsedTime;
                }
                return new TimeSpan(0);
            }
        }

        /// <summary>
        /// Liefert die Maximalzeit des Timer, an dem er abläuft
        /// </summary>
        public TimeSpan MaxTime { get; set; } = new TimeSpan(0);

        #region public delegate void TimeOverEventHandler()
        /// <summary>
        /// Die Methode wird aufgerufen wenn der Timer zuende ist.
        /// </summary>
        public delegate void TimeOverEventHandler();
        #endregion

        #region public event TimeOverEventHandler TimeOver
        /// <summary>
        /// Ein Ereignis welches bei Ablauf der Zeit ausgelöst wird.
        /// </summary>
        public event TimeOverEventHandler TimeOver;
        #endregion

        #region public CsCountdownImage()
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public CsCountdownImage()
            : base()
        {
        }
        #endregion

        #region protected override TimeSpan GetShowTime()
        /// <summary>
        /// Rechnet die verstrichene Zeit zurück auf die verbleibende Zeit.
        /// </summary>
        /// <returns>Die verbleibende Zeit.</returns>
        protected override TimeSpan GetShowTime()
        {
            // The Running check means expiry is handled only while the countdown runs. Later
            // repaints of a stopped countdown still show zero but do not raise TimeOver again,
            // provided Stop clears Running. With MaxTime left at its zero default, the countdown
            // expires on the first repaint.
            if (RestTime.TotalSeconds <= 0 && Running)
            {
                Stop();
                if (TimeOver != null) TimeOver();
            }
            return RestTime;
        }
        #endregion
    }
}
