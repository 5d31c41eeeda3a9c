/*
 * Static registry of per-game settings: a title plus flags for computing a maximum value on save,
 * showing success during play and showing the high score list. AddAllGames fills the Games list.
 * The static Get_ methods look an entry up through Find and return false or an empty title for ids
 * that are not registered, for example before AddAllGames has run.
 */
using System.Collections;

namespace GallaRen.Data
{
	/// <summary>
	/// Zusammenfassung für CsGameProperties.
	/// </summary>
	public class CsGameProperties
	{
		private EsGames gameId;
		private bool computeMaxValue;
		private bool showSuccess;
		private string name;
		private bool showHighScore;


		/// <summary>
		/// Private, so instances are created only through Add.
		/// </summary>
		private CsGameProperties(EsGames GameId, string Name, bool ComputeMaxValue, bool ShowSuccess, bool showHighScore)
		{
			this.gameId = GameId;
			this.computeMaxValue = ComputeMaxValue;
			this.showSuccess = ShowSuccess;
			this.name = Name;
			this.showHighScore = showHighScore;
		}

		#region Static Members
		/// <summary>
		/// Entries are appended in registration order; this class never removes any.
		/// </summary>
		public static ArrayList Games;

		static CsGameProperties() 
		{
			Games = new ArrayList();
		}

		/// <summary>
		/// Neuen Spieleintrag erstellen
		/// </summary>
		/// <param name="ComputeMaxValue">Soll der MaxValue beim Abspeichern errechnet werden</param>
		/// <param name="ShowSuccess">Soll beim Spiel der Erfolg anezeigt werden</param>
		public static void Add(EsGames GameId, string name, bool ComputeMaxValue, bool ShowSuccess, bool ShowHighScore) 
		{
			// There is no duplicate check: registering an id twice adds a second entry, and Find
			// returns the first one.
			CsGameProperties CsGameProp = new CsGameProperties(GameId, name, ComputeMaxValue, ShowSuccess, ShowHighScore );
			Games.Add(CsGameProp);
		}

		/// <summary>
		/// Alle Spiele mit Titel und Flags anmelden (Hauptprogramm und Export); alle vierzehn, denn
		/// das automatische Tagesprogramm wählt die Ids 1 bis Games.Count.
		/// </summary>
		public static void AddAllGames()
		{
			// Argument order is id, title, ComputeMaxValue, ShowSuccess, ShowHighScore. For
			// example, Kopfrechnen sets all three flags, while Wortanfang and Zitate hide the high
			// score list.
			Add(EsGames.Ballonjagd, "Ballonjagd", false, false, true);
			Add(EsGames.Ballonlandung, "Ballonlandung", false, true, true);
			Add(EsGames.Einkaufsliste, "Einkaufsliste", true, false, true);
			Add(EsGames.FastClick, "Der schnelle Klick", false, false, true);
			Add(EsGames.Tonspiel, "Melodiespiel", true, false, true);
			Add(EsGames.Wortanfang, "Wortanfang suchen", false, false, false);
			Add(EsGames.Zitate, "Zitate", false, false, false);
			Add(EsGames.Kopfrechnen, "Kopfrechnen", true, true, true);
			Add(EsGames.Zahlenkette, "Zahlenkette", true, false, true);
			Add(EsGames.GesichterMerken, "Gesichter merken", false, false, true);
			Add(EsGames.WuerfelZaehlen, "Würfel zählen", false, false, true);
			Add(EsGames.SymboleSuchen, "Symbole suchen", false, false, true);
			Add(EsGames.Wortpaare, "Buchstabenpaare", false, false, true);
			Add(EsGames.PfadFinder, "Pfadfinder", false, false, true);
		}
	
	
		public static bool Get_ComputeMaxValue(EsGames GameId) 
		{
			CsGameProperties prop = Find(GameId);
			if( prop == null ) return false;
			return prop.ComputeMaxValue; 
		}


		public static bool Get_ShowSuccess(EsGames GameId) 
		{
			CsGameProperties prop = Find(GameId);
			if( prop == null ) return false;
			return prop.ShowSuccess; 
		}

		public static bool Get_ShowHighscore(EsGames GameId) 
		{
			CsGameProperties prop = Find(GameId);
			if( prop == null ) return false;
			return prop.ShowHighScore; 
		}
			
		public static string Get_GameTitle(EsGames GameId) 
		{
			CsGameProperties prop = Find(GameId);
			if( prop == null ) return ""; 
			return prop.Name;
		}

		/// <summary>
		/// Linear scan over Games; returns null when the id is not registered.
		/// </summary>
		public static CsGameProperties Find(EsGames GameId) 
		{
			foreach( CsGameProperties cur in Games ) 
			{
				if( cur.GameId == GameId ) return cur;
			}

			return null;
		}
		#endregion

		#region Properties
		public EsGames GameId
		{
			get { return this.gameId; }
		}

		public bool ComputeMaxValue
		{
			get { return this.computeMaxValue; }
		}

		public bool ShowSuccess
		{
			get { return this.showSuccess; }
		}

		public string Name 
		{
			get 
			{
				return this.name;
			}
		}

		public bool ShowHighScore 
		{
			get {return this.showHighScore;}
		}
		#endregion

	}


}
