/*
 * Manages one game's difficulty levels and which of them is current, and keeps an optional level
 * combo box in step. Levels are numbered 0, 1, 2 and so on in the order AddLevel receives them,
 * and all must be added before LevelSelection is assigned. After a round, ComputeNextLevel uses
 * the game's stored results to pick the next level: up after enough recent successes, down after
 * enough failures. Every change to CurrentLevel goes through its setter, which updates the combo
 * box, whether code or the user's pick caused it.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using GallaRen.Controls;

namespace GallaRen.Data
{
	public class CsGameLevel
	{
		private CsPlayDataCollectionBase playData;
		private CsLevelParameter currentLevel;
		private ArrayList levelParameterCollection = new ArrayList(); 
		private CsLevelSelection levelSelection = null;

		public CsGameLevel(EsGames GameID) 
		{
			// Shares the game's results collection, which supplies the success and failure counts.
			this.PlayData = CsApplicationData.GetGamePlayResults(GameID);
		}

		public CsPlayDataCollectionBase PlayData 
		{
			get { return playData; }
			set { playData = value; }
		}

		public ArrayList LevelParameterCollection
		{
			get { return levelParameterCollection; }
			set { levelParameterCollection = value; }
		}

		#region LevelSelection
		/// <summary>
		/// Binds the combo box to the level list and listens for the user's choice. Throws when no
		/// level has been added yet.
		/// </summary>
		public CsLevelSelection LevelSelection
		{
			get { return levelSelection; }
			set 
			{
				if( levelParameterCollection.Count == 0 )
					throw new Exception("Die LevelSelection darf erst nach den einzelnen LevelParametern zugewiesen werden!!");

				levelSelection = value;
				this.levelSelection.LevelComboBox.DataSource = levelParameterCollection;
				this.levelSelection.LevelComboBox.SelectionChangeCommitted += new System.EventHandler(LevelComboBox_SelectionChangeCommitted);
			}
		}
		#endregion


		/// <summary>
		/// Null is ignored, so the previous level stays in place when a lookup finds nothing.
		/// </summary>
		public CsLevelParameter CurrentLevel 
		{
			get { return currentLevel; }
			set 
			{
				if( value != null ) 
				{
					currentLevel = value;
					SetLevelInLevelSelection(value);
				}
			}
		}

		/// <summary>
		/// Level hinzufügen
		/// </summary>
		public void AddLevel(CsLevelParameter Level) 
		{
			// Numbers the level by its position and overwrites any value it held: the third level
			// added gets 2.
			Level.Level = LevelParameterCollection.Count;
			this.LevelParameterCollection.Add ( Level );
		}

		/// <summary>
		/// Returns the first level flagged DefaultLevel, else the first level, else null when the
		/// list is empty.
		/// </summary>
		public CsLevelParameter GetDefaultLevel() 
		{
			foreach( CsLevelParameter cur in LevelParameterCollection ) 
			{
				if ( cur.DefaultLevel ) return cur;
			}
			if( LevelParameterCollection.Count > 0  ) 
				return this.LevelParameterCollection[0] as CsLevelParameter;
			else 
				return null;
		}

		public void ActivateDefaultLevel() 
		{
			CurrentLevel = GetDefaultLevel();
		}

		public void DecreaseLevel() 
		{
			if( CurrentLevel != null ) 
			{
				int newLevel = CurrentLevel.Level-1;
				if( newLevel < 0 ) return;			
				CurrentLevel = GetLevelParameter(newLevel);	
			}
		}
		
		public void IncreaseLevel() 
		{
			if( CurrentLevel != null ) 
			{
				int newLevel = CurrentLevel.Level+1;
				if( newLevel > GetMaxLevelNum()) return;
				CurrentLevel = GetLevelParameter(newLevel);		
			}
		}

		/// <summary>
		/// Returns 0 for an empty list. With AddLevel numbering the result is Count - 1.
		/// </summary>
		public int GetMaxLevelNum() 
		{
			int maxLevel = 0;
			foreach( CsLevelParameter cur in this.LevelParameterCollection ) 
			{
				if( cur.Level > maxLevel ) maxLevel = cur.Level;
			}
			return maxLevel;
		}

		/// <summary>
		/// Level berechnen und setzen
		/// </summary>
		public void ComputeNextLevel( CsPlayDataBase LastResult, int SuccessPercent, bool UserChanged ) 
		{
			// Without a previous result the game starts at the default level.
			if( LastResult == null ) 
			{
				CurrentLevel =  GetDefaultLevel(); 
			} 
			else if ( UserChanged ) 
			{
				// After a user switch, the level of that user's last result is resumed without
				// promotion or demotion.
				CurrentLevel = GetLevelParameter(LastResult.Level);
				if( CurrentLevel == null )
					CurrentLevel =  GetDefaultLevel(); 
			}
			else 
			{
				CurrentLevel = ComputeNextLevel(LastResult, SuccessPercent);
				// Because the setter ignores null, this fallback applies only while no level has
				// been set yet.
				if( CurrentLevel == null ) 
					CurrentLevel =  GetDefaultLevel(); 
			}
		}


		/// <summary>
		/// Level berechnen
		/// </summary>
		protected virtual CsLevelParameter ComputeNextLevel( CsPlayDataBase LastResult, int SuccessPercent ) 
		{
			int maxLevel = GetMaxLevelNum();
			string userId = CsUser.CurrentUserId;
			int newLevel = LastResult.Level;
			// Counts of the user's latest successes and failures at the last result's level, as
			// worked out by the results collection.
			int numLastSucc = this.playData.GetNumberOfLastLevelResults(userId, LastResult.Level, true);
			int numLastFails = this.playData.GetNumberOfLastLevelResults(userId, LastResult.Level, false);
			CsLevelParameter curLevel = GetLevelParameter(LastResult.Level);
			if( curLevel == null ) return null;

			// Example: a successful result at level 2, with AnzahlErfolgeBevorAufstieg 3 and 3
			// counted successes, gives 3, which is then clamped to maxLevel. SuccessPercent is not
			// used here.
			if( LastResult.Successful && numLastSucc >= curLevel.AnzahlErfolgeBevorAufstieg ) 
			{
				newLevel = LastResult.Level + 1; 
			}
			if( newLevel > maxLevel ) newLevel = maxLevel;
							
			// A failure with at least AnzahlMisserfolgeBevorAbstieg counted failures moves one
			// level down, clamped to 0 below. Otherwise the level stays.
			if( !LastResult.Successful && numLastFails >= curLevel.AnzahlMisserfolgeBevorAbstieg ) 
			{
				newLevel = LastResult.Level - 1; 
			}
			if( newLevel < 0 ) newLevel = 0;

			return GetLevelParameter(newLevel);
		}


		public CsLevelParameter GetLevelParameter(int LevelNum) 
		{
			foreach( CsLevelParameter cur in LevelParameterCollection ) 
			{
				if( cur.Level == LevelNum) return cur;
			}
			return null;
		}

		#region Private
		private void LevelComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			CurrentLevel = ((CsLevelParameter)LevelSelection.LevelComboBox.SelectedItem);
		}


		private void SetLevelInLevelSelection(CsLevelParameter LevelParameter) 
		{
			if( LevelSelection == null || LevelParameter == null) return;

			CsLevelParameter sel = LevelSelection.LevelComboBox.SelectedItem as CsLevelParameter;

			// Shows the direction of the change, true when moving up, only if the combo box
			// already had a different level selected.
			if( this.CurrentLevel != null && sel != null && !(LevelParameter.Level == sel.Level) )
				LevelSelection.VisualizeLevelChange(LevelParameter.Level > sel.Level);

			// SelectionChangeCommitted is raised only by user input, so this assignment does not
			// re-enter the CurrentLevel setter.
			LevelSelection.LevelComboBox.SelectedItem = LevelParameter; 
		}
		#endregion
		
	}
}
