using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Selbstskalierendes Label
    /// </summary>
    public class CsFontResizingLabel : Label, IFmFontSizeAdjustingControl
    {
        private IContainer components;
        private CsFontResizer fontResizer;
        private bool isResizingActive = true;
        private bool shouldFontGrow;
        private Font baseFont;
        private bool allowWordBreak = true;
        private int borderInPercent;
        private bool transparencyOverOtherControls = false;
        private Font ownedFont;

        /// <summary>
        /// Each setter updates the resizer and a local copy, and the getter reads the copy.
        /// MinTextLengthForFontScaling keeps no copy and reads from the resizer.
        /// </summary>
        public bool ShouldFontGrow
        {
            get => shouldFontGrow;
            set
            {
                fontResizer.ShouldFontGrow = value;
                shouldFontGrow = value;
            }
        }

        /// <summary>
        /// Auto-Skalierung ein-/ausschalten
        /// </summary>
        [DefaultValue(true)]
        [Description("Ist die automatische Fontskalierung aktiv?")]
        public bool IsResizingActive
        {
            get => isResizingActive;
            set
            {
                fontResizer.IsActive = value;
                isResizingActive = value;
            }
        }

        /// <summary>
        /// Mindestlänge des Textes die einberechnet werden soll 
        /// (z.B. maxlänge "XXXXXXXXXX" falls relevanter Text in Feld mit mehr Zeichen, im Label aber weniger steht)
        /// </summary>
        [DefaultValue(0)]
        [Description("Die Mindesttextlänge, die für die Fontskalierung zugrunde gelegt werden soll")]
        public int MinTextLengthForFontScaling
        {
            get => fontResizer.MinTextLengthForFontScaling;
            set => fontResizer.MinTextLengthForFontScaling = value;
        }

        public Font BaseFont
        {
            get
            {
                // When no base font is set, the current Font is used as the starting point for
                // resizing.
                if (baseFont == null)
                {
                    return Font;
                }
                else
                {
                    return baseFont;
                }
            }
            set
            {
                fontResizer.BaseFont = value;
                baseFont = value;
            }
        }

        /// <summary>
        /// Wort-Umbruch in der Platzberechnung berücksichtigen?
        /// </summary>
        [DefaultValue(true)]
        [Description("Bei der Platzberechnung den Wortumbruch mit einberechnen?")]
        public bool AllowWordBreak
        {
            get { return allowWordBreak; }
            set
            {
                allowWordBreak = value;
                fontResizer.AllowWordBreak = value;
            }
        }

        public float FontSize => Font.Size;

        /// <summary>
        /// Rand in % von Controlbreite am Rechten Rand des Controls und am linken Rand
        /// </summary>
        [Description("Prozentsatz (in Controlbreite) der für den Rand freigelassen werden soll")]
        [DefaultValue(0)]
        public int BorderInPercent
        {
            get { return borderInPercent; }
            set
            {
                borderInPercent = value;
                fontResizer.BorderInPercent = value;
            }
        }

        /// <summary>
        /// Liegt das Control über anderen Controls die jetzt nicht zur Ausgabe gelangen würden?
        /// </summary>
        [Description("Transparent und liegt über anderen Controls? In OnPaintBackground() alle anderen Controls zeichnen.")]
        [DefaultValue(false)]
        public bool TransparencyOverOtherControls
        {
            get { return transparencyOverOtherControls; }
            set
            {
                transparencyOverOtherControls = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CsFontResizingLabel()
        {
            InitializeComponent();
            DoubleBuffered = true;
            // The resizer is created after InitializeComponent. Every property setter dereferences
            // it, so no setter may run before this line.
            fontResizer = new CsFontResizer(this);
            // AutoSize stays off so the control keeps its size and the font adapts to it, not the
            // reverse.
            AutoSize = false;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Schnellansatz zum Failback (der 100% brauchbar ist, weil vorher geprüft wurde welche größe notwendig ist).
        /// </summary>
        public void AdjustFontSize()
        {
            fontResizer.Resize(BaseFont, true);
        }

        /// <summary>
        /// Schriftgröße des Controls setzen.
        /// </summary>
        /// <param name="newSize">schriftgröße</param>
        public void SetFontSize(float newSize)
        {
            // This is an exact float comparison that skips building a new Font when the size is
            // unchanged.
            if (newSize == this.Font.Size)
            {
                return;
            }

            Font oldFont = Font;
            // Only the family name, size and style are carried over. This constructor measures the
            // size in points.
            Font = new Font(oldFont.FontFamily.Name, newSize, oldFont.Style);
            // The old font is disposed only after Font points to the new one, and only if this
            // method created it and it is not the base font.
            if (oldFont == ownedFont && oldFont != baseFont)
            {
                oldFont.Dispose();
            }
            ownedFont = Font;
        }

        /// <summary>
        /// Hintergrund zeichnen, wird von Windows aufgerufen.
        /// </summary>
        /// <param name="e">Argumente</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base background is painted first so the overlapping controls are drawn on top of
            // it.
            base.OnPaintBackground(e);

            if (TransparencyOverOtherControls)
            {
                CsPaintOverlappingControlsInBackground.Run(this, e);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Dispose?</param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first; the font and resizer are released afterwards.
            base.Dispose(disposing);

            if (disposing)
            {
                baseFont?.Dispose();
                // Going through the BaseFont setter also clears the resizer's copy. This relies on
                // fontResizer being non-null, which the constructor guarantees.
                BaseFont = null;

                if (fontResizer != null)
                {
                    fontResizer.UnregisterControl();
                    fontResizer.BaseFont = null;
                }
            }
        }
    }
}
