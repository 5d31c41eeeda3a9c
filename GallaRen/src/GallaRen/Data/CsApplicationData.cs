using System;
using System.Collections;
using LorroMex.Helper;
using System.Xml.Serialization;
using GallaRen.Controls;

namespace GallaRen.Data
{
	[Serializable]
	[XmlInclude(typeof(CsUser))]
	[XmlInclude(typeof(CsTagesprogramm))]
	[XmlInclude(typeof(CsCompletePlayData))]
	public class CsApplicationData
	{
		/// <summary>
		/// The standard user has the fixed id "1"; other code tests for this id, and it must never
		/// be given a name file.
		/// </summary>
		public const string STANDARD_USERNAME = "Kein Anwender ausgewählt";
		public const string STANDARD_USERID = "1";

		#region private Felder, ggf. Properties
		private ArrayList userCollection;
		private string currentUserId;
		private int appStartedCount;
		private CsAllPlayDataBase allPlayData;

		// FM2-Feature (dynamisches Setzen der Enums notwendig)
		private int timeLimitLastValue;

		/// <summary>
		/// NonSerialized applies only to binary serialization; the public AppStartTime property is
		/// still written by the XML serializer.
		/// </summary>
		[NonSerialized]
		private DateTime appStartTime;

		private FmActionLog actionLog = new FmActionLog();
		private DateTime lastUpdateCheck = DateTime.Now;
		/// <summary>
		/// Only the date part is kept; the setter cuts off the time as well.
		/// </summary>
		private DateTime lastSerNumCheck = new DateTime(2000, 1, 1).Date;
		#endregion


		#region Beschreibung
		/// <summary>
		/// Wird der Defaultkonstruktor verwendet, sollte im Nachhinein eine Standardzuweisung
		/// erfolgen z.B.: 
		/// data.UserCollection.Add(new CsUser(CsApplicationData.STANDARD_USERNAME, CsApplicationData.STANDARD_USERID));
		/// data.CurrentUser = CsApplicationData.STANDARD_USERID;
		/// data.AllPlayData = new CsAllPlayDataBase();
		/// 
		/// 
		/// seit 2008-01-02: in appData werden die Informationen zu dem aktuellen Anwender gespeichert,
		/// die Informationen über die vorhandenen Anwender befinden sich nun in anderen Dateien
		/// </summary>
		#endregion
		public CsApplicationData()
		{
			// Both collections are created here so deserialized objects and new ones are never
			// null, even when the XML lacks them.
			userCollection = new ArrayList();
			allPlayData = new CsAllPlayDataBase();
		}
		
		

		#region Externe Schnittstelle
		/// <summary>
		/// Lädt die Anwendungsdaten beim ersten Zugriff, falls sie noch nicht geladen sind.
		/// </summary>
		public static CsApplicationData Data
		{
			get
			{
				// First access loads the data, so reading Data can cause file IO.
				if (data == null)
					CsApplicationDataIO.Load();
				return data;
			}
			set {data = value;}
		}
		public static bool IsApplicationDataLoaded
		{ get { return data != null; } }
		#endregion

		#region Externe Abfragen
		#region Beschreibung
		/// <summary>
		/// Liste aller Spieletester 
		/// </summary>
		#endregion
		public ArrayList UserCollection {get { return userCollection;} set { userCollection = value;}}
		public FmActionLog ActionLog {get {return actionLog;} set {actionLog = value;}}

		#region Beschreibung
		/// <summary>
		/// <para>
		/// ID des aktuellen Benutzers: neuer Code
		/// </para>
		/// <para>
		/// 2004-12-31: aktuelle ID kommt mit in die Appdata
		/// ACHTUNG: nach laden der appData-File müssen die CurrentUser-Var geprüft werden
		/// </para>
		/// </summary>
		#endregion
		public String CurrentUserId {get { return currentUserId; } set { currentUserId = value;}}

		public int AppStartedCount	{get { return appStartedCount;	} set { appStartedCount = value;} }

