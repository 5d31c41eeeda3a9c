using System.Windows.Forms;

namespace Register {
	/// <summary>
	/// Prüfung des Freischaltcodes. Das Verfahren, das der Vertrieb aus der Programmkennung einen
	/// Freischaltcode bildet, gehört nicht zu diesem Code; darum wird jeder Code abgelehnt.
	/// </summary>
	public class Unlock {
		/// <summary>
		/// Meldet den abgelehnten Code und liefert false, so bleibt der Dialog zur Korrektur offen.
		/// </summary>
		public static bool UnlockIfCodeIsCorrect(string code, string produkt, string produktId) {
			MessageBox.Show("Der Freischaltcode '" + code + "' ist für " + produkt + " auf diesem Computer nicht gültig.\r\n\r\nBitte prüfen Sie Ihre Eingabe.", "Freischaltung", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	} // class
}
