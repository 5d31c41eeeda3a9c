namespace Register {
	/// <summary>
	/// Text der E-Mail, mit der der Anwender beim LorroMex-Vertrieb den Freischaltcode anfordert.
	/// </summary>
	public class UnlockCodeRequestEMail {
		public static string CreateEMailText(string kennung, string produkt) {
			return "Sehr geehrte Damen und Herren,\r\n\r\n"
				+ "bitte senden Sie mir den Freischaltcode für " + produkt + ".\r\n\r\n"
				+ "Die Programmkennung meines Computers lautet: " + kennung + "\r\n\r\n"
				+ "Mit freundlichen Grüßen\r\n";
		}
	} // class
}
