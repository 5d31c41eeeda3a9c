using System;
using System.Security.Cryptography;
using System.Text;

namespace GallaRen.Security
{
    /// <summary>
    /// Kapselt den Zugriff auf ein generierten Passwort unter Berücksichtigung des
    /// installierten LorroMex Pakets
    /// </summary>
    public class CsPassword
    {
        /// <summary>
        /// Maximale Länge des Passwortes
        /// </summary>
        private const int StdPwdMaxLen = 30;

        private static readonly string keymap = "KEYMAP_PLACEHOLDER";

        /// <summary>
        /// Kodieren des übergebenen Strings
        /// </summary>
        public static string Encode(DateTime date, string computerId, string encodeString, int maxLen)
        {
            // Parts are not zero-padded: month 3, day 5 gives "35" after the year. Local time is
            // used.
            string input = date.Year.ToString() + date.Month.ToString() + date.Day.ToString() + computerId + encodeString;
            return Encode(input, maxLen);
        }

        /// <summary>
        /// Kodieren des übergebenen Strings
        /// </summary>
        public static string Encode(string computerId, string encodeString, int maxLen)
        {
            string input = computerId + encodeString;
            return Encode(input, maxLen);
        }

        /// <summary>
        /// Kodieren des übergebenen Strings mit einem festen Wert der Kodierung
        /// </summary>
        public static string Encode(string input)
        {
            return Encode(input, StdPwdMaxLen);
        }

        /// <summary>
        /// Kodieren des übergebenen Strings
        /// </summary>
        public static string Encode(string input, int maxLen)
        {
            StringBuilder sb = new StringBuilder();
            // The start index depends on the whole input, so changing one character alters every
            // output character.
            int idx = Quersumme(input);
            // One output character per input character: empty input gives an empty result, and
            // null throws in Quersumme.
            foreach (char ch in input)
            {
                int intVal = GetIntegerValue(ch);
                idx = GetNextIndex(idx, intVal);
                sb.Append(keymap[idx]);
            }
            string pwd = sb.ToString();

            // Only longer results are cut; shorter ones are returned as they are.
            if (pwd.Length > maxLen)
            {
                pwd = pwd.Substring(pwd.Length - 1 - maxLen, maxLen);
            }
            return pwd;
        }


        /// <summary>
        /// Prüfen, ob das übergebene kodierte Wort das statische Wort ist.
        /// </summary>
        public static bool CheckEncodedString(string encodedStringToTest, string computerId, string stringToEncode, int maxLen)
        {
            return CheckEncodedString(encodedStringToTest, computerId, stringToEncode, maxLen, 0);
        }

        /// <summary>
        /// Prüfen, ob das übergebene kodierte Wort das statische Wort ist.
        /// </summary>
        /// <param name="encodedStringToTest">Kodierter String, der geprüft werden soll</param>
        /// <param name="computerId"></param>
        /// <param name="stringToEncode">Basisstring</param>
        /// <param name="maxLen">Maximale Länge des Passwortstrings.</param>
        /// <param name="numValidDays">Zahl der durfend prüfenden Tage</param>
        public static bool CheckEncodedString(string encodedStringToTest, string computerId, string stringToEncode, int maxLen, int numValidDays)
        {
            // With 4 days, i runs 0 to 3, checking today and the three days before. Zero or less
            // uses the form without a date.
            if (numValidDays > 0)
            {
                for (int i = 0; i < numValidDays; i++)
                {
                    string encodedStringToCompare = Encode(DateTime.Now.AddDays(-i), computerId, stringToEncode, maxLen);
                    if (encodedStringToCompare == encodedStringToTest)
                        return true;
                }

                return false;
            }
            else
            {
                // Erst mal die übergebene Computer-ID an einen StandardString anknüpfen.
                string encodedStringToCompare = Encode(computerId, stringToEncode, maxLen);
                return (encodedStringToCompare == encodedStringToTest);
            }
        }

        /// <summary>
        /// Erzeugen eines 8-Stelligen Zufallspassworts
        /// </summary>
        public static string CreateRandomPwd()
        {
            byte[] randomBytes = new byte[19];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(randomBytes);
            StringBuilder digits = new StringBuilder();
            // 19 bytes give 19 decimal digits, which Encode cuts to 8 characters.
            foreach (byte b in randomBytes)
                digits.Append(b % 10);
            string buffer = digits.ToString();
            return Encode(buffer, 8);
        }

        /// <summary>
        /// Berechne Quersumme des übergebenen Codes
        /// </summary>
        private static int Quersumme(string source)
        {
            int quersumme = 0;
            for (int i = 0; i < source.Length; i++)
                quersumme += GetIntegerValue(source[i]);
            return quersumme;
        }

        /// <summary>
        /// Liefert mit Öberschreitung den nächsten Index in der normalen Länge.
        /// </summary>
        private static int GetNextIndex(int idx, int numSteps)
        {
            idx += numSteps;
            // Keeps the index inside the keymap however large the sum gets.
            idx %= keymap.Length; // Überlauf
            return idx;
        }

        /// <summary>
        /// Liefert den Integer-Wert des übergebenen Zeichens
        /// </summary>
        private static int GetIntegerValue(char zeichen)
        {
            zeichen = char.ToLower(zeichen);
            // Digits map to 1..10 ('0' is 1, '9' is 10); letters are case-insensitive, with 'a' 1
            // and 'C' 3. Characters below 'a' use the absolute distance, so '-' gives 51.
            return char.IsDigit(zeichen)
                       ? int.Parse(zeichen.ToString()) + 1
                       : Math.Abs(char.ConvertToUtf32(zeichen.ToString(), 0) -
                                  char.ConvertToUtf32("a", 0) + 1);
        }
    }
}
