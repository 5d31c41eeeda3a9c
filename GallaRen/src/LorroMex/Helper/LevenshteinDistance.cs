using System;

namespace LorroMex.Helper
{
    /// <summary>
    /// Similarity tests for words, using the Levenshtein distance with adjacent transpositions. A
    /// second pass runs on spelling-normalised forms.
    /// </summary>
    public class LevenshteinDistance
    {
        /// <summary>
        /// Gibt true zurück wenn die übergebenen Strings ähnlich genug sind
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        public static bool IsEqual(string str1, string str2)
        {
            // Defaults: raw distance up to 2, transformed distance up to 1. Both are adjusted
            // below by string length, measured before trimming.
            int iMaxLevenshteinDistanz = 2;
            int iMaxTransformedLevenshteinDistanz = 1;

            // Bei sehr kurzen Strings geringere Toleranzen verwenden
            if (str1.Length <= 4 || str2.Length <= 4)
            {
                // Akzeptiere für kurze Stringlängen nur einen kleinen Unterschied
                iMaxLevenshteinDistanz = Math.Max(iMaxLevenshteinDistanz - 1, 1);
                // Math.Max keeps a floor of 1, so the transformed limit stays at 1 for short
                // strings.
                iMaxTransformedLevenshteinDistanz = Math.Max(iMaxTransformedLevenshteinDistanz - 1, 1);
            }

            // Bei langen Strings höhere Toleranzen verwenden
            if (str1.Length >= 12 || str2.Length >= 12)
            {
                // Akzeptiere für lange Stringlängen einen zusätzlichen kleinen Unterschied
                iMaxLevenshteinDistanz++;
                // The short and long rules can both apply. Example: a 3-character and a
                // 12-character string give limits of 2 and 2.
                iMaxTransformedLevenshteinDistanz++;
            }

            return IsEqual(str1, str2, iMaxLevenshteinDistanz, iMaxTransformedLevenshteinDistanz);
        }

        /// <summary>
        /// Gibt true zurück wenn die übergebenen Strings ähnlich genug sind
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <param name="maxLevenshteinDistanz"></param>
        /// <param name="maxTransformedLevenshteinDistanz"></param>
        /// <returns></returns>
        public static bool IsEqual(string str1, string str2, int maxLevenshteinDistanz, int maxTransformedLevenshteinDistanz = -1)
        {
            // Leerzeichen am Rand entfernen und alle Zeichen auf Uppercase stellen
            str1 = str1.ToUpper().Trim();
            // Trimming happens only here, so the length checks in the single-limit overload saw
            // untrimmed input.
            str2 = str2.ToUpper().Trim();

            // Wenn einer der beiden Strings kürzer oder gleich einem Zeichen ist, verwende nur den direkten Vergleich
            if(str1.Length <= 1 || str2.Length <= 1)
                return (str1 == str2);

            // Wenn das erste Zeichen nicht gleich ist: verringere die Toleranz
            if (str1[0] != str2[0])
            {
                // A differing first letter lowers both limits by one, but never below 1. A
                // transformed limit already below 1 stays as it is.
                maxLevenshteinDistanz = Math.Max(maxLevenshteinDistanz - 1, 1);
                maxTransformedLevenshteinDistanz = Math.Min(maxTransformedLevenshteinDistanz, Math.Max(maxTransformedLevenshteinDistanz - 1, 1));
            }

            // Vergleiche unveränderte Strings
            if (IsEqualInternal(str1, str2, maxLevenshteinDistanz))
                return true;

            // Falls ein umgewandelter Vergleich erlaubt ist, hole angepasste Strings
            if (maxTransformedLevenshteinDistanz >= 0)
            {
                // The transformed pass runs only after the raw comparison has failed. A limit of 0
                // still accepts identical normalised forms.
                str1 = PrepareToCompare(str1);
                str2 = PrepareToCompare(str2);

                // Vergleiche die umgewandelten Strings
                return IsEqualInternal(str1, str2, maxTransformedLevenshteinDistanz);
            }

            // Reached only when the raw pass failed and a negative limit disabled the transformed
            // pass.
            return false;
        }

        /// <summary>
        /// Run aborts above limit+3 with int.MaxValue, which never passes the check below. The
        /// abort point only has to lie above the limit.
        /// </summary>
        private static bool IsEqualInternal(string str1, string str2, int maxLevenshteinDistanz)
        {
            // Abbruchgrenze: Maximale Abweichung der Levenshtein-Distanz +3
            int levenshteinDistance = Run(str1, str2, maxLevenshteinDistanz + 3);

            // Wenn der gefundene Abstand kleiner - oder gleich als die vorgebene Grenze ist, sind die Strings ähnlich
            return (levenshteinDistance <= maxLevenshteinDistanz);
        }

