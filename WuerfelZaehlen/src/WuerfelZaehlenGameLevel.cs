using GallaRen.Data;

namespace DordeNo
{
    // Spielstand-Verwaltung - Erbt von der Basisklasse CsGameLevel, die alle allgemeinen Methoden und Parameter zur Verfügung stellt. 
    public class WuerfelZaehlenGameLevel : CsGameLevel
    {
        public WuerfelZaehlenGameLevel(EsGames GameID) : base(GameID) { }

        /// <summary>
        /// The level never changes with the result or success percentage; the current level is
        /// always kept.
        /// </summary>
        protected override CsLevelParameter ComputeNextLevel(CsPlayDataBase LastResult, int SuccessPercent)
        {
            return CurrentLevel;
        }
    }

    public class LevelParameter : CsLevelParameter
    {
        public int MinLevel = 0;
        public int MaxLevel = 0;

        /// <summary>
        /// The values 1, 1 are always passed to the base; MinLevel starts at 0 and only MaxLevel is
        /// set here.
        /// </summary>
        public LevelParameter(string levelDescription, bool defaultLevel, int MaxLevel) : base(levelDescription, defaultLevel, 1, 1)
        {
            this.MaxLevel = MaxLevel;
        }
    }
}
