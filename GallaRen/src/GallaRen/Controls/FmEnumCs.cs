using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// Angebbare Typen von Art der Benutzereingaben
    /// </summary>
    [Flags]
    public enum InputTypeEnum
    {
        /// <summary>
        /// All is zero, the empty flag set. HasFlag(All) is therefore true for every value, and All
        /// cannot be tested as a flag.
        /// </summary>
        All = 0x000,
        Numeric = 0x001, 
    }


    public enum EsFontResizeMode
    {
        None,
        ShrinkOnly,
        ShrinkAndGrow
    }


    public enum EsProgressBarType
    {
        Standard,
        Gradient,
        ColorChange
    }

    public enum PanelLayoutMode
    {
        /// <summary>
        /// Per these notes, percentage sizing applies only while Fixed is false.
        /// </summary>
        Fixed,          // X-/Y-Position, Breite und Höhe durch Benutzer veränderbar
        Floating,       // X-/Y-Position frei, Breite/Höhe Prozentual des Parent-Panels, sofern Fixed == false
        FloatingFill,   // X-/Y-Position Mitte des Parent-Panels, Breite/Höhe Prozentual des Parent-Panels, sofern Fixed == false
        Fill,           // Bild füllt Client-Bereich aus
        FixedCenter     // X-/Y-Posistion zentriert, Breite und Höhe durch Benutzer veränderbar
    }


    /// <summary>
    /// Enum legt fest mit welchem Ergebnis die Aktion ausgeführt worden ist.
    /// </summary>
    public enum EsActionState
    {
        /// <summary>
        /// Die Aktion wurde ordnungsgemäß durchlaufen. Also das Spiel 
        /// wurde gelöst, der Anwender hat das Bild ordnungsgemäß angesehen.
        /// </summary>
        Done,

        /// <summary>
        /// Die Aktion wurde wegen Ablauf der Timeout-Zeit unterbrochen.
        /// </summary>
        TimeoutOut,

        /// <summary>
        /// Die Aktion wurde durch eine Benutzereingabe abgebrochen. 
        /// </summary>
        Canceled,
    }
}
