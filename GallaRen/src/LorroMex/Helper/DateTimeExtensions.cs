using System;

namespace LorroMex.Helper
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Gibt den Unterschiedswert für einen Datums-String aus
        /// </summary>
        /// <param name="dateString"></param>
        /// <returns></returns>
        public static string DateDiffText(string dateString, int maxYearDiff = 0, string emptyString = "")
        {
            // Versuche das Datum aus dem String zu parsen
            DateTime dt;
            // TryParse uses the current culture. Unparsable text yields emptyString.
            if (!DateTime.TryParse(dateString, out dt))
                return emptyString;
            
            // Alle anderen Jahre abbrechen
            Int32 diffYears = (int)((dt.Date - DateTime.Today).Duration().TotalDays / 365);
            // A maxYearDiff of 0 means no limit. Years are truncated, so with 1 a date 700 days
            // away still passes (700 / 365 = 1.9 -> 1).
            if (maxYearDiff != 0 && diffYears > maxYearDiff)
                return emptyString;

            // Always uses the long wording without a day limit.
            return DateDiffText(dt);
        }

        /// <summary>
        /// Gibt den "Bedeutung" des DataTimes aus, basierend darauf ob es in der Zukunft liegt oder nicht
        /// </summary>
        /// <param name="d"></param>
        /// <returns>Inhalt nach Ist-Zustand</returns>
        public static string DateDiffText(this DateTime d)
        {
            return DateDiffText(d, 0);
        }

        /// <summary>
        /// Gibt den "Bedeutung" des DataTimes aus, basierend darauf ob es in der Zukunft liegt oder nicht
        /// Wird die Zeit überschritten, wird das Datum zurückgegeben
        /// </summary>
        /// <param name="d"></param>
        /// <returns>Inhalt nach Ist-Zustand</returns>
        public static string DateDiffText(this DateTime d, int maxNumDays)
        {
            return DateDiffText(d, maxNumDays, false);
        }

        /// <summary>
        /// Gibt den "Bedeutung" des DataTimes aus, basierend darauf ob es in der Zukunft liegt oder nicht
        /// Wird die Zeit überschritten, wird das Datum zurückgegeben
        /// </summary>
        /// <param name="d"></param>
        /// <returns>Inhalt nach Ist-Zustand</returns>
        public static string DateDiffText(this DateTime d, int maxNumDays, bool shortText)
        {
            // Kurze Bezeichner
            string strDayDiff = "{0} Tage";
            string strWeekDiff = "{0} Wochen";
            string strMonthDiff = "{0} Monate";
            // Has no placeholder; string.Format ignores the extra argument.
            string strYearDiff = "1 Jahr";
            string strYearsDiff = "{0:F1} Jahre";

            // Wenn das Datum in der Zukunft liegt, wird der Inhalt angepasst
            bool inTheFuture = (d >= DateTime.Today);
            // Direction words are added only to the long form. A date of today counts as in the
            // future.
            if (!shortText)
            {
                if (inTheFuture)
	            {
                    // German dative forms: "in 3 Tagen", but "3 Tage" in the short form. "Wochen"
                    // is unchanged in both cases.
                    strDayDiff = "in {0} Tagen";
                    strWeekDiff = "in " + strWeekDiff;
                    strMonthDiff = "in {0} Monaten";
                    strYearDiff = "in " + strYearDiff;
                    strYearsDiff = "in {0:F1} Jahren";
	            }
                else
                {
                    strDayDiff = "vor {0} Tagen";
                    strWeekDiff = "vor " + strWeekDiff;
                    strMonthDiff = "vor {0} Monaten";
                    strYearDiff = "vor " + strYearDiff;
                    strYearsDiff = "vor {0:F1} Jahren";
                }
            }
            
            // Berechne Differenz zwischen heute und dem Datum
            Int32 diffDays = (int)((d.Date - DateTime.Today).Duration().TotalDays);
            // diffDays is the absolute distance; the direction comes only from inTheFuture. Weeks
            // are rounded: 52 days give 7 weeks, while 53 days round to 8 and fall through to "2
            // Monate".
            Int32 diffWeeks = (int)(Math.Round(diffDays / 7.0, 0));
            // Math.Round rounds ties to even: 75 days give 2 months, 105 days give 4.
            Int32 diffMonths = (int)(Math.Round(diffDays / 30.0, 0));
            Int32 diffYears = (int)(Math.Round(diffDays / 365.0, 0));
            // Years are rounded to halves: 500 days are 1.37 years, shown as 1.5.
            Single diffYearsHalf = (float)(Math.Round(diffDays / 365.0 * 2, 0) / 2);

            // Allgemeine Bedingungen
            {
                // Ab der übergebenen Anzahl von Tagen wird das Datum angezeigt
                if (maxNumDays != 0 && diffDays > maxNumDays)
                    return d.Date.ToString("d");

                // Heute passt immer
                if (diffDays == 0)
                    return ((d > DateTime.Today) ? "heute" : "heute");

                // Morgen/gestern passt immer
                if (diffDays == 1)
                    return (inTheFuture ? "morgen" : "gestern");
            }

            // Bis Tagesgenau
            if (diffDays < 14)
                return string.Format(strDayDiff, diffDays);
            // Bis Menschen-vernünftiges Wochenformat
            if (diffWeeks < 8)
                return string.Format(strWeekDiff, diffWeeks);
            // Bis Monatsgenauigkeit
            if (diffMonths < 12)
                return string.Format(strMonthDiff, diffMonths);
            else
            {
                // From 345 days on, months round to 12 and years to 1.0, giving the singular "1
                // Jahr". Values of 1.5 and more use the plural with one decimal in the current
                // culture, e.g. "1,5 Jahre".
                Single diffYearsFraction = diffYearsHalf - (Int32)diffYearsHalf;
                if((diffYearsFraction == 0) && (diffYearsHalf == 1))
                    return string.Format(strYearDiff, diffYearsHalf);
                else
                    return string.Format(strYearsDiff, diffYearsHalf);
            }
        }

        /// <summary>
        /// FirstOfMonth - der erste Tag des Monats dieses Datums
        /// </summary>
        /// <param name="dt">Datum innerhalb des gewünschten Monats</param>
        /// <returns>Der erste Tag des Monats dieses Datums</returns>
        public static System.DateTime FirstOfMonth(this DateTime dt)
        {
            // Going back Day-1 days lands on day 1, and .Date drops the time of day.
            return dt.AddDays(1 - dt.Day).Date;
        }

        /// <summary>
        /// FirstOfMonth - der erste angegebene Wochentag des Monats dieses Datums
        /// </summary>
        /// <param name="dt">Datum innerhalb des gewünschten Monats</param>
        /// <returns>Der erste angegebene Wochentag des Monats dieses Datums</returns>
        public static System.DateTime FirstOfMonth(this DateTime dt, System.DayOfWeek dayOfWeek)
        {
            System.DateTime realFirstOfMonth = FirstOfMonth(dt);

            // NextDayOfWeek always moves at least one day, so a first of the month that already
            // has the wanted weekday is handled here.
            return (realFirstOfMonth.DayOfWeek == dayOfWeek ? realFirstOfMonth : realFirstOfMonth.NextDayOfWeek(dayOfWeek)).Date;
        }

        /// <summary>
        /// Generiert einen Integer-Key für den Tag des Datums
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static int GetKeyDay(this DateTime c)
        {
            // Year * 1000 + day of year (1 to 366) is unique per day and sorts chronologically.
            // Example: day 45 of year Y gives Y * 1000 + 45.
            return c.Year * 1000 + c.DayOfYear;
        }

        /// <summary>
        /// Generiert einen Integer-Key für die Stunde des Datums
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static int GetKeyHourOfDay(this DateTime c)
        {
            return c.Hour;
        }

        /// <summary>
        /// Generiert einen Integer-Key für den Monat des Datums
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static int GetKeyMonth(this DateTime c)
        {
            // Year * 100 + month (1 to 12) is unique per month and sorts chronologically.
            return c.Year * 100 + c.Month;
        }

        /// <summary>
        /// Generiert einen Integer-Key für die Woche des Datums
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static int GetKeyWeek(this DateTime c)
        {
            // GetWeekOfYear returns 0 to 53, so Year * 100 stays unique per week. Week 0 holds the
            // days before the first Sunday.
            return c.Year * 100 + c.GetWeekOfYear();
        }

        public static DateTime GetPrevSunday(this DateTime c)
        {
            // DayOfWeek counts Sunday as 0, so a Sunday returns itself. The time of day is kept.
            return c.AddDays(-(int)c.DayOfWeek);
        }

        /// <summary>
        /// Ermittelt die Wochennummer, gezählt ab dem ersten Sonntag des Jahres
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static int GetWeekOfYear(this DateTime c)
        {
            // Erster Tag des Jahres
            DateTime prevYearLast = new DateTime(c.Year, 1, 1);

            // 1. Sonntag des Datumsjahres bestimmen
            System.DateTime firstSunday;
            // With Sunday as 0, adding 7 - DayOfWeek reaches the following Sunday from any other
            // weekday.
            if (prevYearLast.DayOfWeek != System.DayOfWeek.Sunday)
                firstSunday = prevYearLast.AddDays(7 - (int)prevYearLast.DayOfWeek);
            else
                firstSunday = prevYearLast;

            if (c < firstSunday)
                return 0;

            // The first Sunday always falls on a day 1 to 7 of January, so its Day equals its day
            // of year. Example: first Sunday on day 3 and a date on day 10 give 7 / 7 + 1 = week
            // 2.
            Int32 diffDays = c.DayOfYear - firstSunday.Day;
            // Echtes berechnet wird die Differenz Tage und dezimal in eine Woche umgerechnet.
            // + 1 weil der Tag der ersten Woche abgezogen wurde.
            return diffDays / 7 + 1;
        }

        /// <summary>
        /// LastOfMonth - der letzte angegebene Wochentag des Monats
        /// </summary>
        /// <param name="dt">Datum innerhalb des gewünschten Monats</param>
        /// <returns>Der letzte angegebene Wochentag des Monats dieses Datums</returns>
        public static System.DateTime LastOfMonth(this DateTime dt, System.DayOfWeek dayOfWeek)
        {
            System.DateTime realLastOfMonth = LastOfMonth(dt);

            // The offset is 0 to -6 days. Example: last day a Friday (5), Monday wanted (1): 1 - 5
            // = -4. Last day a Monday, Friday wanted: 5 - 1 - 7 = -3.
            return realLastOfMonth.AddDays(realLastOfMonth.DayOfWeek < dayOfWeek ? (int)dayOfWeek - (int)realLastOfMonth.DayOfWeek - 7 : (int)dayOfWeek - (int)realLastOfMonth.DayOfWeek);
        }

        /// <summary>
        /// LastOfMonth - der letzte Tag des Monats
        /// </summary>
        /// <param name="dt">Datum innerhalb des gewünschten Monats</param>
        /// <returns>Der letzte Tag des Monats dieses Datums</returns>
        public static System.DateTime LastOfMonth(this DateTime dt)
        {
            // Bestimmen wie viele Tage im Monat sind 
            int iDaysInMonth = DateTime.DaysInMonth(dt.Year, dt.Month);
            
            // Ersten des momentanen Monats erhalten
            DateTime newDate = dt.FirstOfMonth();
            
            // Datum auf den letzten Tag im Monat stellen
            newDate = newDate.AddDays(iDaysInMonth - 1);
            
            return newDate.Date;
        }

        /// <summary>
        /// Gibt den nächsten angegebenen Wochentag nach dem Datum zurück
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dayOfWeek"></param>
        /// <returns></returns>
        public static System.DateTime NextDayOfWeek(this DateTime dt, System.DayOfWeek dayOfWeek)
        {
            int diff = (int)dayOfWeek - (int)dt.DayOfWeek;

            // The same weekday gives diff 0 and therefore a full week ahead. The result is always
            // 1 to 7 days later, without time of day.
            return dt.AddDays((diff > 0 ? diff : diff + 7)).Date;
        }

        public static string ToShortDateShortTimeString(this DateTime d)
        {
            // DateTime.MinValue and MaxValue both display as "-".
            if (d == DateTime.MinValue || d == DateTime.MaxValue)
                return "-";

            return $"{d.ToShortDateString()} - {d.ToShortTimeString()}";
        }

        public static string ToSortableDateTimeString(this DateTime d)
        {
            if (d == DateTime.MinValue || d == DateTime.MaxValue)
                return "-";

            // Year first with zero-padded fields and 24-hour "HH", so an ordinal string sort
            // matches chronological order.
            return $"{d.ToString("yyyy.MM.dd")} - {d.ToString("HH-mm")}";
        }
    }
}