        /// <summary>
        /// Entfernt die am häufigsten vorkommenden Verwechslungen
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        internal static string PrepareToCompare(string str)
        {
            // Leerzeichen am Rand entfernen und alle Zeichen auf Uppercase stellen
            str = str.Trim().ToUpper();

            // Doppelte Zeichen und Leerzeichen löschen
            char[] chs = str.ToCharArray();
            // The output can only be shorter than the input, so an array of the input length is
            // enough.
            char[] chsAdapted = new char[chs.GetLength(0)];
            char lastchar;
            int adaptedPos = 0;
            for (int i = 0; i < chs.GetLength(0); i++)
            {
                if (i > 0)
                    lastchar = chs[i - 1];
                else
                    lastchar = Char.MinValue;

                // Compares with the previous input character, not the last kept one. Runs collapse
                // to one character, e.g. "AABBB" becomes "AB". Spaces are dropped, and "A A"
                // becomes "AA".
                if (chs[i] != lastchar && chs[i] != ' ')
                {
                    chsAdapted[adaptedPos] = chs[i];
                    adaptedPos++;
                }
            }
            str = new String(chsAdapted, 0, adaptedPos);

            // Wörterbuch-spezifische Anpassungen: Noch mehr doppelte Zeichen rausfiltern
            str = str.Replace('ß', 'S');
            
            // Replacements apply in sequence to the collapsed string. Example: "PHILIPP" collapses
            // to "PHILIP", then becomes "FILIP".
            str = str.Replace("PF", "F");
            str = str.Replace("PH", "F");
            str = str.Replace("DT", "D");

            // Example: "KATZE" becomes "KAZE".
            str = str.Replace("TZT", "Z");
            str = str.Replace("ZT", "Z");
            str = str.Replace("TZ", "Z");

            // Maps spelling variants of the same sound, e.g. "MAYER" becomes "MEIER".
            str = str.Replace("AY", "EI");
            str = str.Replace("OI", "EU");

            return str;
        }

        #region Implementierung
        /// <summary>
        /// Ermittelt eine gewichtete Levenshtein-Distanz zwischen 2 Strings.
        /// Die Levenshtein-Distanz ist ein Maß für die Ähnlichkeit von Wörtern.
        /// 
        /// Angepasst von http://de.wikipedia.org/wiki/Levenshtein-Distanz
        /// </summary>
        /// <param name="source">Der erste String.</param>
        /// <param name="target">Der zweite String.</param>
        /// <param name="threshhold">Distanz Obergrenze ab der der Vergleich abgebrochen wird</param>
        /// <returns>
        /// Bei leerem String 1000, sonst die Levenshtein-Distanz zwischen den Strings zuzüglich der Gewichtung
        /// </returns>
        public static float RunWeighted(string source, string target, int threshhold)
        {
            // The distance is computed before the empty check. For empty input the 1000 result
            // replaces it.
            float distance = Run(source, target, threshhold);

            if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
                return 1000f;

            // Bei Strings die ungleich lang sind 0.1 draufaddieren
            distance += (Math.Abs(source.Length - target.Length) * 0.1f);

            // Wenn die ersten Buchstaben nicht übereinstimmen 0.1 draufaddieren
            if (Char.ToUpper(source[0]) != Char.ToUpper(target[0]))
                distance += 0.1f;

            // Example: "Haus" and "Hause" give 1 edit, plus 0.1 for one extra character, with
            // equal first letters: 1.1.
            return distance;
        }

