/*
 * Holds all recorded data for one game: its game id, a collection of play times and a collection
 * of play results. Each operation forwards to both collections or to one of them, so deleting,
 * renaming or importing a user affects times and results alike. The XmlInclude attributes let
 * XmlSerializer handle the derived result types stored in the results collection.
 */
using System;

namespace GallaRen.Data
{
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayDataCollectionBase))]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayDataBase))]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayTime))]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayResultTime))]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayResultPoints))]
	[System.Xml.Serialization.XmlInclude(typeof(CsPlayResultPointsTime))]
	public class CsCompletePlayData
	{
		private EsGames			gameID;
		private CsPlayTimeCollection		playTimes;
		private CsPlayDataCollectionBase	playResults;

		public CsCompletePlayData( EsGames gameID )
		{
			this.gameID = gameID;
			Init(); 
		}
		
		/// <summary>
		/// Parameterless constructor for deserialization; gameID keeps the enum default until
		/// GameID is set.
		/// </summary>
		public CsCompletePlayData() 
		{
			Init(); 
		}
		
		/// <summary>
		/// Replaces both collections with empty ones, discarding any data they held.
		/// </summary>
		public void Init()
		{
			PlayTimes = new CsPlayTimeCollection();
			PlayResults = new CsPlayDataCollectionBase();
		}

		public EsGames GameID
		{
			get { return gameID; }
			set { gameID = value; }
		}

		public CsPlayTimeCollection PlayTimes
		{
			get { return playTimes; }
			set { playTimes = value; }
		}

		public CsPlayDataCollectionBase PlayResults
		{
			get { return playResults; }
			set { playResults = value; }
		}
		
		#region Löschfunktionen
		public void DeleteUser(string UserID)
		{
			playTimes.DeleteUser(UserID);
			playResults.DeleteUser(UserID);
		}

		/// <summary>
		/// Keeps only the entries of userId in both collections.
		/// </summary>
		internal void DeleteAllButThisUser(string userId)
		{
			playTimes.DeleteAllButThisUser(userId);
			playResults.DeleteAllButThisUser(userId);
		}

		internal void ClearResults()
		{
			this.PlayResults.Clear();
		}

		internal void ClearPlayTimes()
		{
			this.PlayTimes.Clear();
		}
		#endregion

		#region Importfunktionen
		internal void ChangeUserId(string orgId, string newId)
		{
			this.PlayResults.ChangeUserId(orgId, newId);
			this.PlayTimes.ChangeUserId(orgId, newId);
		}

		/// <summary>
		/// Merges the results of another instance into this one, passing userId on to the
		/// collection's ImportPlayData.
		/// </summary>
		internal void ImportPlayResults(CsCompletePlayData importData, string userId)
		{
			this.PlayResults.ImportPlayData(importData.PlayResults, userId);
		}

		internal void ImportPlayTimes(CsCompletePlayData importData, string userId)
		{
			this.PlayTimes.ImportPlayData(importData.PlayTimes, userId);
		}
		#endregion
	}
}
