using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Beschreibt die kleinste Datei mit User-Informationen.
	/// Diese darf nur beim ermognehimen Lesen / Schreiben generiert werden
	/// </summary>
	internal class CsUserShortInfo
	{
		private string name = string.Empty;
		private string id = string.Empty;

		public string Name
		{
			// Callers always get a non-empty name, even when the name file had an empty first
			// line.
			get {
				if (string.IsNullOrEmpty(name))
					return "Name unbekannt";
				
				return name;
			}
			set{ name = value;}
		}
		public string Id
		{
			get {return id;}
			set {id = value;}
		}

		public static CsUserShortInfo CreateFrom(CsUser user)
		{
			CsUserShortInfo result = new CsUserShortInfo();
			result.Id = user.Id;
			result.Name = user.Name;

			return result;
		}
	}
}
