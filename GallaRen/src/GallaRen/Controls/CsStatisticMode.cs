/*
 * Defines the statistic modes offered as combo box items, as fixed object instances, and
 * classifies them: which are development modes aggregated over time, which concern a single game,
 * which description text belongs to each, and which EsResultCollectMode each collects by. Every
 * check compares object references against the static fields. A mode matches only when that field
 * instance, or an identical interned literal, is passed back; a string built at run time with the
 * same text does not match.
 */
using System;
using GallaRen.Data;

namespace GallaRen.Controls {
    public class CsStatisticMode {

        #region developer / best practise modes

        /// <summary>Comboboxitem für die Entwicklungsstatistik</summary>
        public static readonly object ModeDevelopmentDaily = "Entwicklung (täglich)";

        /// <summary>Comboboxitem für die Entwicklungsstatistik</summary>
        public static readonly object ModeDevelopmentWeekly = "Entwicklung (wöchentlich)";

        /// <summary>Comboboxitem für die Entwicklungsstatistik</summary>
        public static readonly object ModeDevelopmentMonthly = "Entwicklung (monatlich)";

        /// <summary>Comboboxitem für die Einzelergebnisse</summary>
        public static readonly object ModeSingleResult = "Einzelergebnisse";

        /// <summary>Comboboxitem für den Vergleich "Zeit aller Übungen"</summary>
        public static readonly object ModeAllGamesPlayTime = "Zeitverteilung, alle Übungen";

        /// <summary>Comboboxitem für den Vergleich "Anzahl aller Übungen"</summary>
        public static readonly object ModeAllGamesPlayNum = "Häufigkeitsverteilung, alle Übungen";

        /// <summary>Comboboxitem für die Monatsübersicht</summary>
        public static readonly object ModeAllGamesMonthOverview = "Monatsübersicht, alle Übungen";

        #endregion



        /// <summary>
        /// True only for the daily, weekly and monthly development modes.
        /// </summary>
        public static Boolean IsModeDevelopment(object mode) {
            return mode == ModeDevelopmentDaily || mode == ModeDevelopmentWeekly || mode == ModeDevelopmentMonthly;
        }


        /// <summary>
        /// Single-game modes are the three development modes plus single results; the all-games
        /// modes are excluded.
        /// </summary>
        public static Boolean IsSingleGameStatistic(object mode) {
            return IsModeDevelopment(mode) || mode == ModeSingleResult;
        }


        /// <summary>
        /// Only the daily text depends on the game: when CsGameProperties.Get_ComputeMaxValue
        /// reports false, it is labelled as an average. That value is fetched for every mode.
        /// ModeSingleResult and unknown objects get an empty string.
        /// </summary>
        public static string GetDescription(object statisticMode, EsGames gameId) {
            bool maxValue = CsGameProperties.Get_ComputeMaxValue(gameId);
            if (statisticMode == ModeDevelopmentDaily) {
                if (maxValue)
                    return "Zusammenfassung: täglich";
                else
                    return "Zusammenfassung: täglich (Durchschnitt) ";
            }
            else if (statisticMode == ModeDevelopmentWeekly)
                return "Zusammenfassung: wöchentlich ";
            else if (statisticMode == ModeDevelopmentMonthly)
                return "Zusammenfassung: monatlich ";
            else if (statisticMode == ModeAllGamesPlayTime)
                return "Zeitverteilung, alle Übungen ";
            else if (statisticMode == ModeAllGamesPlayNum)
                return "Häufigkeitsverteilung, alle Übungen ";
            else if (statisticMode == ModeAllGamesMonthOverview)
                return "Monatsübersicht, alle Übungen ";
            else
                return String.Empty;
        }


        /// <summary>
        /// Maps the development modes to days, weeks and months; every other mode, including
        /// ModeSingleResult and the all-games modes, yields none.
        /// </summary>
        public static EsResultCollectMode GetResultCollectMode(object statisticMode) {
            if (statisticMode == ModeDevelopmentDaily)
                return EsResultCollectMode.Days;
            else if (statisticMode == ModeDevelopmentWeekly)
                return EsResultCollectMode.Weeks;
            else if (statisticMode == ModeDevelopmentMonthly)
                return EsResultCollectMode.Months;
            else
                return EsResultCollectMode.none;
        }
    }
}