		public CsAllPlayDataBase AllPlayData {get {return allPlayData;} set {allPlayData = value;}}

		#region Beschreibung
		/// <summary>
		/// die beim letzten Durchlauf des Anwenders verwende Zeitvorgabe
		/// FM2: objektspezifischer letzter Wert
		/// </summary>
		#endregion
		public int TimeLimitLastValue {get { return timeLimitLastValue;} set { timeLimitLastValue = value;}}
		public DateTime LastUpdateCheck {get { return lastUpdateCheck;} set { lastUpdateCheck = value;}}
		public DateTime LastSerNumCheck {get { return lastSerNumCheck.Date;} set { lastSerNumCheck = value.Date;}}
		#endregion

		#region Nicht serialisieren
		public DateTime AppStartTime {get { return appStartTime;} set { appStartTime = value;}}
		#endregion

		#region Berechnete Eigenschaften
		[XmlIgnore]
		public bool ExistsRealUser
		{get { return NumRealUser > 0;}}
		[XmlIgnore]
		public int NumRealUser
		{
			get
			{
				// The standard user is subtracted only when it is one of the entries.
				if (userCollection == null || userCollection.Count == 0)
					return 0;
				else
					return userCollection.Count - (GetTheStandardUserObject() != null ? 1 : 0); // wegen Standard_User
			}
		}
		[XmlIgnore]
		public CsUser CurrentUser
		{
			get {return GetUserObject(currentUserId);}
			internal set 
			{
				if(value != null)
					currentUserId = value.Id;
			}
		}
		[XmlIgnore]
		public bool CurrentUserIsStandardUser
		{get {return currentUserId == STANDARD_USERID;}}
		[XmlIgnore]
		public CsUser FirstUser
		{
			get
			{
				// Index 0 is normally the standard user, because AddStandardUser inserts it at the
				// front.
				if (userCollection.Count > 0)
					return userCollection[0] as CsUser;
				return null;
			}
		}
		/// <summary>
		/// Liefert den ersten Anwender und wenn nur der Standard_User vorhanden ist, den Standard_User
		/// </summary>
		[XmlIgnore]
		public CsUser FirstRealUserOrStandardUser
		{
			get
			{
				int count = userCollection.Count;
				if(count == 0)
					return null;
				if (count == 1)
					return userCollection[0] as CsUser;
				// Assumes the standard user is at index 0, so index 1 is the first real user.
				return userCollection[1] as CsUser;
			}
		}
		[XmlIgnore]
		public CsUser FirstRealUser
		{
			get
			{
				if (!ExistsRealUser)
					return null;
				return FirstRealUserOrStandardUser;
			}
		}
		[XmlIgnore]
		public CsUser LastRealUser
		{
			get
			{
				if (NumRealUser == 0)
					return null;
				// The last entry is taken to be real, since the standard user sits at index 0.
				return userCollection[userCollection.Count - 1] as CsUser;
			}
		}

		#endregion
		#region Statische Methoden

		public static void ResetLastSerNumCheck()
		{
			// Sets the date to yesterday, so the next check of the serial number is due at once.
			Data.LastSerNumCheck = DateTime.Today.AddDays(-1);
		}

		/// <summary>
		/// erzeugt eine neue Appdata, bei der nur der Standard-User vorhanden ist.
		/// Kann zum Zurücksetzen der AppData verwendet werden
		/// </summary>
		public static CsApplicationData CreateEmptyAppDataWithDefaultUser()
		{
			CsApplicationData result = new CsApplicationData();
			result.CurrentUserId = result.AddStandardUser().Id;
			return result;
		}

		#region Beschreibung
		/// <summary>
		/// Liefert die PlayResults des angegebene Spiels
		/// bzw. null, wenn die Anwendung nicht initialisiert
		/// wurde.
		/// Kann zum Löschen aller Daten des angegebenen Spiels
		/// verwendet werden.
		/// </summary>
		#endregion
		public static CsPlayDataCollectionBase	GetGamePlayResults(EsGames GameId)
		{
			// Checks the field and not Data, so no load is started here. GetGamePlayTimes calls
			// Data and will load.
			if (! IsApplicationDataLoaded)
				return null;
			if (Data.AllPlayData == null)
				return null;
			// The indexer adds an empty entry for a game that is not present.
			return Data.AllPlayData[GameId].PlayResults;
		}

