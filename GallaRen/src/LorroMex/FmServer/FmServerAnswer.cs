/*
 * Serializable reply from the license server: a return code, an already formatted info text, and
 * the counts of available and free licenses.
 */
using System;
using GallaRen.Data;

namespace LorroMex.FmServer
{
    [Serializable]
    public class FmServerAnswer
    {
        public FmServerRetcode Returncode;
        public string InfoText;
        public int NumAvailableLicenses;
        public int NumFreeLicenses;

        /// <summary>
        /// Used for replies without license figures: both counts become 0, and the text is
        /// formatted the same way.
        /// </summary>
        public FmServerAnswer(FmServerRetcode returncode, string infoTextFormatString, params object[] infoTextObjects)
            : this(returncode, 0, 0, infoTextFormatString, infoTextObjects)
        {
        }

        public FmServerAnswer(FmServerRetcode returncode, int numAvailableLicenses, int numFreeLicenses, string infoTextFormatString, params object[] infoTextObjects)
        {
            this.Returncode = returncode;

            // A null format string yields an empty InfoText instead of a formatting error.
            // Otherwise the arguments are substituted as string.Format does, e.g. ("{0} frei", 3)
            // gives "3 frei".
            if (infoTextFormatString != null)
                this.InfoText = string.Format(infoTextFormatString, infoTextObjects);
            else
                this.InfoText = string.Empty;

            this.NumAvailableLicenses = numAvailableLicenses;
            this.NumFreeLicenses = numFreeLicenses;
        }
    }
}
