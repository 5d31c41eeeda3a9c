using System;

namespace LorroMex.Helper
{
    /// <summary>
    /// Darstellung einer Zahl in einem anderen Zahlensystem im ASCII-Format
    /// </summary>
    public class FmNumberSystem
    {
        /// <summary>
        /// Basis des momentanen Zahlensystems
        /// </summary>
        private int NumSystemBase
        {
            // The base is the number of digit characters, e.g. 16 for a set of 16 characters.
            get { return elements.Length; }
        }

        /// <summary>
        /// A character's position in this string is its digit value, so the characters should be
        /// distinct; on duplicates the first position is used for decoding.
        /// </summary>
        private string elements = "";

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="elements">Ziffern des Zahlensystems</param>
        public FmNumberSystem(string elements)
        {
            this.elements = elements;
        }

        /// <summary>
        /// Erzeugt einen Zahlenstring aus einem Integer
        /// </summary>
        /// <param name="num">Zahl, die umgrechnet werden soll</param>
        /// <param name="length">Gewünschte Stringlänge</param>
        /// <returns>Die Zahl im momentanen Zahlensystem</returns>
        public string FromInt(int num, int length)
        {
            string res = string.Empty;

            // A do-loop so that zero still produces one digit, elements[0].
            do
            {
                int iDigit = num % NumSystemBase;
                num /= NumSystemBase;
                string digit = EncodeDigit(iDigit).ToString();
                res = res.Insert(0, digit);
            } while (num != 0);

            if (length > res.Length)
            {
                // Pads with the zero digit. A result longer than length is never truncated.
                // Example: with digits "0123456789ABCDEF", FromInt(255, 4) gives "00FF".
                res = res.PadLeft(length, elements[0]);
            }

            return res;
        }

        /// <summary>
        /// Erzeugt einen Integer aus einem Zahlenstring
        /// </summary>
        /// <param name="num">Zahl als String</param>
        /// <returns>Zahl als Integer</returns>
        public int ToInt(string num)
        {
            int n = 0;
            int bas = 1;
            // Walks from the rightmost digit, multiplying the place value by the base each step.
            // An empty string yields 0.
            for (int i = num.Length - 1; i >= 0; --i)
            {
                n += bas * DecodeDigit(num[i]);
                bas *= NumSystemBase;
            }

            return n;
        }

        /// <summary>
        /// Dekodieren eines Ziffern
        /// </summary>
        /// <param name="c">Ziffer im ASCII-Format</param>
        /// <returns>Ziffer im dualen Format (von 0 bis Basis-1)</returns>
        private int DecodeDigit(char c)
        {
            // The input is upper-cased before the lookup, so 'f' decodes when the digit set holds
            // 'F'.
            int n = elements.IndexOf(char.ToUpper(c));
            if (n < 0)
                throw new Exception(String.Format("Ungültiger Ziffer '{0}'", c));

            return n;
        }

        /// <summary>
        /// Kodieren einer Ziffer
        /// </summary>
        /// <param name="i">Ziffer im dualen Format (von 0 bis Basis-1)</param>
        /// <returns>Ziffer im ASCII Format</returns>
        private char EncodeDigit(int i)
        {
            if (i >= elements.Length) 
                throw new Exception(String.Format("Wert zu groß für die Umwandlung: '{0}'", i));

            return elements[i];
        }
    }
}
