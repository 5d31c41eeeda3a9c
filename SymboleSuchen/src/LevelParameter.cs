/*
 * Holds one level's settings: the two error counts go unchanged to the base class, alongside the
 * number of columns and rows for the grid and the file collection that supplies its content. The
 * file collection is fixed at construction, while the grid size can be changed afterwards.
 */
namespace DordeNo
{
    using GallaRen.Controls;
    using GallaRen.Data;

    public class LevelParameter : CsLevelParameterNumErrors
    {
        private CsFileCollectionAdmin fileAdmin;
        private int numSpalten;
        private int numZeilen;

        public LevelParameter(string levelDescription, bool defaultLevel,
            int AnzahlFehlerFürAufstieg, int AnzahlFehlerFürAbstieg,
            int NumSpalten, int NumZeilen,
            CsFileCollectionAdmin fileAdmin)
            : base(levelDescription, defaultLevel, AnzahlFehlerFürAufstieg, AnzahlFehlerFürAbstieg)
        {
            this.fileAdmin = fileAdmin;
            // These assignments go through the property setters, which store the values without
            // checking them, so zero or negative sizes are kept as given.
            this.NumSpalten = NumSpalten;
            this.NumZeilen = NumZeilen;
        }

        public CsFileCollectionAdmin FileAdmin
        {
            get { return this.fileAdmin; }
        }

        public int NumSpalten
        {
            get { return this.numSpalten; }
            set { this.numSpalten = value; }
        }

        public int NumZeilen
        {
            get { return this.numZeilen; }
            set { this.numZeilen = value; }
        }
    }
}
