/*
 * Settings of one difficulty level: its display text, whether it is the default, and how many
 * successes or failures at this level CsGameLevel needs before moving up or down.
 */
namespace GallaRen.Data
{
	/// <summary>
	/// Zusammenfassung für CsLevelParameter.
	/// </summary>
	public class CsLevelParameter
	{
		private string levelDescription;
		private int level;
		private int anzahlErfolgeBevorAufstieg;
		private int anzahlMisserfolgeBevorAbstieg;
		private bool defaultLevel;


		/// <summary>
		/// Level is not set here; it stays 0 until CsGameLevel.AddLevel numbers it.
		/// </summary>
		public CsLevelParameter(string levelDescription, bool defaultLevel, int AnzahlErfolgeBevorAufstieg, int AnzahlMisserfolgeBevorAbstieg )
		{
			this.levelDescription = levelDescription;
			this.defaultLevel = defaultLevel;
			this.AnzahlErfolgeBevorAufstieg = AnzahlErfolgeBevorAufstieg;
			this.AnzahlMisserfolgeBevorAbstieg = AnzahlMisserfolgeBevorAbstieg;
		}

		public string LevelDescription 
		{
			get {return levelDescription; }
			set {this.levelDescription = value;}
		}

		public int Level 
		{
			get { return this.level; }
			set {level = value; }
		}

		/// <summary>
		/// Compared with &gt;=, so a value of 1 promotes after one counted success.
		/// </summary>
		public int AnzahlErfolgeBevorAufstieg 
		{
			get { return this.anzahlErfolgeBevorAufstieg;}
			set {this.anzahlErfolgeBevorAufstieg = value;}
		}

		public int AnzahlMisserfolgeBevorAbstieg 
		{
			get { return this.anzahlMisserfolgeBevorAbstieg;}
			set {this.anzahlMisserfolgeBevorAbstieg = value;}
		}

		public bool DefaultLevel  
		{
			get {return this.defaultLevel;} 
			set {this.defaultLevel = value;}
		}

		public override string ToString()
		{
			// Supplies the text a bound ComboBox shows when no DisplayMember is set.
			return this.LevelDescription;
		}
	}
}
