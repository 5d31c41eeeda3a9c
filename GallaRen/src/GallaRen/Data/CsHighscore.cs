/*
 * Static helpers around a game's stored results: one supplies the result used for level
 * computation, and the other stores a finished round and may open the high score dialog.
 */
using System.Windows.Forms;
using GallaRen.Controls;


namespace GallaRen.Data
{
	/// <summary>
	/// Zusammenfassung für CsHighscore.
	/// </summary>
	public class CsHighscore
	{
		public CsHighscore()
		{
		}
		#region CsHighscore
		public static CsPlayDataBase GetValueForLevelComputing(EsGames GameID, string UserID, out int SuccessPercent ) 
		{
			CsPlayDataCollectionBase allGameResults = CsApplicationData.GetGamePlayResults(GameID);
			// The game's ComputeMaxValue flag is passed to the collection, which also fills
			// SuccessPercent.
			return allGameResults.GetValueForLevelComputing( UserID, out SuccessPercent, CsGameProperties.Get_ComputeMaxValue(GameID) ); 
		}

		public static void InsertEntry(CsPlayDataBase Result, EsGames GameID)
		{
			// Rounds played by the standard user are not stored unless the configuration asks to
			// collect them.
			if(CsApplicationData.Data.CurrentUserIsStandardUser && !CsApplicationConfig.Data.CollectStandardUserData)
				return;

			CsPlayDataCollectionBase allGameResults = CsApplicationData.GetGamePlayResults(GameID);

			allGameResults.Add(Result);

			// The dialog appears only for a successful result, when automatic high scores are
			// enabled and the game shows high scores.
			if( !(Result.Successful && CsApplicationConfig.Data.ShowAutomaticHighscore) || 
				!CsGameProperties.Get_ShowHighscore(GameID) )
				return;

			string UserId = null;		// Kein User ausgewählt
			if(CsApplicationConfig.Data.ShowHighscoreForCurrentUser) 
				UserId = CsUser.CurrentUserId;

			if ( allGameResults.IsOnHighscoreList( UserId, Result))
			{
				CsHighscoreDlg Highscore = new CsHighscoreDlg(GameID, Result);
				// Modal, so the caller waits until the dialog closes.
				Highscore.ShowDialog();
			}		
		}
		#endregion
	}
}
