using System;
using System.Diagnostics;


namespace GallaRen.Controls {
    /// <summary>
    /// Die Klasse berechnet, ob das Steuerelement im Designmodus oder in Laufzeit benutzt wird.
    /// Sie kann z.B. in Konstruktoren genutzt werden, wo eine Dekision über das Verhalten dort getroffen wird.
    /// </summary>
    public class CsDesignMode {

        /// <summary>
        /// Gibt an, ob der Designmodus aktiv ist. 
        /// Der Wert wird einmal ausgewertet und zum Start des Programms 
        /// einmalig festgelegt. Die Eigenschaft ist somit geeignet, sich 
        /// im Konstruktor eines Controls abzufragen, ob dieses im Design-
        /// modus übersetzt wird.
        /// </summary>
        public static Boolean IsActive {
            get {
                // The process name is only checked once; later calls return the stored result.
                if (!CsDesignMode.Tested) {
                    // Design mode is assumed whenever the main module's path contains "devenv",
                    // meaning the control is hosted inside the Visual Studio designer.
                    CsDesignMode.DesignMode = Process.GetCurrentProcess().MainModule.FileName.IndexOf("devenv") >= 0;
                }
                CsDesignMode.Tested = true;

                return CsDesignMode.DesignMode;
            }
        }



        /// <summary>
        /// Gibt an, ob der Wert "IsActive" bereits getestet wurde.
        /// </summary>
        private static Boolean Tested = false;

 


        /// <summary>
        /// Gibt an, ob sich das Programm im DesignMode befindet.
        /// </summary>
        private static Boolean DesignMode = false;

    }
}
