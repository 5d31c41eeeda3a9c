/*
 * A round bitmap button whose look is chosen by number. Setting ButtonNumber to 1–9 loads that
 * number's active and pressed images, plus a common inactive image, from the GUI folder. It then
 * sizes the button to them and turns on clipping and transparency. These images belong to the
 * instance and are disposed with it; until a number is set, no images are assigned.
 */
using System.Windows.Forms;
using LorroMex.Helper;
using System.Drawing;
using System.ComponentModel;
using System.IO;

namespace GallaRen.Controls
{
public class CsStdRoundButton : GallaRenBmpButton
    {
    private int buttonNumber = 0;

    public CsStdRoundButton()
        {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
        }

    public int ButtonNumber
        {
        get
            {
            return buttonNumber;
            }
        set
            {
            // Values outside 1–9 are ignored, and the previous number and images stay.
            if (value > 0 && value < 10)
                {
                buttonNumber = value;
                SetButton(value);
                }
            }
        }


    public CsStdRoundButton(IContainer container)
        {
        container.Add(this);
        InitializeComponent();
        }

    protected override void Dispose(bool Dummy)
        {
        base.Dispose(Dummy);
        // The images are released after the base has been disposed, and the fields are then
        // cleared to null.
        DisposeImage(BtnActive);
        DisposeImage(BtnPressed);
        DisposeImage(BtnInactive);
        BtnActive = null;
        BtnPressed = null;
        BtnInactive = null;
        }

    private void DisposeImage(Image I)
        {
        if (I != null)
            I.Dispose();
        }

    private void SetButton(int Number)
        {
        try
            {
            UseClipping = true;
            InactiveTextColor = Color.Gray;
            HasTransparency = true;
            HasHole = true;
            Invalidate();
            // For example, Number 3 reads "RoundBtn3 (aktive).png". A missing file throws an
            // exception, which is logged, and the properties set before the failing load stay in
            // effect.
            BtnActive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "RoundBtn" + Number.ToString() + " (aktive).png"), false);
            BtnPressed = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "RoundBtn" + Number.ToString() + " (pressed).png"), false);
            BtnInactive = Image.FromFile(Path.Combine(FmGamePath.SystemControlGuiPath, "RoundBtn (inaktive).png"), false);
            Size = BtnActive.Size;
            ScaleButtonToImage = true;
            PercentXOffset = -4;
            PercentYOffset = -8;
            }
        catch (System.Exception e)
            {
            FmExceptionHandling.LogException(e, "Fehler beim Laden der Bilder!");
            }
        }

    private void InitializeComponent()
        {
        }
    }
}
