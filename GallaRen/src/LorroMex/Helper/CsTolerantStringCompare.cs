/*
 * Fuzzy string equality for names with German spelling variants. IsEqual first compares the raw
 * strings case-insensitively in both orders, tolerating one swapped pair, one changed character
 * and, optionally, extra characters. If that fails, both strings are reduced by PrepareToCompare
 * to a sound-alike form and compared the same way again.
 */
using System;

namespace LorroMex.Helper
{
    public class CsTolerantStringCompare
    {
        /// <summary>
        /// Missing characters are tolerated by default.
        /// </summary>
        public static bool IsEqual(string Str1, string Str2)
        {
            return IsEqual(Str1, Str2, true);
        }

        public static bool IsEqual(string str1, string str2, bool acceptMissingCharacters)
        {
            // Both orders are needed because IsEqualInternal is asymmetric: only str1 may skip
            // characters, and only a str1 that contains str2 passes the containment shortcut.
            if (IsEqualInternal(str1, str2, acceptMissingCharacters) ||
                IsEqualInternal(str2, str1, acceptMissingCharacters))
                return true;

            // Neither argument may be null, because ToLower and ToCharArray are called on both.
            str1 = PrepareToCompare(str1);
            str2 = PrepareToCompare(str2);

            return IsEqualInternal(str1, str2, acceptMissingCharacters) ||
                   IsEqualInternal(str2, str1, acceptMissingCharacters);
        }

        public static string PrepareToCompare(string str)
        {
            // aufeinanderfolgende gleiche Zeichen und Leerzeichen entfernen
            char[] c = str.ToCharArray();
            char[] d = new char[c.GetLength(0)];
            int j = 0;
            for (int i = 0; i < c.GetLength(0); i++)
            {
                // The test compares with the original previous character and runs before
                // upper-casing. So "Hoff  mann" becomes "Hofman", while "Aa" keeps both letters.
                if(i == 0 || c[i] != c[i - 1])
                {
                    if (c[i] != ' ')
                    {
                        d[j] = c[i];
                        j++;
                    }
                }
            }
            str = new string(d, 0, j); 

            // kleines ß
            str = str.ToUpper().Trim().Replace('ß', 'S');

            // Doppelbuchstaben
            str = str.Replace("CK", "K");
            str = str.Replace("KC", "K");
            str = str.Replace("K", "G");
            str = str.Replace("PF", "F");
            str = str.Replace("FP", "F");
            // Every spelling of the sch sound goes to the placeholder §§§ first, so the CH rule
            // cannot hit the C and H of a freshly written SCH. Afterwards every variant reads SCH,
            // e.g. "Shmit", "Schmitt" and "Schmidt" all end as "SCHMID".
            str = str.Replace("SCH", "§§§");
            str = str.Replace("SC", "§§§");
            str = str.Replace("SH", "§§§");
            str = str.Replace("SHC", "§§§");
            str = str.Replace("CSH", "§§§");
            str = str.Replace("CHS", "§§§");
            str = str.Replace("HC", "§§§");
            str = str.Replace("CH", "§§§");
            str = str.Replace("§§§", "SCH");
            str = str.Replace("PH", "F");
            str = str.Replace("DT", "D");
            str = str.Replace("TZT", "Z");
            str = str.Replace("ZT", "Z");
            str = str.Replace("TZ", "Z");
            str = str.Replace("EY", "EI");
            str = str.Replace("AY", "EI");
            str = str.Replace("AI", "EI");
            str = str.Replace("ÄU", "EU");
            str = str.Replace("OI", "EU");
            str = str.Replace("UE", "U");
            str = str.Replace("AE", "A");
            str = str.Replace("OE", "O");
            str = str.Replace("IE", "I");
            str = str.Replace("EI", "I");
            str = str.Replace('Ä', 'A');
            str = str.Replace('Ö', 'O');
            str = str.Replace('Ü', 'U');

            // Stummes h
            str = str.Replace("IH", "I");
            str = str.Replace("EH", "E");
            str = str.Replace("AH", "A");
            str = str.Replace("OH", "O");
            str = str.Replace("UH", "U");
            str = str.Replace("TH", "T");
            str = str.Replace("GH", "G");

            // Einzelbuchstaben
            str = str.Replace("V", "W");
            str = str.Replace('T', 'D');
            str = str.Replace('P', 'B');
            str = str.Replace('Z', 'S');
            str = str.Replace('K', 'G');

            str = str.Replace("NG", "G");
            
            return str;
        }

        /// <summary>
        /// Lower-cases both strings and accepts three cases: exact equality; a str1 that contains
        /// str2 with at most one extra character (both at least 2 long); or a left-to-right walk
        /// that allows at most one difference.
        /// </summary>
        private static bool IsEqualInternal(string str1, string str2, bool acceptMissingCharacters)
        {
            str1 = str1.ToLower();
            str2 = str2.ToLower();

            if (str1.Equals(str2))
                return true;

            bool isOkLenght = (str1.Length >= 2) && !(str2.Length < 2);
            if (acceptMissingCharacters && isOkLenght)
            {
                // With a negative length difference, IndexOf fails unless the strings are equal.
                // For example, "meier" contains "eier", so a missing first letter is accepted.
                if (str1.Length - str2.Length <= 1 && str1.IndexOf(str2) != -1)
                    return true;
            }

            int i = 0;
            int j = 0;
            bool differenceFound = false;
            while (j < str2.Length && i < str1.Length)
            {
                // At a mismatch, three cases are tolerated. First, a swapped neighbour pair.
                // Second, with acceptMissingCharacters, a skipped character of str1 when the next
                // one matches; this is not counted as a difference, so several skips can pass.
                // Third, once only, a replaced character whose following characters agree, so
                // "hau" against "hai" is rejected.
                if (str1[i] != str2[j])
                {
                    // Transposition example: "abcd" against "acbd" mismatches at index 1. str1[1]
                    // equals str2[2] and str1[2] equals str2[1], so both indexes move past the
                    // pair and the rest matches.
                    if (IsEqual(str1, i, str2, j + 1) && IsEqual(str1, i + 1, str2, j))
                    {
                        if (differenceFound)
                            return false;
                        differenceFound = true;
                        i++;
                        j++;
                    }
                    else if (acceptMissingCharacters && isOkLenght && IsEqual(str1, i + 1, str2, j))
                        i++;
                    else if (differenceFound || !IsEqual(str1, i + 1, str2, j + 1))
                        return false;
                    else
                        differenceFound = true;
                }
                j++;
                i++;
            }

            // Both strings must be used up; leftover characters in either one make them unequal.
            if (j >= str2.Length && i >= str1.Length)
                return true;

            return false;
        }

        /// <summary>
        /// An index beyond either string counts as unequal instead of throwing.
        /// </summary>
        private static bool IsEqual(string s1, int offset1, string s2, int offset2)
        {
            if (offset1 >= s1.Length || offset2 >= s2.Length)
                return false;
            return s1[offset1] == s2[offset2];
        }
    }
}
