/*
 * Builds the program's folder paths from the roots supplied by FmInstPath. Shared data sits under
 * Common\System of the system data root, and language data under National\de. Per-user data sits
 * in a folder named by user id below the alternative application data path. Every path is computed
 * again on each access, so a changed root shows up at once.
 */
using System;
using System.IO;
using System.Reflection;
using LorroMex.Helper;
using GallaRen.Data;


namespace GallaRen.Controls
{
	/// <summary>
	/// Summary description for FmGamePath.
	/// </summary>
	public class FmGamePath
	{
	    private static string Data => FmInstPath.SystemAndUserDataPath;

	    private static string Language => "de";

	    private static string InternationalData => Path.Combine(Data, "Common");

	    private static string NationalData => Path.Combine(Data, @"National\de");

	    /// <summary>
	    /// With a data root D, InternationalSystemData is D\Common\System, NationalSystemData is
	    /// D\National\de and InternationalControls is D\Common\System\Controls.
	    /// </summary>
	    public static string InternationalSystemData => 
			Path.Combine(InternationalData, "System");

	    public static string NationalSystemData => NationalData; 

	    public static string Documentation => Path.Combine(NationalData, "Dokumentation");

	    public static string NationalSystemDataCommon => 
			Path.Combine(NationalSystemData, "Common");

	    public static string Landscapes => Path.Combine(InternationalSystemData, "Landscapes");

	    public static string PeopleImages => Path.Combine(InternationalSystemData, "People2");

	    public static string Symbole => Path.Combine(InternationalSystemData, "Symbole");

	    public static string CommonSounds => Path.Combine(InternationalSystemData, "CommonSounds");

	    public static string MainProgSpeechCollectionFile =>
		    Path.Combine(NationalSystemData, @"LorroMex\Speech\LorroMex.sclx");

	    public static string ApplicationData => FmInstPath.AlternativeUserApplicationDataPath;

	    public static string UserNameDataPath => ApplicationData;

	    public static string GetUserGameData(string UserId)
	    {
	        return Path.Combine(ApplicationData, UserId);
	    }

	    public static string CurrentUserGameData => GetUserGameData(CsUser.CurrentUserId);

	    public static string InternationalControls => 
			Path.Combine(InternationalSystemData, "Controls");

	    public static string NationalControls => Path.Combine(NationalSystemData, "Controls");

	    public static string SystemControlGuiPath => InternationalControls;

	    // internationaler Hintergrund für die Meldungs-Dialogs 

	    public static string BaseFormBackImage =>
		    Path.Combine(InternationalControls, @"Dialog.bmp");

	    public static string BasePopupFormBackImage =>
		    Path.Combine(InternationalControls, @"Popup.bmp");

	    public static string BaseFormHeaderImage =>
		    Path.Combine(InternationalControls, "Titelzeile.jpg");

	    public static string BaseFormFooterImage =>
		    Path.Combine(InternationalControls, "Titelzeile.jpg");

	    public static string FooterUserBackground =>
		    Path.Combine(InternationalControls, "UserBackground.jpg");


        public static string DebugIndicator =>
			Path.Combine(InternationalSystemData, "Debug.wav");

		// internationales Logfile:
        public static string LogFile => FmInstPath.LogfileApplication;


		/// <summary>
		/// Path.GetFileNameWithoutExtension drops the text after the last dot, so an assembly named
		/// "A.B" yields "A".
		/// </summary>
		public static string GetCallingAssemblyName(Type type)
		{
			return Path.GetFileNameWithoutExtension(
			  Assembly.GetAssembly(type).GetName().Name);
		}

		public static bool CreateCurrentUserDirectory()
		{
			return CreateUserDirectory(CsUser.CurrentUserId);
		}

		/// <summary>
		/// Creates the per-user folder if needed. Returns true when it already exists or was made,
		/// and false, with a log entry, when creation fails.
		/// </summary>
		public static bool CreateUserDirectory(string UserId)
		{
			try
			{
				if (!Directory.Exists(GetUserGameData(UserId)))
					Directory.CreateDirectory(GetUserGameData(UserId));
				return true;
			}
			catch (Exception e)
			{
				FmExceptionHandling.LogException(e, "Kann Verzeichnis " + GetUserGameData(UserId) + " nicht anlegen");
				return false;
			}
		}

		/// <summary>
		/// Returns the game data folder named after the assembly that defines the given type, in
		/// the national tree here and in the international tree below.
		/// </summary>
		public static string GetCurrentNationalGameData(Type type)
		{
			return Path.Combine(NationalSystemData, GetCallingAssemblyName(type));
		}

		public static string GetCurrentInternationalGameData(Type type)
		{
			return Path.Combine(InternationalSystemData, GetCallingAssemblyName(type));
		}

	}
}
