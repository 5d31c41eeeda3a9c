/*
 * A bitmap button with the standard look. The four state images are read from the GUI folder once
 * and kept in static fields shared by all instances of this class. Each instance assigns them to
 * the base button, which also sets its size, text offsets and pressed offsets. Loading runs from
 * InitializeComponent, so both constructors go through it.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen.Controls
{
public class CsStdButton : GallaRenBmpButton
    {
    // Default Stuff
    private static Image StdBtnActive = null;
    private static Image StdBtnHover = null;
    private static Image StdBtnPressed = null;
    private static Image StdBtnInactive = null;

    public CsStdButton()
        {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
        }

    public CsStdButton(IContainer container)
        {
        container.Add(this);
        InitializeComponent();
        }

    private void Init()
        {
        // Only the first instance reads the files; later ones reuse the same Image objects, so a
        // single button must not dispose them.
        if (StdBtnActive == null)
            {
            try
                {
                StdBtnActive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "BtnAktiv.png"), false);
                StdBtnHover = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "BtnHover.png"), false);
                StdBtnPressed = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "BtnAktivPressed.png"), false);
                // Only the inactive image is loaded with embedded color management turned on.
                StdBtnInactive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "BtnInaktiv.png"), true);
                }
            catch (System.Exception e)
                {
                FmExceptionHandling.LogException(e, "Fehler beim Laden der Bilder!");
                }
            }
        BtnActive = StdBtnActive;
        BtnHover = StdBtnHover;
        BtnPressed = StdBtnPressed;
        BtnInactive = StdBtnInactive;

        // Offsets gemäß p-Vorgabe
        PercentXOffset = -4;
        PercentYOffset = -8;
        // The pressed offset is 3% of the image size, computed in integer math: a 150×40 image
        // gives 4 and 1.
        PressedXOffset = (BtnActive.Width * 3) / 100;
        PressedYOffset = (BtnActive.Height * 3) / 100;
        Size = BtnActive.Size;
        ScaleButtonToImage = false;
        UseClipping = false;

        InactiveTextColor = Color.Gray;
        }

    private void InitializeComponent()
        {
        Init();
        }
    }
}
