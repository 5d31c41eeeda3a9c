/*
 * A list box that can show its entries through the MakeUnreadable extension. When HideText is set,
 * each item's display string is replaced during formatting, while the item objects themselves stay
 * unchanged.
 */
using System.ComponentModel;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Controls
{
public class CsListBoxHiddenText : System.Windows.Forms.ListBox
    {
    private bool hideText = false;
    public bool HideText
        {
        set
            {
            hideText = value;
            // RefreshItems makes the list format every existing item again, so toggling the flag
            // takes effect at once and not only for items added later.
            RefreshItems();
            }
        get
            {
            return hideText;
            }
        }

    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public CsListBoxHiddenText()
        {
        InitializeComponent();
        }

    public CsListBoxHiddenText(IContainer container)
        {
        container.Add(this);
        InitializeComponent();
        }

    /// <summary>
    /// The list calls this for each item only because InitializeComponent sets FormattingEnabled.
    /// Only the displayed string changes; SelectedItem still returns the original object.
    /// </summary>
    protected override void OnFormat(ListControlConvertEventArgs e)
        {
        if (HideText)
            {
            e.Value = e.Value.ToString().MakeUnreadable();
            }
        base.OnFormat(e);
        }


    /// <summary> 
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
        {
        if (disposing && components != null)
            {
            components.Dispose();
            }
        base.Dispose(disposing);
        }


    #region Vom Komponenten-Designer generierter Code
    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
        {
        this.SuspendLayout();
        // 
        // CsListBoxHiddenText
        // 
        this.FormattingEnabled = true;
        this.ResumeLayout(false);

        }
    #endregion
    }
}
