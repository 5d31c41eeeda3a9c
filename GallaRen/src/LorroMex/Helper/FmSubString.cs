using System;

namespace LorroMex.Helper
{
    /// <summary>
    /// Teilausschnitt eines Strings
    /// </summary>
    public class FmSubString
    {
        /// <summary>
        /// Zero-based start position and character count within the string being read or edited.
        /// </summary>
        public int Offset;
        public int Length;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="Offset">Startposition des Strings</param>
        /// <param name="Length">Länge des Strings</param>
        public FmSubString(int Offset, int Length)
        {
            this.Offset = Offset;
            this.Length = Length;
        }

        /// <summary>
        /// Extrahiert aus einem String den Teil vom Offset mit vorgegebener Länge
        /// </summary>
        /// <param name="value">Ausgangsstring</param>
        /// <returns>Extrahierter Teilstring</returns>
        public string Extract(string value)
        {
            // Throws if Offset plus Length runs past the end of value.
            return value.Substring(Offset, Length);
        }

        /// <summary>
        /// Überschreibt den Wert in 'value' im vorgegebenen Bereich
        /// </summary>
        /// <param name="insertText">Wert, der eingesetzt werden soll</param>
        /// <param name="completeText">Ausgangsstring, in dem eingesetzt werden soll</param>
        /// <returns>String mit eingesetztem Wert</returns>
        public string Set(string insertText, string completeText)
        {
            // The argument order is the reverse of Extract: the text to insert comes first, the
            // string being edited second.
            return completeText.ReplaceSubstring(Offset, Length, insertText);
        }

    }
}
