namespace DordeNo
{
    /// <summary>
    /// die verschiedenen Modes, mit denen der Pfad im Control angezeigt werden kann
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// nur den Eingabebuchstabenpfad anzeigen
        /// </summary>
        InputPath = 0,

        /// <summary>
        /// nur den vorgegebenen Buchstabenpfad anzeigen
        /// </summary>
        DefaultPath = 1,

        /// <summary>
        /// die Pfaddifferenz anzeigen
        /// </summary>
        Differences = 2
    }
}
