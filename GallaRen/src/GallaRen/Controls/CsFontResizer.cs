using System.Drawing;
using System.Windows.Forms;
using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// Keeps a control's font sized to its text, running again on every text, font or size change.
    /// </summary>
    public class CsFontResizer
    {
        private bool isResizing = false;
        private Control control;

        public bool ShouldFontGrow { get; set; } = false;
        public Font BaseFont { get; set; }
        public int BorderInPercent { get; set; }
        public int MinTextLengthForFontScaling { get; set; }
        public bool IsActive { get; set; } = true;
        public bool AllowWordBreak { get; set; } = true;

        public CsFontResizer(Control control)
        {
            control.TextChanged += Control_TextChanged;
            control.FontChanged += Control_FontChanged;
            control.SizeChanged += Control_SizeChanged;

            this.control = control;
            // Each resize starts from BaseFont, not from the last shrunk font, so the text can
            // grow back when it gets shorter.
            BaseFont = control.Font;
        }

        /// <summary>
        /// Call this before dropping the resizer, because the control's events keep it alive.
        /// </summary>
        public void UnregisterControl()
        {
            if (control != null)
            {
                control.TextChanged -= Control_TextChanged;
                control.FontChanged -= Control_FontChanged;
                control.SizeChanged -= Control_SizeChanged;
            }

            control = null;
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            Resize(BaseFont);
        }

        private void Control_FontChanged(object sender, EventArgs e)
        {
            // Setting the font inside Resize raises FontChanged again; the isResizing flag makes
            // that nested call return at once.
            Resize(BaseFont);
        }

        private void Control_TextChanged(object sender, EventArgs e)
        {
            Resize(BaseFont);
        }

        public void Resize(Font baseFont, bool force = false)
        {
            // With empty text the font stays as it is.
            if (string.IsNullOrEmpty(control.Text))
            {
                return;
            }

            if (CsDesignMode.IsActive || isResizing) return;

            // force skips only the IsActive check; design mode and re-entry still block the
            // resize.
            if (!IsActive && !force) return;

            isResizing = true;
            CsFontScaling.AdjustFontToFitText(control, GetTextForFontscaling(), baseFont, ShouldFontGrow, BorderInPercent, AllowWordBreak);
            isResizing = false;
        }

        // Die Scalier-Funktion funktioniert gut, sobald man mit dem Text ueber die Paddings hinweg geht.
        // Um dies zu vermeiden muss der Text fuer die Berechnung einfach verlaengert werden mit zB m-Strich.
        // Muesste noch tiefer analysiert werden, da scheinbar auch ein Bug von Windows selbst ist, bzw. von irgendeiner .Net Komponente.
        // Bsp um den Bug zu sehen:
        // - Forms Designer: LookupBox Instanz, TextWrap false, AllowWordBreak false
        // - L0221_MatrixFilter: Analysis + Plan normal, Dezentral etwas laenger nur ein Wort geht noch darueber hinaus.
        // - Ist nicht reproduzierbar mit einen Text, der z.B. 12 Zeichen umfasst.
        private string GetTextForFontscaling()
        {
            var textForScaling = control.Text;
            // With MinTextLengthForFontScaling 12, "Plan" is measured as "Plan" followed by 8 'm'.
            // The control's text does not change.
            var diff = MinTextLengthForFontScaling - textForScaling.Length;
            if (diff > 0)
            {
                textForScaling += new string('m', diff);
            }

            return textForScaling;
        }
    }
}
