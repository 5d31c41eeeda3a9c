namespace DordeNo
{
    /// <summary>
    /// Die Enum mit den möglichen Controllzuständen.
    /// </summary>
    public enum GameStateEnum
    {
        /// <IDName>Grundstellung</IDName>
        /// <ShortDescription>Control ist in Grundstellung</ShortDescription>
        Grundstellung = 0,

        /// <IDName>ErgebnisAnzeigen</IDName>
        /// <ShortDescription>das Ergebnis wird angezeigt</ShortDescription>
        ErgebnisAnzeigen = 1,

        /// <IDName>InDerÜbung</IDName>
        /// <ShortDescription>die Übung läuft</ShortDescription>
        InDerÜbung = 2,

        /// <IDName>Lernen</IDName>
        /// <ShortDescription>der Pfad wird zum Lernen angezeigt</ShortDescription>
        Lernen = 3
    }
}