        /// <summary>
        /// Ermittelt die Levenshtein-Distanz (mit Vertauschung benachbarter Zeichen) zwischen 2 Strings.
        /// </summary>
        /// <param name="source">Der erste String.</param>
        /// <param name="target">Der zweite String.</param>
        /// <param name="threshold">Distanz Obergrenze ab der der Vergleich abgebrochen wird</param>
        /// <returns>
        /// Wenn Threshold überschritten dann int.MaxValue, sonst die Levenshtein-Distanz zwischen den Strings
        /// </returns>
        public static int Run(string source, string target, int threshold)
        {
            int sourceLength = source.Length;
            int targetLength = target.Length;

            // The length difference is a lower bound of the distance, so a larger difference ends
            // the run before any table work.
            if (Math.Abs(sourceLength - targetLength) > threshold)
                return int.MaxValue;

            // Das zweidimensionale Array wird auf drei eindimensionale Zeilen reduziert
            // (erhebliche Speicherersparnis)
            // In das Array last[] wird der vorhergehende Schleifendurchlauf, in cur[] der aktuelle Schleifendurchlauf geschrieben.

            // Hier ist 'sourceLength' die Länge der kürzeren Zeichenkette, deren Zeichen in der inneren Schleife durchlaufen werden
            // 'targetLength' ist der längere String
            if (sourceLength > targetLength)
            {
                // 'line's swapen
                Swap(ref target, ref source);
                // Keeps the row arrays sized by the shorter string. The swap is applied to both
                // the strings and their lengths, so they stay paired.
                Swap(ref sourceLength, ref targetLength);
            }

            // Zeilenlänge und Zeilenanzahl
            int l = sourceLength;
            int m = targetLength;

            // Auszufüllende Zeile
            int[] cur = new int[l + 1];

            // Die letzte und vorletzte Zeile ('last' ist Zeile j-1, 'last2' ist Zeile j-2)
            int[] last = new int[l + 1];
            // Three rows are needed because the transposition case reads two rows back.
            int[] last2 = new int[l + 1];

            // Hilfsvariable zum Rotieren der Zeilen
            int[] t;

            // Spaltenzähler: 'u' ist i-1, 's' ist i-2
            int u;
            int s;

            // Initialisierung: Array mit folgenden Daten belegen
            //
            //   0 1 2 3 ...
            //-------------
            // 0 0 1 2 3 ...
            for (int i = 0; i <= l; i++)
            {
                // Row 0: turning an empty prefix into the first i characters costs i insertions.
                cur[i] = i;
            }

            u = 0;
            s = -1;

            // Jede weitere Zeile wird nun berechnet
            for (int j = 1; j <= m; j++)
            {
                // Jeden Schleifendurchlauf werden die Zeilen rotiert: die aktuelle wird zur letzten,
                // die letzte zur vorletzten, und die frühere vorletzte wird neu befüllt
                t = last2;
                // Rotating the three arrays reuses them, so no array is allocated per row.
                last2 = last;
                last = cur;
                cur = t;

                // Minimum der Zeile auf ein Maximum setzen
                int cost = int.MaxValue;

                // Nullpunkt der aktuellen Zeile auf aktuellen Schleifendurchlauf setzen
                cur[0] = j;
                // Spaltenzähler zum Bearbeiten einer Zeile auf 0 (wird in jedem Schleifendurchlauf auf 0 gesetzt + in Schleife geinkrementet)
                u = 0;
                // u is the 0-based index of source character i, and s is the index of character
                // i-1. s is -1 in the first column and is read only when i > 1.
                s = -1;

                for (int i = 1; i <= l; i++)
                {
                    // Stringelement des inneren Strings
                    char iSElement = source[u];

                    // Stringelement des äußeren Strings
                    char jSElement = target[j - 1];

                    // 'costToTransform' sind die Kosten für das Ersetzen des Zeichens (0 bei Gleichheit, sonst 1)
                    int costToTransform = iSElement == jSElement ? 0 : 1;

                    // 'costHereToReplace' ist das Ergebnis der vorhergehenden Spalte in der gleichen Zeile plus Einfügen
                    int costHereToReplace = cur[u] + 1;

                    // 'costBelowToReplace' ist das Ergebnis der vorhergehenden Zeile in der vorhergehenden Spalte plus Ersetzen
                    int costBelowToReplace = last[u] + costToTransform;

                    // 'costBelowHereToReplaceMin' ist die geringste 'costHereToReplace' und 'costBelowToReplace'
                    // (die geringfügigste Änderung, um die vorhergehende Zeile zu erreichen)
                    int costBelowHereToReplaceMin = costHereToReplace > costBelowToReplace ? costBelowToReplace : costHereToReplace;

                    // 'costLastToDel' ist das Ergebnis der vorhergehenden Zeile in der gleichen Spalte plus Löschen
                    int costLastToDel = last[u + 1] + 1;

                    // Geringste Änderung aus den drei Operationen
                    int costBelowHereToReplaceLastDelMin = costLastToDel > costBelowHereToReplaceMin ? costBelowHereToReplaceMin : costLastToDel;

                    // Prüfen, ob einzelne benachbarte Buchstaben vertauscht wurden (z.B. aus ABC wird BAC).
                    // Hierzu ist es nötig, 3 Zeilen auszuwerten
                    if ((i > 1) && (j > 1) && source[s] == target[j - 1] && source[u] == target[j - 2])
                        cur[i] = Math.Min(costBelowHereToReplaceLastDelMin, last2[s] + costToTransform);
                    else
                        cur[i] = costBelowHereToReplaceLastDelMin;

                    // Current min value
                    if (cur[i] < cost)
                        cost = cur[i];

                    u++;
                    s++;
                }
                // A row whose smallest entry exceeds threshold ends the run early with
                // int.MaxValue. This is the same value as an over-limit final result.
                if (cost > threshold)
                {
                    return int.MaxValue;
                }
            }

            int res = cur[l];
            // Example: "ABC" and "BAC" give 1 through the transposition case.
            return res > threshold ? int.MaxValue : res;
        }

        // Helper
        static void Swap<T>(ref T arg1, ref T arg2)
        {
            T temp = arg1;
            arg1 = arg2;
            arg2 = temp;
        }

        #endregion
    }
}
