/*
 * A CsRichTextBox created with WS_EX_TRANSPARENT that paints no background of its own, so what
 * lies behind it shows through.
 */
using System.Windows.Forms;

namespace GallaRen.Controls
{
public class CsTransparentRichTextBox : CsRichTextBox
    {
    private const int WS_EX_TRANSPARENT = 0x20;

    protected override CreateParams CreateParams
        {
        get
            {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= WS_EX_TRANSPARENT;
            return cp;
            }
        }

    /// <summary>
    /// Painting nothing here leaves whatever is behind the control visible.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
