/*
 * A bitmap-shaped button that adds designer metadata to GallaRenBmpButton. It has two
 * constructors: one for plain creation and one that also registers the button with a designer
 * container. Every property below reads and writes the base member of the same name. Their
 * Description and Category attributes only change how the Visual Studio property grid shows them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Ein Button mit beliebiger Form, die mit Hilfe einer Bitmap definiert wird.
    /// </summary>
    public class CsBmpButton : GallaRenBmpButton
    {
        /// <summary>
        /// Used when the button is created in code or dropped on a form without a components
        /// container.
        /// </summary>
        public CsBmpButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding the button to the container lets the container dispose it together with the
        /// form's other components. A null container makes the Add call throw before
        /// InitializeComponent runs.
        /// </summary>
        public CsBmpButton(IContainer container)
        {
            ///
            /// Erforderlich für die Windows.Forms-Klassenkompositions-Designunterstützung
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// The properties below hide the base ones with new only to attach designer attributes.
        /// Each one forwards to base, so the button keeps no state of its own. A call through an
        /// GallaRenBmpButton reference skips these wrappers but gives the same result.
        /// </summary>
        [Description("Den Button auf die Grafikgröße skalieren?")]
        public new bool ScaleButtonToImage
        {
            get
            {
                return base.ScaleButtonToImage;
            }
            set
            {
                base.ScaleButtonToImage = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this wrapper carries no Description attribute, so the property
        /// grid shows no help text for it.
        /// </summary>
        public new bool HasHole
        {
            get
            {
                return base.HasHole;
            }
            set
            {
                base.HasHole = value;
            }
        }

        /// <summary>
        /// The clipping itself is done by the base class; this wrapper only forwards the flag.
        /// </summary>
        [Description("Buttonfenster auf die Grafik beschneiden?")]
        public new bool UseClipping
        {
            get
            {
                return base.UseClipping;
            }
            set
            {
                base.UseClipping = value;
            }
        }

        /// <summary>
        /// Pixels of this color in the button graphic mark the area that the base class treats as
        /// transparent.
        /// </summary>
        [Description("Transparente Buttonfarbe (zum Auschneiden des Button)")]
        public new Color TransparentColor
        {
            get
            {
                return base.TransparentColor;
            }
            set
            {
                base.TransparentColor = value;
            }
        }

        /// <summary>
        /// With DefaultValue(false), the designer serializes the property only when it is true and
        /// shows a true value in bold.
        /// </summary>
        [Description("Button enthält transparenz --> Hintergrund muss immer ausgegeben werden")]
        [DefaultValue(false)]
        public new bool HasTransparency
        {
            get
            {
                return base.HasTransparency;
            }
            set
            {
                base.HasTransparency = value;
            }
        }

        /// <summary>
        /// Category("Grafiken") groups the four state images (active, hover, pressed, inactive)
        /// under one heading in the property grid.
        /// </summary>
        [Description("Grafik für aktiven Button")]
        [Category("Grafiken")]
        public new Image BtnActive
        {
            get
            {
                return base.BtnActive;
            }
            set
            {
                base.BtnActive = value;
            }
        }

        [Description("Grafik für aktivierten Button (Hover)")]
        [Category("Grafiken")]
        public new Image BtnHover
        {
            get
            {
                return base.BtnHover;
            }
            set
            {
                base.BtnHover = value;
            }
        }

        [Description("Grafik für gedrückten Button")]
        [Category("Grafiken")]
        public new Image BtnPressed
        {
            get
            {
                return base.BtnPressed;
            }
            set
            {
                base.BtnPressed = value;
            }
        }

        [Description("Grafik für inaktiven Button")]
        [Category("Grafiken")]
        public new Image BtnInactive
        {
            get
            {
                return base.BtnInactive;
            }
            set
            {
                base.BtnInactive = value;
            }
        }

        /// <summary>
        /// The value is passed to the base unchecked; no range is enforced here.
        /// </summary>
        [Description("Prozentualer XOffset des Buttontext (falls Button Schatten hat)")]
        public new int PercentXOffset
        {
            get
            {
                return base.PercentXOffset;
            }
            set
            {
                base.PercentXOffset = value;
            }
        }

        [Description("Prozentualer YOffset des Buttontext (falls Button Schatten hat)")]
        public new int PercentYOffset
        {
            get
            {
                return base.PercentYOffset;
            }
            set
            {
                base.PercentYOffset = value;
            }
        }

        /// <summary>
        /// PressedXOffset and PressedYOffset apply only while the button is pressed, unlike the
        /// percent offsets above.
        /// </summary>
        [Description("XOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird")]
        public new int PressedXOffset
        {
            get
            {
                return base.PressedXOffset;
            }
            set
            {
                base.PressedXOffset = value;
            }
        }

        [Description(
            "YOffset, den der Text bei der Ausgabe verutscht; wenn der Button gedrückt wird")]
        public new int
            PressedYOffset
        {
            get
            {
                return base.PressedYOffset;
            }
            set
            {
                base.PressedYOffset = value;
            }
        }

        /// <summary>
        /// Only the text color for the inactive state is exposed here; the graphic for that state
        /// comes from BtnInactive.
        /// </summary>
        [Description("Textfarbe, wenn der Button inaktiv ist")]
        public new Color InactiveTextColor
        {
            get
            {
                return base.InactiveTextColor;
            }
            set
            {
                base.InactiveTextColor = value;
            }
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung -
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            //
            //CsBmpButton
            //
        }

        #endregion
    }
}
