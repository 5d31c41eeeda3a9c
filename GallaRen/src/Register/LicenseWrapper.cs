using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GallaRen;
using LorroMex.Helper;

namespace Register {
	/// <summary>
	/// Zugriff auf die geöffnete Lizenz und ihre Speicherung in der Lizenzdatei.
	/// </summary>
	public class LicenseWrapper {
		public static LorroMexLicense License {
			get { return FmLicenseManager.OpenLicense(); }
		}

		/// <summary>
		/// Entfernt die Seriennummer aus der Lizenz und speichert sie; false bei einem Fehler.
		/// </summary>
		public static bool RemoveSerNum() {
			try {
				License.RemoveSerNum();
				return Save();
			} catch (Exception e) {
				FmExceptionHandling.LogException(e, "Seriennummer konnte nicht aus der Lizenz entfernt werden");
				return false;
			}
		}

		/// <summary>
		/// Schreibt die Lizenz mit ihrem HashCode dorthin, wo LorroMexLicenseIO.OpenLicense sie liest,
		/// und den HashCode in das Startbild.
		/// </summary>
		public static bool Save() {
			LorroMexLicense license = License;
			license.SavedHashCode = license.HashCode;
			using (Stream stream = new FileStream(FmInstPath.LicenseFile, FileMode.Create, FileAccess.Write)) {
				new BinaryFormatter().Serialize(stream, license);
			}
			return LorroMexLicenseIO.SaveLicenseHashCodeToImage(license, false);
		}
	} // class
}
