/*
 * Level settings for CsGameLevelNumErrors, which uses these two error thresholds in place of the
 * inherited success and failure counts.
 */
namespace GallaRen.Data
{
	/// <summary>
	/// Zusammenfassung für CsLevelParameterNumErrors.
	/// </summary>
	public class CsLevelParameterNumErrors : CsLevelParameter
	{
		/// <summary>
		/// The inherited counts are fixed at 1.
		/// </summary>
		public CsLevelParameterNumErrors( string levelDescription, bool defaultLevel, int AnzahlFehlerFürAufstieg, int AnzahlFehlerFürAbstieg ) : base(levelDescription, defaultLevel, 1 /*anzahlErfolgeBevorAufstieg*/, 1 /*anzahlMisserfolgeBevorAbstieg*/ )
		{
			this.anzahlFehlerFürAbstieg = AnzahlFehlerFürAbstieg;
			this.AnzahlFehlerFürAufstieg = AnzahlFehlerFürAufstieg;
		}

		/// <summary>
		/// At most anzahlFehlerFürAufstieg errors raise the level, and at least
		/// anzahlFehlerFürAbstieg errors lower it.
		/// </summary>
		private int anzahlFehlerFürAufstieg;
		private int anzahlFehlerFürAbstieg;
		
		public int AnzahlFehlerFürAufstieg 
		{
			get { return this.anzahlFehlerFürAufstieg; }
			set {this.anzahlFehlerFürAufstieg = value;}
		}

		public int AnzahlFehlerFürAbstieg 
		{
			get {return this.anzahlFehlerFürAbstieg;}
			set { this.anzahlFehlerFürAbstieg = value;}
		}
	}
}
