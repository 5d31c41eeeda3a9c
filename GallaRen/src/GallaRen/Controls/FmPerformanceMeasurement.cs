using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// Counts frames reported by Updated and averages them over at least minSecondsToCount seconds.
    /// Example: 120 frames in 2.4 s gives 50 fps.
    /// </summary>
    class FmPerformanceMeasurement
    {
        long frameCount = 0;
        DateTime lastCheckTime = DateTime.Now;

        public double lastFPs { get; set; }

        /// <summary>
        /// minimale Zeitdauer, in der die FPS berechnet werden
        /// </summary>
        public int minSecondsToCount { get; set; } = 1;

        /// <summary>
        /// Informiert den FPSmeter über eine neue Bildaufbau
        /// </summary>
        public void Updated()
        {
            frameCount++;
        }


        /// <summary>
        /// Berechnet die aktuelle Framerate (frames per second). Die Berechnung wird erst durchgeführt, 
        /// wenn mindestens der Wert in Second erreicht ist
        /// </summary>
        public double GetFps()
        {
            var dateDiff = (DateTime.Now - lastCheckTime).TotalSeconds;
            // Before the window is full, this returns the previous value, which is 0 at first.
            // After each calculation the count and the window start again.
            if (dateDiff >= minSecondsToCount)
            {
                lastFPs = frameCount/ dateDiff;
                lastCheckTime = DateTime.Now;
                frameCount = 0;
            }
            return lastFPs;
        }
    }
}
