using System;
using System.Collections;
using System.Xml.Serialization;
using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// gibt alle an einem Spiel durchgeführten Übungen wieder.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(CsPlayDataCollectionBase))]
	public class CsAllPlayDataBase : System.Collections.ArrayList
	{
		/// <summary>
		/// Public parameterless constructor needed by the XML serializer.
		/// </summary>
		public CsAllPlayDataBase() {}

		/// <summary>
		/// Wenn das Spiel nicht vorhanden ist, wird ein neues erzeugt
		/// und hinzugefügt.
		/// </summary>
		public CsCompletePlayData this[EsGames GameID]
		{
			// Reading with a new GameID changes the list, so this indexer must not be used while
			// enumerating the collection.
			get
			{
				foreach (CsCompletePlayData CompleteGameData in this)
					if (CompleteGameData.GameID == GameID)
					{
						return CompleteGameData;
					}
				CsCompletePlayData NewOne = new CsCompletePlayData(GameID);
				Add(NewOne);
				return NewOne;
			}
		}

		#region Beschreibung
		/// <summary>
		/// liefert alle trainierten Zeiten des angegebenen Anwenders
		/// zurück
		/// </summary>
		#endregion
		public TimeSpan GetPlayTime(string UserID, DateTime StartDatum, DateTime EndeDatum)
		{
			TimeSpan Result = TimeSpan.Zero;
			foreach (CsCompletePlayData CompleteGameData in this)
				Result += CompleteGameData.PlayTimes.GetPlayTime(UserID, StartDatum, EndeDatum);
			return Result;
		}

		#region Beschreibung
		/// <summary>
		/// liefert den Zeitpunkt, an dem das letzte Ergebnis in der Gesamtdatenbasis
		/// erzeugt wurde oder DateTime.MinDate wenn gar kein Ergebnis vorhanden ist
		/// </summary>
		#endregion
		public DateTime GetLastResultDate(String userID)
		{
			// MinValue means no result for this user in any game.
			DateTime Result = DateTime.MinValue;
			foreach (CsCompletePlayData CompleteGameData in this)
			{
				CsPlayDataBase LastData = CompleteGameData.PlayResults.GetNewestSavedPlayData(userID);
				if (LastData == null)
					continue;
				if (LastData.Date > Result)
					Result = LastData.Date;
			}
			return Result;
		}

		public bool UserHasTrained(String userID)
		{
			foreach (CsCompletePlayData CompleteGameData in this)
			{
				CsPlayDataBase OldestData = CompleteGameData.PlayResults.GetFirstSavedPlayData(userID);
				if (OldestData != null)
					return true;
			}

			return false;
		}


		#region Beschreibung
		/// <summary>
		/// liefert die Spielzeiten - aufgeteilt nach den einzelnen Tagen - des
		/// angegebenen Anwenders in der angegebenen Zeitspanne zurück
		/// Schlüssel-ID ist das jeweilige Datum.
		/// </summary>
		#endregion
		public Hashtable GetPlayDates(String UserId, DateTime StartDatum, DateTime EndeDatum)
		{
			// Times of different games on the same day are added to one entry per date.
			Hashtable Result = new Hashtable();
			foreach (CsCompletePlayData CompleteGameData in this)
			{
				Hashtable GamePlayDates = CompleteGameData.PlayTimes.GetPlayDates(UserId, StartDatum, EndeDatum);
				foreach (DateTime Key in GamePlayDates.Keys)
				{
					if (Result.Contains(Key) == false)
						Result[Key] = new CsTagesAuswertungsEntry(Key);
					((CsTagesAuswertungsEntry)Result[Key]).Trainingsdauer += (TimeSpan) GamePlayDates[Key];
				}
			}

			return Result;
		}

		#region Beschreibung
		/// <summary>
		/// liefert bereits nach Tagen sortierte Auswertungsdaten
		/// Der Schlüssel entspricht dem jeweiligen Tag.
		/// </summary>
		#endregion
		public Hashtable ErzeugeTagesauswertung(string UserId, DateTime StartDatum, DateTime EndeDatum)
		{
			Hashtable Result = GetPlayDates(UserId, StartDatum, EndeDatum);
			
			// Uses the global data, not this instance; an unknown user gives the totals with no
			// counts of daily programs.
			CsUser user = CsApplicationData.Data.GetUserObject(UserId);
			
			if (user == null)
				return Result;
		
			foreach (DateTime ErfülltesTagesprogramm in user.ErfüllteTagesprogramme)
			{
				// Only days with play time are counted; a finished daily program on a day without
				// play time is left out.
				if(Result.ContainsKey(ErfülltesTagesprogramm.Date))
					((CsTagesAuswertungsEntry)Result[ErfülltesTagesprogramm.Date]).AnzahlTagesprogramme ++; 
			}

			return Result;
		}

		#region Beschreibung
		/// <summary>
		///  Löscht alle Daten des angegebenen Users
		/// </summary>
		#endregion
		public void DeleteUser(String UserID)
		{
			// Removes only play data; the user list is handled by CsApplicationData.
			foreach (CsCompletePlayData Data in this)
				Data.DeleteUser(UserID);
		}

		internal void DeleteAllButThisUser(String userId)
		{
			foreach (CsCompletePlayData Data in this)
				Data.DeleteAllButThisUser(userId);
		}
		internal void ClearResults()
		{
			foreach (CsCompletePlayData Data in this)
				Data.ClearResults();
		}

		internal void ClearPlayTimes()
		{
			foreach (CsCompletePlayData Data in this)
				Data.ClearPlayTimes();
		}

		public void ChangeUserId(String orgId, String newId)
		{
			foreach (CsCompletePlayData Data in this)
				Data.ChangeUserId(orgId, newId);
		}

		#region Import
		internal void ImportPlayResults(CsAllPlayDataBase importData, string userId)
		{
			// The indexer creates missing games, so imported games are added here even if they had
			// no data before.
			foreach (CsCompletePlayData data in importData)
				this[data.GameID].ImportPlayResults(data, userId);
		}

		internal void ImportPlayTimes(CsAllPlayDataBase importData, string userId)
		{
			foreach (CsCompletePlayData data in importData)
				this[data.GameID].ImportPlayTimes(data, userId);
		}
		#endregion
	}
}