		#region Beschreibung
		/// <summary>
		/// Liefert die PlayTimes des angegebene Spiels
		/// bzw. null, wenn die Anwendung nicht initialisiert
		/// wurde.
		/// Kann zum Löschen aller Spielzeiten des angegebenen Spiels
		/// verwendet werden.
		/// </summary>
		#endregion
		public static CsPlayTimeCollection GetGamePlayTimes(EsGames GameId)
		{
			if (Data == null)
				return null;
			if (Data.AllPlayData == null)
				return null;
			return Data.AllPlayData[GameId].PlayTimes;
		}

		#endregion

		#region Methoden
		#region Anwender
		/// <summary>
		/// Der Standard-Anwender dient dazu, wenn noch kein realer Anwender definiert ist, die
		/// Programmbedienbarkeit zu gewährleisten.
		/// </summary>
		/// <returns>Standard-User</returns>
		public CsUser AddStandardUser()
		{
			CsUser user = GetTheStandardUserObject();
			// Adds the standard user at most once, so repeated calls do not create duplicates.
			if (user == null)
			{
				user = CsUser.CreateStandardUser();
				UserCollection.Insert(0 , user); // Standard-User an erste Stelle stellen
			}
			return user;
		}

		/// <summary>
		/// prüft ob eine Benutzerangabe vorliegt:
		/// -wenn nicht wird der Standard-Anwender verwendet
		/// -wenn ein nicht vorhandener Anwender ausgewählt war, dann wird auf den
		///  ersten vorhandenen Anwender eingestellt. Vorher prüfen: UserExists(CurrentUser)  
		///  
		/// es wird true geliefert, wenn reale Anwender vorhanden sind, sonst false
		/// </summary>
		public bool CorrectCurrentUser()
		{
			if (UserCollection.Count == 0)
			{
				ActivateStandardUser();
				return false;
			}

			// Unlike the single-user version, this switches through ChangeUser, which can load
			// another user's data.
			if ( ! UserExists(CurrentUserId))
			{
				ActivateStandardUser();
				CsApplicationDataIO.ChangeUser(FirstRealUserOrStandardUser, false);
			}

			return ! CurrentUserIsStandardUser;
		}


		public void ActivateStandardUser()
		{
			CurrentUserId = AddStandardUser().Id;
		}

		public string GetUser(string ID)
		{
			// With HideOtherUsers set, every user but the current one shows as "-". An unknown id
			// gives an empty string.
			if (CsApplicationConfig.Data.HideOtherUsers && ID != CsApplicationData.Data.CurrentUserId)
				return "-";

			foreach (CsUser Benutzer in userCollection) 
				if (Benutzer.Id == ID) 
					return Benutzer.Name;

			return String.Empty;
		}


		#region Beschreibung
		/// <summary>
		/// Prüft, ob unter der angegebenen ID ein Anwender existiert;
		/// wenn vorhanden, wird true zurückgeliefert, ansonsten false
		/// </summary>
		#endregion
		public bool UserExists(String ID)
		{
			foreach (CsUser Benutzer in userCollection)
				if (Benutzer.Id == ID) 
					return true;

			return false;
		}

		public bool UserHasTrained(string userID)
		{
			if ( this.AllPlayData != null)
				if(this.AllPlayData.UserHasTrained(userID))
				return true;

			return false;
		}

		public CsUser FindUserByName(string name)
		{
			foreach (CsUser Benutzer in userCollection)
				if (Benutzer.Name.ToUpper().Trim() == name)
					return Benutzer;
			return null;
		}


		public bool UserNameExists(string name)
		{
			return null != FindUserByName(name);
		}


