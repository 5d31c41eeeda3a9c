/*
 * Turns a play data collection into the parallel arrays a chart needs: values, tooltip texts and
 * x-axis labels, where index i in each array describes element i of the collection. Every element
 * is cast to CsPlayDataBase before it is read.
 */
using System;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Controls {
    public static class CsStatistikValues {

        /// <summary>
        /// Each value is rounded to two decimals, e.g. 3.14159 becomes 3.14; an empty collection
        /// gives an empty array.
        /// </summary>
        public static double[] GetValues(CsPlayDataCollectionBase data) {
            double[] niv = new Double[data.Count];
            for (int i = 0; i < data.Count; i++) {
                double value = ((CsPlayDataBase)data[i]).GetStatisticValue();
                value = Math.Round(value, 2);
                niv[i] = value;
            }
            return niv;
        }


        public static string[] GetValueTooltips(CsPlayDataCollectionBase data, bool isAggregation) {
            // Unlike the value and label methods, an empty collection yields null here rather than
            // an empty array.
            if (data.Count == 0) {
                return null;
            }
            string[] tooltips = new string[data.Count];
            for (int i = 0; i < data.Count; i++) {
                CsPlayDataBase plaData = (CsPlayDataBase)data[i];
                tooltips[i] = plaData.ToString(isAggregation);
            }
            return tooltips;
        }


        public static string[] GetXAxisLabels(CsPlayDataCollectionBase data, EsResultCollectMode mode) {
            string[] niv = new String[data.Count];
            for (int i = 0; i < data.Count; i++) {
                niv[i] = GetXAxisLabel(mode, ((CsPlayDataBase)data[i]).Date);
            }
            return niv;
        }


        /// <summary>
        /// Weekly labels show the short date of DateTimeExtensions.GetPrevSunday for the entry's
        /// date. Monthly labels show the abbreviated month and two-digit year in the current
        /// culture. Daily and any other mode show the short date.
        /// </summary>
        private static string GetXAxisLabel(EsResultCollectMode mode, DateTime date) {
            switch (mode) {
                case EsResultCollectMode.Days:
                    return date.ToShortDateString();
                case EsResultCollectMode.Months:
                    return date.ToString("MMM yy");
                case EsResultCollectMode.Weeks:
                    return DateTimeExtensions.GetPrevSunday(date).ToShortDateString();
                default:
                    return date.Date.ToShortDateString();
            }
        }
    }
}
