using System;
using CsApplicationData = GallaRen.Data.CsApplicationData;
using System.Windows.Forms;
using GallaRen.Data;

namespace GallaRen.Controls
{
    /// <summary>
    /// Basisklasse für Zeitlimit und Klasse zur Berechnung und Verwendung des CancelTime-Algorithmus
    /// </summary>
    public class CsTimeLimit
    {
        /// <summary>
        /// Endzeitpunkt des Programms
        /// </summary>
        static DateTime cancelTime;
        public static DateTime CancelTime
        {
            get { return CsTimeLimit.cancelTime; }
            set { CsTimeLimit.cancelTime = value; }
        }

        /// <summary>
        /// Repräsentiert den Aktivierungs-Status des Zeitlimits.
        /// Somit gilt für den System-weiten Countdown-Algorithmus das Zeitlimit für den momentanen Zeitpunkt als "Aktiv" wenn
        /// true und "Nicht-Aktiv" wenn false.
        /// </summary>
        static bool activated = false;
        public static bool Activated
        {
            get { return CsTimeLimit.activated; }
            set { CsTimeLimit.activated = value; }
        }

        /// <summary>
        /// Prüft ob das Zeitlimit zum heutigen Zeitpunkt (CancelTime) aktiviert ist
        /// UND ob der eventuelle Endzeitpunkt erreicht ist.
        /// WICHTIG: Prüft NUR die "Harte" Zeitgrenze, d.h. nicht das erweiterte Überschreiten der Zeitgrenze
        ///          sofern das Beenden des Programms zu einem frühen Zeitpunkt erlaubt werden soll.
        /// </summary>
        public static bool TimeLimitReached
        {
            get
            {
                // Strictly less than: the limit counts as reached only once Now is past
                // CancelTime, never at the exact instant.
                if (Activated && CancelTime < DateTime.Now)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Prüft ob das Zeitlimit zum heutigen Zeitpunkt (CancelTime) aktiviert ist
        /// UND ob der eventuelle Endzeitpunkt erreicht ist.
        /// WICHTIG: Prüf auch ob das erweiterte Zeitlimit überschritten wurde. Das Programm wirft
        ///          den Nutzer dann erst raus, wenn die Übung beendet wurde odder
        ///          die Zeittoleranz auch abgelaufen ist.
        /// </summary>
        public static bool TimeLimitToleranceReached
        {
            get
            {
                if (!Activated)
                {
                    return false;
                }
                else if (CancelMode == EsTimeLimitCancelTolerance.None && CancelTime < DateTime.Now)
                {
                    return true;
                }
                else if (CancelMode == EsTimeLimitCancelTolerance.AfterActualUnit &&
                    CancelTime.AddMinutes((double)ToleranceTime) < DateTime.Now)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Repräsentiert den gewünschten Abschaltmodus (wird aus Application Config ausgelesen)
        /// </summary>
        public static EsTimeLimit Mode
        {
            get
            {
                // Every config-backed getter has a fallback for missing config data: no limit,
                // unit area, no tolerance, zero minutes.
                if (CsApplicationConfig.Data == null)
                {
                    return EsTimeLimit.None;
                }
                return CsApplicationConfig.Data.TimeLimit;
            }
        }

        /// <summary>
        /// Repräsentiert den gewünschten Abschaltbereich (wird aus Application Config ausgelesen)
        /// </summary>
        public static EsTimeLimitCancelArea CancelArea
        {
            get
            {
                if (CsApplicationConfig.Data == null)
                {
                    return EsTimeLimitCancelArea.Unit;
                }
                return CsApplicationConfig.Data.TimeLimitCancelArea;
            }
        }

        /// <summary>
        /// Repräsentiert die gewünschte Rücksicht auf das aktuelle Tagesprogramm.
        /// Wird aus der Application Config ausgelesen.
        /// </summary>
        public static EsTimeLimitCancelTolerance CancelMode
        {
            get
            {
                if (CsApplicationConfig.Data == null)
                {
                    return EsTimeLimitCancelTolerance.None;
                }
                return CsApplicationConfig.Data.TimeLimitCancelTolerance;
            }
        }

        /// <summary>
        /// Repräsentiert die festgelegte Toleranzzeit zum Erfüllen des Tagesprogramms.
        /// Wird aus der Application Config ausgelesen.
        /// </summary>
        public static int ToleranceTime
        {
            get
            {
                if (CsApplicationConfig.Data == null)
                {
                    return 0;
                }
                return CsApplicationConfig.Data.TimeLimitTolerance;
            }
        }

        /// <summary>
        /// Repräsentiert den eingestellten Maximalwert des Zeitlimits.
        /// Wird aus der Application Config ausgelesen.
        /// </summary>
        public static int MaxLimit
        {
            get
            {
                if (CsApplicationConfig.Data == null)
                {
                    return 0;
                }
                return CsApplicationConfig.Data.TimeLimitMaxValue;
            }
        }

        /// <summary>
        /// Repräsentiert den letzten ausgewählten Zeitlimit-Wert (auch Vorbelegung für Zeitlimit-Dialog)
        /// Wird in der Application Data gespeichert
        /// </summary>
        public static int LastValue
        {
            // Unlike the config getters there is no null fallback here; CsApplicationData.Data
            // must be loaded before use.
            get { return CsApplicationData.Data.TimeLimitLastValue; }
            set { CsApplicationData.Data.TimeLimitLastValue = value; }
        }

        /// <summary>
        /// Repräsentiert den Status ob das Zeitlimit auf dem Hauptbildschirm visualisiert werden soll
        /// </summary>
        public static bool ShowActivation
        {
            // No fallback either; reading this before the config is loaded throws.
            get { return CsApplicationConfig.Data.TimeLimitShowActivation; }
        }


        /// <summary>
        /// Setzt und Startet einen gegebenen Timer nach den Kriterien:
        ///     -   Mode = None oder Zeitlimit nicht aktiviert -> Timer Stop
        ///     -   sonst -> Timer Interval = CancelTime - Aktueller Zeitpunkt (+ evtl. Toleranzschwelle, nicht bei CancelMode = None)
        /// (Hilfsmethode für den "Zeitlimit-Check-Timer")
        /// </summary>
        /// <param name="timer">Gegebener Timer</param>
        /// <param name="setOnTimeLimitTolerance">Gibt an ob die Toleranzschwelle berücksichtigt werden soll (bei Zeitlimit-Check muss dies true sein)</param>
        public static void SetTimer(Timer timer, bool setOnTimeLimitTolerance)
        {
            int msIntervalTime = 0;

            if (CancelMode == EsTimeLimitCancelTolerance.None)
            {
                // With no tolerance mode the grace period is ignored even when the caller asks for
                // it, matching TimeLimitToleranceReached.
                setOnTimeLimitTolerance = false;
            }

          
            // A config mode of None stops the timer even while Activated is true.
            if (Mode != EsTimeLimit.None && Activated)
            {
                // Negative once CancelTime has passed; the cast truncates toward zero, so 1.9 ms
                // left gives 1.
                msIntervalTime = (int)(CancelTime - DateTime.Now).TotalMilliseconds;

                if (setOnTimeLimitTolerance)
                {
                    // Tolerance is in minutes; 5 minutes adds 5 * 1000 * 60 = 300000 ms.
                    // CancelTime ten minutes ahead then gives 600000 + 300000 = 900000 ms.
                    msIntervalTime += ToleranceTime * 1000 * 60;
                }

                // Timer.Interval must be positive, so an elapsed limit, or a cast that ended at or
                // below zero, fires after one second instead.
                if (msIntervalTime <= 0)
                {
                    msIntervalTime = 1000;
                }

                timer.Interval = msIntervalTime;

                timer.Enabled = true;
            }
            else
            {
                timer.Enabled = false;
            }
        }
    }
}