		#region Beschreibung
		/// <summary>
		/// liefert für die angegebene ID das entsprechende Userobjekt,
		/// bzw. null wenn die ID nicht vorhanden ist
		/// </summary>
		#endregion
		public CsUser GetUserObject(String ID)
		{
			foreach (CsUser Benutzer in userCollection)
				if (Benutzer.Id == ID) 
					return Benutzer;

			return null;
		}


		public CsUser GetTheStandardUserObject()
		{
			return GetUserObject(STANDARD_USERID);
		}

		/// <summary>
		/// Wenn die neue Id schon vorhanden ist, dann gibt es zwei User mit der selben Id
		/// </summary>
		public void ChangeUserId(string orgId, string newId)
		{
			CsUser user = GetUserObject(orgId);
			// Only the first user with orgId is renamed. Play data of all entries with orgId is
			// changed.
			if (user != null && user.Id == orgId)
				user.Id = newId;
			
			if (currentUserId == orgId)
				currentUserId = newId;
			
			AllPlayData.ChangeUserId(orgId, newId);
		}


		#region Beschreibung
		/// <summary>
		/// löscht den Benutzer , Treffer auf Spielresultaten und
		/// evtl. auf die Definition seines Tagesprogramms.
		/// </summary>
		#endregion
		internal void DeleteUser(string userID)
		{
			// Only the first user with this id is removed; play data and action log entries are
			// removed for the id as a whole.
			allPlayData.DeleteUser(userID);
			for (int I = 0; I < userCollection.Count; I++)
			{
				if (((CsUser)userCollection[I]).Id == userID)
				{
					userCollection.RemoveAt(I);
					break;
				}
			}

			ActionLog.DeleteUser(userID);
		}


		#region Beschreibung
		/// <summary>
		/// löscht alle Daten - bis auf die des angegebenen Anwenders
		/// </summary>
		#endregion
		public void DeleteAllButThisUser(string userID)
		{
			allPlayData.DeleteAllButThisUser(userID);
			int I = userCollection.Count;
			// Goes backwards so that RemoveAt does not shift entries not yet checked. The standard
			// user is removed too unless it is the given id.
			while (--I >= 0)
			{
				if (((CsUser)userCollection[I]).Id != userID)
				{
					userCollection.RemoveAt(I);
				}
			}
		}

		public void ClearResults()
		{
			AllPlayData.ClearResults();
		}
		public void ClearPlayTimes()
		{
			AllPlayData.ClearPlayTimes();
		}
		/// <summary>
		/// Null, not an empty program, marks a user with no daily program.
		/// </summary>
		public void ClearDailyProgramDefinitions()
		{
			foreach (CsUser user in UserCollection)
				user.Tagesprogramm = null;
		}
		public void ClearDailyProgramResults()
		{
			foreach (CsUser user in UserCollection)
				user.ErfüllteTagesprogramme.Clear();
		}

		#endregion

		#region Import

		public void ImportPlayResults(CsApplicationData importData, string userId)
		{
			AllPlayData.ImportPlayResults(importData.AllPlayData, userId);
		}

		public void ImportPlayTimes(CsApplicationData importData, string userId)
		{
			AllPlayData.ImportPlayTimes(importData.AllPlayData, userId);
		}
		#endregion
		
		#region Diagnose
		public override string ToString()
		{
			string id = string.Empty;
			string userName = string.Empty;
			// Null id and null user become empty strings, so ToString never throws because of
			// them.
			if (currentUserId != null)
				id = currentUserId;
			if (CurrentUser != null)
				userName = CurrentUser.Name;
			return string.Format("{0} User, CurrentUser={1}/{2}", NumRealUser, userName, id);
		}
		#endregion

		/// <summary>
		/// nur für die Playsite
		/// </summary>
		public void InitAppCounter()
		{
			// Called once per load, so each load counts as an application start.
			appStartTime = DateTime.Now;
			appStartedCount ++;
		}

		#endregion Methoden


		#region private Felder
		// FM2.0: Umstieg auf Datenhaltung im Klienten
		private static CsApplicationData data = null;
		#endregion
	}
}
