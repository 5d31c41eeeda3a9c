using System;

namespace GallaRen.Controls {
    public class CsCalendar {


        /// <summary>
        /// Gibt den Advent-Zeitpunkt (Num ist 1 bis 4 möglich) zurück. Der Monat wird auf Dezember ausgewertet, 
        /// das Jahr auf das Jahr des aktuellen Datums.
        /// </summary>
        /// <returns></returns>
        public static DateTime GetAdvent(Int32 Num) {
            // Num filtern.
            if (Num > 4)
                Num = 4;
            // Num is clamped into the range 1 to 4, so values outside the range return the first
            // or fourth Advent.
            if (Num < 1)
                Num = 1;

            // Berechne 24.12. des aktuellen Jahres
            DateTime tWeiAbend = new DateTime(DateTime.Now.Year, 12, 24);

            // Berechne den letzten Sonntag vor Weiachten
            DateTime tLetztSonntag = tWeiAbend - new TimeSpan((Int32)tWeiAbend.DayOfWeek, 0, 0, 0);

            // Berechne den entsprechenden Sonntag
            tLetztSonntag -= new TimeSpan((4 - Num) * 7, 0, 0, 0);

            // Fertig
            return tLetztSonntag;
        }




        /// <summary>
        /// Überprüft, ob 2 Datum aus demselben Tag stammen.
        /// </summary>
        /// <param name="D1"></param>
        /// <param name="D2"></param>
        /// <returns></returns>
        public static Boolean DateIsEqual(DateTime D1, DateTime D2) {
            // Only the day of the year is compared, not the year.
            if (D1.DayOfYear == D2.DayOfYear)
                return true;
            else
                return false;
        }



        /* 
         Gauss' algorithm for the date of Easter in the Gregorian calendar:

             Let the year be given by the variable Y, calculate:
             -  a = Y mod 19
             -  b = Y mod 4
             -  c = Y mod 7
             -  d = (19a + 24) mod 30
             -  e = (2b + 4c + 6d + 5) mod 7
             -  answer = (22 + d + e)/1/March

             Exceptions are:

             - if answer is 26/4/Y, it must be changed to 19/4/Y
             - if answer is 25/4/Y and if d=28 and if e=6 and if a>10, it must be changed to 18/4/Y
        */

        /// <summary>
        /// Gibt mir Ostern berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime Ostern {
            get {
                DateTime tNow = DateTime.Now;
                DateTime tEaster;
                int a = tNow.Year % 19;
                int b = tNow.Year % 4;
                int c = tNow.Year % 7;
                int d = (19 * a + 24) % 30;
                int e = (2 * b + 4 * c + 6 * d + 5) % 7;

                // The formula writes Easter as day 22 + d + e of March; adding 21 + d + e days to
                // the first of March gives the same date.
                tEaster = new DateTime( tNow.Year, 3, 1 ) + new TimeSpan( (int)(21 + d + e), 0, 0, 0 );

                // d + e equal to 35 is the case where the result would fall on April 26; the new
                // date, d + e - 17 days after April 1, is then April 19. In the second case d + e
                // is 34, which gives April 18.
                if ((d + e == 35) || ((d == 28) && (e == 6) && (a > 10))) {
                    tEaster = new DateTime( tNow.Year, 4, 1 ) + new TimeSpan( (int)(d + e - 17), 0, 0, 0 );
                }
                    
                return tEaster;

            }
            
        }




        /// <summary>
        /// Gibt mir den ersten Advent berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime ErsterAdvent {
            get {
                return CsCalendar.GetAdvent(1);
            }
        }

        /// <summary>
        /// Gibt mir den zweiten Advent berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime ZweiterAdvent {
            get {
                return CsCalendar.GetAdvent(2);
            }
        }

        /// <summary>
        /// Gibt mir den dritten Advent berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime DritterAdvent {
            get {
                return CsCalendar.GetAdvent(3);
            }
        }

        /// <summary>
        /// Gibt mir den vierten Advent zurück
        /// </summary>
        /// <returns></returns>
        public static DateTime VierterAdvent {
            get {
                return CsCalendar.GetAdvent(4);
            }
        }


        /// <summary>
        /// Gibt mir den Aschermittwoch berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime Aschermittwoch {
            get {
                // Easter Sunday minus 46 days falls on a Wednesday.
                return CsCalendar.Ostern - new TimeSpan(46, 0, 0, 0);
            }
        }



        /// <summary>
        /// Gibt mir den Gründonnerstag berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime Gruendonnerstag {
            get {
                return CsCalendar.Ostern - new TimeSpan(3, 0, 0, 0);
            }
        }


        /// <summary>
        /// Gibt mir den Karfreitag berechnet.
        /// </summary>
        /// <returns></returns>
        public static DateTime Karfreitag {
            get {
                return CsCalendar.Ostern - new TimeSpan(2, 0, 0, 0);
            }
        }




        /// <summary>
        /// Gibt mir den Ostermontag
        /// </summary>
        /// <returns></returns>
        public static DateTime Ostermontag {
            get {
                return CsCalendar.Ostern + new TimeSpan(1, 0, 0, 0);
            }
        }



        /// <summary>
        /// Gibt mir den Pfingstmontag
        /// </summary>
        /// <returns></returns>
        public static DateTime Pfingstmontag {
            get {
                // Easter Sunday plus 50 days falls on a Monday, one day after the Pfingstsonntag
                // below.
                return CsCalendar.Ostern + new TimeSpan(50, 0, 0, 0);
            }
        }


        /// <summary>
        /// Gibt mir den Pfingstsonntag berechnet
        /// </summary>
        /// <returns></returns>
        public static DateTime Pfingstsonntag {
            get {
                return CsCalendar.Ostern + new TimeSpan(49, 0, 0, 0);
            }
        }

        /// <summary>
        /// Gibt mir Nikolaus zurück.
        /// </summary>
        /// <returns></returns>
        public static DateTime Nikolaus {
            get {
                return new DateTime(DateTime.Now.Year, 12, 6);
            }
        }

        /// <summary>
        /// Gibt mir Weihnachten zurück
        /// </summary>
        public static DateTime Weihnachten {
            get {
                return new DateTime(DateTime.Now.Year, 12, 24);
            }
        }


        /// <summary>
        /// Gibt mir Sylvester zurück
        /// </summary>
        public static DateTime Sylvester {
            get {
                return new DateTime(DateTime.Now.Year, 12, 31);
            }
        }


        /// <summary>
        /// Gibt mir den Frühlingsanfang zurück
        /// </summary>
        public static DateTime Fruehlingsanfang {
            get {
                return new DateTime(DateTime.Now.Year, 3, 21);
            }
        }


        /// <summary>
        /// Gibt mir den Sommeranfang zurück
        /// </summary>
        public static DateTime Sommeranfang {
            get {
                return new DateTime(DateTime.Now.Year, 6, 21);
            }
        }


        /// <summary>
        /// Gibt mir den Herbstanfang zurück
        /// </summary>
        public static DateTime Herbstanfang {
            get {
                return new DateTime(DateTime.Now.Year, 9, 21);
            }
        }


        /// <summary>
        /// Gibt mir den Winteranfang zurück
        /// </summary>
        public static DateTime Winteranfang {
            get {
                return new DateTime(DateTime.Now.Year, 12, 21);
            }
        }


    }

}
