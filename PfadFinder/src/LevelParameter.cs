/*
 * Holds one level's settings: the base class receives the description, default flag and error
 * counts for moving up or down, and this class adds a grid size and a path length.
 */
using GallaRen.Data;

namespace DordeNo {
	public class LevelParameter: CsLevelParameterNumErrors {
		private int feldgrösse;
		private int pfadlänge;

		public LevelParameter(string levelDescription, bool defaultLevel,
		               int AnzahlFehlerFürAufstieg, int AnzahlFehlerFürAbstieg,
		               int Feldgrösse, int Pfadlänge) : base(levelDescription,defaultLevel,AnzahlFehlerFürAufstieg,AnzahlFehlerFürAbstieg) {
			feldgrösse = Feldgrösse;
			// Sets the field through the property setter, which only stores the value, so this
			// works the same as the direct field assignment above.
			this.Pfadlänge = Pfadlänge;
		}

		public int Feldgrösse {
			get { return feldgrösse; }
			set { feldgrösse = value; }
		}
		public int Pfadlänge {
			get { return pfadlänge; }
			set { pfadlänge = value; }
		}
	}
}
