/*
 * A round extra-function button. Both constructors call Init, which on first use loads four images
 * into static fields shared by all instances of this class. Init then hands them to the base
 * button, sizes the control to the active image and sets all text and pressed offsets to zero. A
 * loading failure shows a message box and is logged.
 */
using System.Windows.Forms;
using LorroMex.Helper;
using System.Drawing;
using System.ComponentModel;
using System.IO;

namespace GallaRen.Controls
{
public class CsStdRoundUserButton : GallaRenBmpButton
    {
    // Default Stuff
    private static Image StdBtnActive = null;
    private static Image StdBtnPressed = null;
    private static Image StdBtnInactive = null;
    private static Image StdBtnHover = null;

public CsStdRoundUserButton()
    {
    // This call is required by the Windows.Forms Designer.
    InitializeComponent();
    Init();
    }

public CsStdRoundUserButton(IContainer container)
    {
    container.Add(this);
    InitializeComponent();
    Init();
    }

private void Init()
    {
    try
        {
        UseClipping = true;
        InactiveTextColor = Color.Gray;
        HasTransparency = true;
        HasHole = true;
        // Only the first instance reads the files; later instances hand the same Image objects to
        // their base.
        if (StdBtnActive == null)
            {
            StdBtnActive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "ZusatzButton Aktiv.png"), false);
            StdBtnPressed = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "ZusatzButton Pressed.png"), false);
            StdBtnInactive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "ZusatzButton inaktiv.png"), false);
            StdBtnHover = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "ZusatzButton Hover.png"), false);
            }
        BtnActive = StdBtnActive;
        BtnPressed = StdBtnPressed;
        BtnInactive = StdBtnInactive;
        BtnHover = StdBtnHover;
        // The size follows the active image, and scaling to the image is turned on.
        Size = BtnActive.Size;
        ScaleButtonToImage = true;
        PercentXOffset = 0;
        PercentYOffset = 0;
        PressedXOffset = 0;
        PressedYOffset = 0;
        }
    catch (System.Exception e)
        {
        MessageBox.Show("Fehler beim Laden der Buttons!");
        FmExceptionHandling.LogException(e, "Fehler beim Laden der Bilder!");
        }
    }

private void InitializeComponent()
    {
    }
    }
}
