/*
 * Decides whether a speech restriction holds at the current local moment. TestRestriction reads
 * the clock once, then compares it with holiday or season dates from CsCalendar, the month, the
 * weekday or the hour, depending on the restriction. GetRestrictionTable lists every restriction
 * name in a one-column table.
 */
namespace GallaRen.SpeechAndSound
{
    using System;
    using System.Data;

    using GallaRen.Controls;


    // ******************************************************************
    public class CsRestriction
    {
        // ******************************************************************
        public static bool TestRestriction(EsRestrictions Restriction)
        {
            // None returns before the clock is read, so unrestricted entries always pass.
            if (Restriction == EsRestrictions.None)
            {
                return true;
            }

            // Read once, so every comparison below uses the same instant.
            DateTime Now = DateTime.Now;
            switch (Restriction)
            {
                // Single-day restrictions are true only when CsCalendar.DateIsEqual matches today
                // against the given date; otherwise they break to the final return false.
                case EsRestrictions.Tage_Aschermittwoch:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Aschermittwoch))
                        {
                            return true;
                        }
                        break;
                    }
                // The same day test repeats for each feast below, each case against its own
                // CsCalendar property.
                case EsRestrictions.Tage_Weihnachten:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Weihnachten))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_ErsterAdvent:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.ErsterAdvent))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_ZweiterAdvent:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.ZweiterAdvent))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_DritterAdvent:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.DritterAdvent))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_VierterAdvent:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.VierterAdvent))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Sylvester:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Sylvester))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Karfreitag:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Karfreitag))
                        {
                            return true;
                        }
                        break;
                    }
                // This case compares against CsCalendar.Ostern.
                case EsRestrictions.Tage_Ostersonntag:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Ostern))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Ostermontag:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Ostermontag))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Pfingstsonntag:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Pfingstsonntag))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Pfingstmontag:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Pfingstmontag))
                        {
                            return true;
                        }
                        break;
                    }
                // The season-start days use the same day test; the season ranges further down use
                // these four dates as their bounds.
                case EsRestrictions.Tage_Fruehlingsanfang:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Fruehlingsanfang))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Sommeranfang:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Sommeranfang))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Herbstanfang:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Herbstanfang))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Winteranfang:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Winteranfang))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tage_Nikolaus:
                    {
                        if (CsCalendar.DateIsEqual(Now, CsCalendar.Nikolaus))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Jahreszeit_Jahresanfang:
                    {
                        // DayOfYear counts from 1, so this covers 1 to 7 January.
                        if (Now.DayOfYear <= 7)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Jahreszeit_Frühling:
                    {
                        // The comparisons are strict and use full date-time values, so the start
                        // instant and the end instant themselves both fall outside the range.
                        if (Now > CsCalendar.Fruehlingsanfang && Now < CsCalendar.Sommeranfang)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Jahreszeit_Sommer:
                    {
                        // Summer lies between Sommeranfang and Herbstanfang, and autumn below lies
                        // between Herbstanfang and Winteranfang.
                        if (Now > CsCalendar.Sommeranfang && Now < CsCalendar.Herbstanfang)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Jahreszeit_Herbst:
                    {
                        if (Now > CsCalendar.Herbstanfang && Now < CsCalendar.Winteranfang)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Jahreszeit_Winter:
                    {
                        // Winter crosses the year end, so either side matches: after Winteranfang
                        // or before Fruehlingsanfang. Example: if CsCalendar supplies this year's
                        // dates, 15 January lies before Fruehlingsanfang and counts as winter, as
                        // does 28 December after Winteranfang.
                        if (Now > CsCalendar.Winteranfang || Now < CsCalendar.Fruehlingsanfang)
                        {
                            return true;
                        }
                        break;
                    }
                // Month restrictions compare DateTime.Month, which runs from 1 for January to 12
                // for December.
                case EsRestrictions.Monat_Januar:
                    {
                        if (Now.Month == 1)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Februar:
                    {
                        if (Now.Month == 2)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Maerz:
                    {
                        if (Now.Month == 3)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_April:
                    {
                        if (Now.Month == 4)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Mai:
                    {
                        if (Now.Month == 5)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Juni:
                    {
                        if (Now.Month == 6)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Juli:
                    {
                        if (Now.Month == 7)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_August:
                    {
                        if (Now.Month == 8)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_September:
                    {
                        if (Now.Month == 9)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Oktober:
                    {
                        if (Now.Month == 10)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_November:
                    {
                        if (Now.Month == 11)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Monat_Dezember:
                    {
                        if (Now.Month == 12)
                        {
                            return true;
                        }
                        break;
                    }
                // Weekday restrictions map one-to-one onto System.DayOfWeek.
                case EsRestrictions.Wochentag_Montag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Monday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Dienstag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Tuesday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Mittwoch:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Wednesday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Donnerstag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Thursday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Freitag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Friday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Samstag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Saturday)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Wochentag_Sonntag:
                    {
                        if (Now.DayOfWeek == DayOfWeek.Sunday)
                        {
                            return true;
                        }
                        break;
                    }

                // The play-count and play-time restrictions return false on every call, so
                // GetValidEntries never selects entries restricted this way.
                case EsRestrictions.NumPlayed_1:
                    return false;

                case EsRestrictions.NumPlayed_2To5:
                    return false;

                case EsRestrictions.NumPlayed_6To10:
                    return false;

                case EsRestrictions.NumPlayed_10To20:
                    return false;

                case EsRestrictions.NumPlayed_20To50:
                    return false;

                case EsRestrictions.NumPlayed_MoreThan50:
                    return false;

                case EsRestrictions.PlayTime_LessThan10:
                    return false;

                case EsRestrictions.PlayTime_10To20:
                    return false;

                case EsRestrictions.PlayTime_20To30:
                    return false;

                case EsRestrictions.PlayTime_30To45:
                    return false;

                case EsRestrictions.PlayTime_MoreThan45:
                    return false;

                case EsRestrictions.PlayTime_MoreThan60:
                    return false;

                case EsRestrictions.PlayTime_MoreThan90:
                    return false;

                case EsRestrictions.PlayTime_MoreThan120:
                    return false;

                // Time-of-day windows use the local hour; this one runs from 5:00 to 6:59.
                case EsRestrictions.Tageszeit_FrueherMorgen:
                    {
                        if (Now.Hour >= 5 && (Now.Hour < 7))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_Morgen:
                    {
                        // 7:00 through 8:59.
                        if (Now.Hour >= 7 && (Now.Hour < 9))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_Vormittag:
                    {
                        // 9:00 through 10:59.
                        if (Now.Hour >= 9 && (Now.Hour < 11))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_HighNoon:
                    {
                        // Minutes are compared without seconds, so 11:45:00 through 12:15:59
                        // match.
                        if ((Now.Hour == 11 && Now.Minute >= 45) || (Now.Hour == 12 && Now.Minute <= 15))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_Nachmittag:
                    {
                        // 14:00 through 16:30:59. The windows leave gaps, such as 11:00 to 11:44,
                        // 12:16 to 13:59, 16:31 to 17:59 and 4:31 to 4:59, where no time-of-day
                        // restriction holds.
                        if ((Now.Hour >= 14 && Now.Hour < 16) || (Now.Hour == 16 && Now.Minute <= 30))
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_Abend:
                    {
                        // 18:00 through 21:59; Nacht takes over at 22:00.
                        if (Now.Hour >= 18 && Now.Hour < 22)
                        {
                            return true;
                        }
                        break;
                    }
                case EsRestrictions.Tageszeit_Nacht:
                    {
                        // The negated part is true for hours 22 and later or 3 and earlier, so
                        // night runs from 22:00 to 3:59, and the second clause extends it to
                        // 4:30:59. Example: 4:20 matches, 4:40 does not, and 5:00 starts
                        // FrueherMorgen.
                        if (!(Now.Hour < 22 && Now.Hour > 3) || (Now.Hour == 4 && Now.Minute <= 30))
                        {
                            return true;
                        }
                        break;
                    }
                default:
                    // Any value not listed above is never satisfied.
                    return false;
            }
            // Reached by every listed case whose test failed.
            return false;
        }
        // ******************************************************************
        public static DataTable GetRestrictionTable()
        {
            DataTable Table = new DataTable();
            // A single column named Text, with one row per restriction name.
            Table.Columns.Add("Text");
            // Enum.GetNames orders the names by their underlying values, so the rows follow that
            // order, and each string is the constant name that Enum.Parse maps back to the value.
            foreach (string Name in System.Enum.GetNames(typeof(EsRestrictions)))
            {
                Table.Rows.Add(new object[] { Name });
            }

            return Table;
        }
    }
}
