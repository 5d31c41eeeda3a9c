/*
 * Keeps the application-wide settings in one shared instance, Data, whose property initializers
 * supply the defaults. Load fills Data by XML-deserializing the file at GetPath. If the file is
 * absent, or deserializing yields null, Data gets a new default instance instead. Save writes the
 * instance back to that same path. Data stays null until Load has run. The lower bound of
 * TagProgAnzahlÜbungen depends on the current contents of TagProgPflichtübungen.
 */
using System;
using System.IO;
using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Speichert alle Informationen, die Abhängig von definierten Benutzern sind.
	/// </summary>
	[Serializable]
	public class CsApplicationConfig
	{
		#region statische Member
		/// <summary>
		/// Null until Load assigns it; once Load has run, it is never left null.
		/// </summary>
		public static CsApplicationConfig Data;
		#endregion

		#region Meldungen
		public bool ShowLautsprecherHinweis {get; set;} = true;
		#endregion
		#region Spiel
		public bool PlayButtonClick {get; set;} = true;
		public bool FullScreenIncludingTaskbar {get; set;} = false;
		public bool ShowGameButtonTooltip {get; set;} = true;
		#endregion
		
		#region Highscore
		public int HighscoreListSize {get; set;} = 10;
		public int NumGamesBeforeHighscore {get; set;} = 2;
		public bool ShowHighscoreButton {get; set;} = true;
		public bool ShowStatisticButton {get; set;} = true;
		public bool ShowAutomaticHighscore {get; set;} = true;
		// ist die Highscoreanzeige unabhängig vom Einstellungen im Einstellungen-Menü ein-/ausschaltbar?
		public bool HighscoreSwitchable {get; set;} = true;
		#endregion

		#region Hilfe
		public bool AutomaticHelp {get; set;} = true;
		#endregion
		
		#region Anwenderumschaltung
		public bool CollectStandardUserData {get; set;} = false;
		public bool AskIfNoUser {get; set;} = true;
		public bool KillHangingApplication {get; set;} = false;
		#endregion

		#region Zeitlimit
		public EsTimeLimit TimeLimit {get; set;} = EsTimeLimit.None;
		public EsTimeLimitCancelArea TimeLimitCancelArea {get; set;} = EsTimeLimitCancelArea.Unit;
		public EsTimeLimitCancelTolerance TimeLimitCancelTolerance {get; set;} = EsTimeLimitCancelTolerance.AfterActualUnit;
		public int TimeLimitTolerance {get; set;} = 5;
		public int TimeLimitMaxValue {get; set;} = 60;
		// um die Timer einmalig für eine App-Sitzung anzuzeigen
		public bool TimeLimitShowActivation {get; set;} = true;

		#endregion

		public bool HideOtherUsers {get; set;}
		public bool ForceHiddenUserNameInUserSelection {get; set;}

		public bool HideUserNameInUserSelection {get; set;}

		public bool ShowHighscoreForCurrentUser {get; set;}
		public bool AskAlwaysForUser {get; set;}

		#region Passwortschutz
		public string Password {get; set;} = string.Empty;
		public bool PwdAllowUserPwd {get; set;}
		public bool PwdApplicationStartProtection {get; set;}
		public bool PwdDeleteUserProtection {get; set;}
		public bool PwdChangeUserProtection {get; set;}
		public bool PwdChangeTagProg {get; set;}
		public bool PwdGameStartProtection {get; set;}
		public bool PwdStatisticDlgProtection {get; set;}
		public bool PwdHighscoreDlgProtection {get; set;}
		/// <summary>
		/// A fresh instance has Password set to string.Empty, so it reports no password. The null
		/// test also covers a deserialized null value.
		/// </summary>
		public bool IsPwdConfigured
		{
			get { return Password != null && Password != string.Empty; }
		}
		#endregion

		public System.Collections.ArrayList TagProgPflichtübungen {get; set;} = new System.Collections.ArrayList();
		private int tagProgAnzahlÜbungen = 5;
		/// <summary>
		/// The setter raises the value to at least the number of mandatory exercises. For example,
		/// with 7 entries in TagProgPflichtübungen, setting 5 stores 7. The clamp uses the list
		/// only at the moment the value is set, so adding entries afterwards does not raise the
		/// stored value.
		/// </summary>
		public int TagProgAnzahlÜbungen
		{
			get {return tagProgAnzahlÜbungen;}
			set {tagProgAnzahlÜbungen = Math.Max(value, TagProgPflichtübungen.Count);}
		}
		public bool TagProgForceSuccess {get; set;}

		#region Webanbindung
		public bool AutoWebUpdate {get; set;} = true;
		#endregion
	
		#region Einkaufsliste
		public bool EinkaufslisteAskNumberOfArticles {get; set;} = false;
		#endregion

		#region FresMinder3
		public bool Fm3ShowAdvertise {get; set;} = true;
		public DateTime Fm3NextDateToDisplayAdvertise {get; set;} = new DateTime(2000, 1, 1);
		#endregion

		#region Methoden
		public CsApplicationConfig(){}
		
		public void Save()
		{
			// If PrepareForFileWrite returns false, nothing is serialized. The message text is
			// handed to that check.
			if( ! FileIOGui.PrepareForFileWrite(CsApplicationConfig.GetPath(),
				"Die Programmeinstellungen konnten nicht gepeichert werden."))
				return;

			FmXmlSerializer.Serialize(CsApplicationConfig.GetPath(), this);
		}

		/// <summary>
		/// Switches the advert display back on and schedules its next showing 25 days after today.
		/// </summary>
		public void InitCommonValues()
		{
			Fm3ShowAdvertise = true;
			Fm3NextDateToDisplayAdvertise = DateTime.Today.AddDays(25);
		}
		/// <summary>
		/// When the file is missing, an existing Data is kept unchanged; only a null Data is
		/// replaced by defaults. A file that exists but fails to deserialize is logged before the
		/// fallback.
		/// </summary>
		public static void Load()
		{
			if (File.Exists(GetPath()))
			{
				Data = (CsApplicationConfig) FmXmlSerializer.Deserialize(GetPath(), typeof(CsApplicationConfig));
				if (Data == null)
					FmLogging.Write("Kann Application Konfiguration nicht laden! --> Initialisierung");
			}
			if(Data == null)
				Data = new CsApplicationConfig();
		}
		/// <summary>
		/// Save and Load both resolve the path here, so they always use the same file.
		/// </summary>
		public static string GetPath()
		{
			return FmInstPath.UserApplicationConfigFile;
		}
		#endregion
	}
}
