namespace LorroMex
{
    /// <summary>
    /// Exercise stages, declared in the order the learner passes through them.
    /// </summary>
    public enum GameStateEnum
    {
        /// <summary>
        /// Alle Eingaben sind gesperrt
        /// </summary>
        Grundstellung,
        /// <summary>
        /// Der Schüler soll die Bilder lernen / sich merken
        /// </summary>
        BilderLernen,
        /// <summary>
        /// Interim question asked after studying the faces and before the quiz.
        /// </summary>
        ZwischenFrageVorBilderPrüfen,
        //Der Schüler muss 4 Fragen zu den Gesichtern beantworten
        BilderPrüfen,
        /// <summary>
        /// Ergebnis des Tests wird angezeigt
        /// </summary>
        ErgebnisAnzeigen,
    }
}
