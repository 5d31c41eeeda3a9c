using System;

namespace GallaRen.Data
{
	/// <summary>
	/// Datenobjekt für die Auswertung eines Spieldurchlaufs
	/// </summary>
	[Serializable]
	public class CsPlayDataBase : IComparable 
	{
		private	string userID;
		// Aktuelle Zeit sonst wird später beim CompareTo der letzte Eintrag zum ersten
		private System.DateTime date = System.DateTime.Now;	
		/// <summary>
		/// A new result counts as successful at level 0 unless set otherwise.
		/// </summary>
		private bool successful = true;
		private int level = 0;

		public CsPlayDataBase(string userId) 
		{
			this.userID = userId;
		}

		public CsPlayDataBase() 
		{
		}
		
		#region NotNullable
		public System.DateTime Date 
		{
			get {return date;}
			set {date = value;}	
		}

		public string UserID 
		{
			get {return userID;}
			set {userID = value;}	
		}
		#endregion
		
		#region Properties
		public bool Successful 
		{
			get {return successful;}
			set {successful = value;}
		}

		public int Level 
		{
			get {return level;}
			set {level = value;}
		}
		#endregion
		
		#region GUI-Functions
		/// <summary>
		/// Orders by Date only, oldest first. The argument must be a CsPlayDataBase or the cast
		/// throws.
		/// </summary>
		public virtual int CompareTo(object Res2) 
		{
			return Date.CompareTo(((CsPlayDataBase) Res2).Date);
		}

		/// <summary>
		/// Gibt ein leeres Ergebnisobjekt zurück
		/// </summary>
		public virtual CsPlayDataBase GetResultObject() 
		{
			return new CsPlayDataBase();
		}

		/// <summary>
		/// Erstellt einen Kopie des Objekts
		/// </summary>
		public virtual CsPlayDataBase Clone() 
		{
			// Shallow copy; reference fields added by subclasses are shared with the original.
			return (CsPlayDataBase) this.MemberwiseClone();
		}
		
		/// <summary>
		/// Add and Div build an average: sum the levels, then divide with rounding. Example: levels
		/// 1, 2, 2 give 5, and Div(3) gives 5/3 + 0.5 = 2.17, which becomes 2.
		/// </summary>
		public virtual void Add(CsPlayDataBase Val) 
		{
			Level = Level + Val.Level;
		}

		public virtual void Div(int Val) 
		{
			Level = (int) ((double) Level  / Val + 0.5);
		}

		/// <summary>
		/// The base type has no statistic value.
		/// </summary>
		public virtual int GetStatisticValue() 
		{
			return 0;
		}

		/// <summary>
		/// Aggregations get an empty string in the base type. A single result shows the short date,
		/// the time and (+) or (-) in the current culture's format.
		/// </summary>
		public virtual string ToString(bool isAggregation) 
		{
			string ret = string.Empty;

			// Ergebnis für nur einen Result
			if( !isAggregation ) 
			{
				string ResultInfo = "(+)";
				if(!Successful) ResultInfo = "(-)"; 

				ret += string.Format("{0}, {1} Uhr {2}", Date.ToShortDateString(), Date.ToShortTimeString(), ResultInfo);
			}
			
			return ret;
		}
		#endregion

	}
}
