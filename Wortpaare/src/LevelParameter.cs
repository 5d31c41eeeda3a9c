/*
 * Holds the character count, column count and row count of a level on top of the description,
 * default flag and error thresholds passed to the base class. The constructor stores all three
 * through setters that accept any value unchecked.
 */
using GallaRen.Data;

namespace DordeNo
{
    /// <summary>
    /// Enthält die Parameter eines Levels. Die Werte werden vom Programmierer vorgegeben.
    /// </summary>
    public class LevelParameter : CsLevelParameterNumErrors
    {
        int numChars;
        public int NumChars
        {
            get
            {
                return numChars;
            }
            set
            {
                numChars = value;
            }
        }

        int numSpalten;
        public int NumSpalten
        {
            get
            {
                return numSpalten;
            }
            set
            {
                numSpalten = value;
            }
        }
        int numZeilen;

        public int NumZeilen
        {
            get
            {
                return numZeilen;
            }
            set
            {
                numZeilen = value;
            }
        }

        /// <summary>
        /// The last three parameters share names with the properties, so the assignments below need
        /// "this."; without it each parameter would be assigned to itself and every property would
        /// keep 0.
        /// </summary>
        public LevelParameter(string levelDescription, bool defaultLevel, int AnzahlFehlerFürAufstieg, int AnzahlFehlerFürAbstieg, int NumChars, int NumSpalten, int NumZeilen)
            : base(levelDescription, defaultLevel, AnzahlFehlerFürAufstieg, AnzahlFehlerFürAbstieg)
        {
            this.NumChars = NumChars;
            this.NumSpalten = NumSpalten;
            this.NumZeilen = NumZeilen;
        }
    }



}
