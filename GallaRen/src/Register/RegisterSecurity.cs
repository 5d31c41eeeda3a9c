using GallaRen.Security;

namespace Register {
	/// <summary>
	/// Computerspezifische Programmkennung für die Freischaltung.
	/// </summary>
	public class RegisterSecurity {
		private const int KennungLength = 10;

		/// <summary>
		/// Aus der Computer-ID und dem Produkt kodiert; gleich bei jedem Aufruf auf diesem Computer.
		/// </summary>
		public static string CreateHWProductId(string product) {
			return CsPassword.Encode(CsComputerId.ID, product, KennungLength);
		}
	} // class
}
