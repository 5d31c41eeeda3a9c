/*
 * A CsGameLevel variant that moves up or down one level according to the error count of the last
 * round, held in NumErrors, rather than according to stored results.
 */
using System;

namespace GallaRen.Data
{
	/// <summary>
	/// Zusammenfassung für CsGameLevelNumErrors.
	/// </summary>
	public class CsGameLevelNumErrors : CsGameLevel
	{
		public int NumErrors 
		{
			get 
			{ 
				return this.numErrors;
			}
			set {this.numErrors = value;}
		}
		
		private int numErrors = -1;

		public CsGameLevelNumErrors(EsGames GameID) : base(GameID) 
		{
		}


		/// <summary>
		/// Level berechnen
		/// </summary>
		protected override CsLevelParameter ComputeNextLevel( CsPlayDataBase LastResult, int SuccessPercent ) 
		{
			// NumErrors must be set before computing; -1 marks it as unset.
			if( this.NumErrors == -1 )
				throw new Exception("Die Property 'NumErrors' wurde nicht gesetzt!");

			CsLevelParameterNumErrors curLevel = (CsLevelParameterNumErrors) this.CurrentLevel;

			// Requires CurrentLevel to be a CsLevelParameterNumErrors. Example with thresholds 2
			// and 5: 1 error raises the level, 5 or more lower it, and 3 or 4 keep it.
			if( !(this.NumErrors > curLevel.AnzahlFehlerFürAufstieg )) 
			{
				this.IncreaseLevel();
			}			
			if( !(this.NumErrors < curLevel.AnzahlFehlerFürAbstieg )) 
			{
				this.DecreaseLevel();
			}			
			return this.CurrentLevel;		
		}	

	}
}
