using System;
using System.Collections.Generic;

namespace LorroMex.Helper
{
    /// <summary>
    /// Teilausschnitte eines Strings
    /// </summary>
    public class FmSubStrings
    {
        /// <summary>
        /// Sum of all section lengths. This is the length Extract returns and the minimum length
        /// Set needs for insertText.
        /// </summary>
        public int Length
        {
            get
            {
                int l = 0;
                foreach (FmSubString str in entryList)
                    l += str.Length;
                return l;
            }
        }

        private List<FmSubString> entryList = new List<FmSubString>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="offset1">Offset des ersten Teilstrings, Rest ist optional</param>
        /// <param name="length1">Länge des ersten Teilstrings</param>
        /// <param name="offset2">Offset des zweiten Teilstrings, Rest ist optional</param>
        /// <param name="length2">Länge des zweiten Teilstrings</param>
        /// <param name="offset3">Offset des dritten Teilstrings, Rest ist optional</param>
        /// <param name="length3">Länge des dritten Teilstrings</param>
        public FmSubStrings(int offset1, int length1, int offset2 = -1, int length2 = -1, int offset3 = -1, int length3 = -1)
        {
            entryList.Add(new FmSubString(offset1, length1));

            // -1 marks an omitted optional section. A third section is still added when the second
            // is omitted.
            if (offset2 != -1)
                entryList.Add(new FmSubString(offset2, length2));

            if (offset3 != -1)
                entryList.Add(new FmSubString(offset3, length3));
        }

        /// <summary>
        /// Extrahiert aus einem String den Teil vom Offset mit vorgegebener Länge
        /// </summary>
        /// <param name="value">Ausgangsstring</param>
        /// <returns>Extrahierter Teilstring</returns>
        public string Extract(string value)
        {
            string r = string.Empty;

            // Sections are joined in the order given, not by offset. Example: sections (4,2) and
            // (0,2) on "ABCDEF" give "EFAB".
            foreach (FmSubString str in entryList)
                r += str.Extract(value);

            return r;
        }

        /// <summary>
        /// Überschreibt den Wert in 'value' im vorgegebenen Bereich
        /// </summary>
        /// <param name="insertText">Wert, der eingesetzt werden soll</param>
        /// <param name="completeText">Ausgangsstring, in dem eingesetzt werden soll</param>
        /// <returns>String mit eingesetztem Wert</returns>
        public string Set(string insertText, string completeText)
        {
            int pos = 0;

            foreach (FmSubString str in entryList)
            {
                // insertText is consumed front to back in section order. Each section takes the
                // next str.Length characters.
                string partialInsertText = insertText.Substring(pos, str.Length);
                // Each section writes into the result of the previous one, so a later section sees
                // the earlier writes.
                completeText = str.Set(partialInsertText, completeText);

                pos += str.Length;
            }

            return completeText;
        }
    }
}
