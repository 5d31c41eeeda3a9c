/*
 * Draws a button from one image per state (normal, hover, pressed, disabled) and lays its text
 * over the image, optionally resized to fit. GetButtonImage picks the image from Enabled, mouse
 * position, focus and pressed state. PaintButton draws that image, optionally trims the control's
 * Region to it, and PaintText places the text in the area left after offsets and strips. Most
 * setters and state events call the private Invalidate, which also drops the cached font fit and
 * clipping region so the next paint recomputes them. Presses within 250 ms of the previous one are
 * ignored, and arrow keys and Return are kept from dialog-key handling unless keyboard control is
 * allowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorroMex.Helper;
using System.Threading;
using Cs = System.ComponentModel;
using GallaRen.Data;

namespace GallaRen.Controls
{
    public class GallaRenBmpButton : Button
    {
        /// <summary>
        /// Cleared by Invalidate; while it is false and UseClipping is on, the next paint rebuilds
        /// the image copy and the Region.
        /// </summary>
        private bool isClippingRegionComputed = false;
        /// <summary>
        /// Last image chosen by GetButtonImage; it is compared by reference to detect a state
        /// change.
        /// </summary>
        private Image outputImage = null;
        /// <summary>
        /// The image actually drawn: either the chosen state image itself or the copy made for
        /// clipping.
        /// </summary>
        private Image scaledOutputImage = null;
        /// <summary>
        /// Keeps the last clipping copy so it can be disposed when the next one is made; the state
        /// images are never disposed here.
        /// </summary>
        private Image imageToDispose = null;
        private bool isPressed = false;
        /// <summary>
        /// With a resize mode, the fitted font is cached here until isFontSizeAdjusted is cleared
        /// by Invalidate or a text change.
        /// </summary>
        private Font renderFont = null;
        private bool isFontSizeAdjusted = false;
        /// <summary>
        /// Das letze Auftreten eines Klick-Ereignisses
        /// ... wird benötigt, um ein "schlagartiges" Klicken zu verhindern
        /// </summary>
        private DateTime lastClick = DateTime.MinValue;
        /// <summary>
        /// Die Zeit muss verstreichen, bevor wieder ein Klick ausgelöst wird
        /// ... wird benötigt, um ein "schlagartiges" Klicken zu verhindern
        /// </summary>
        private TimeSpan minClickDistance = new TimeSpan(0, 0, 0, 0, 250);
        /// <summary>
        /// None uses Font unchanged, and ShrinkAndGrow allows the fit to enlarge as well as shrink;
        /// any other value is passed to AdjustFontToFitText with shrinkAndGrow false.
        /// </summary>
        private EsFontResizeMode fontResizeMode = EsFontResizeMode.None;
        private bool allowKeyboadControl = false;
        /// <summary>
        /// Percent of Width and Height removed from the right and bottom of the text area.
        /// </summary>
        private int percentWidthStripping = 0;
        private int percentHeightStripping = 0;
        private bool drawtextRect = false;
        private bool scaleButtonToImage = false;
        /// <summary>
        /// Passed to CsClippingRegion.Create when the Region is built.
        /// </summary>
        private bool hasHole = true;
        private bool hasTransparency = false;
        private bool useClipping = false;
        private Color transparentColor = Color.Transparent;
        private bool highRenderQuality = true;

        /// <summary>
        /// das Bild für einen unkopllizierten Btn
        /// </summary>
        private Image btnActive = null;
        /// <summary>
        /// das Bild für einen betätigsbaren Btn wenn die Maus drüber schwebt
        /// </summary>
        private Image btnHover = null;
        /// <summary>
        /// das Bild für einen Gedrückten Btn beim clicken
        /// </summary>
        private Image btnPressed = null;
        /// <summary>
        /// das Bild für einen deaktyvierten Btn
        /// </summary>
        private Image btnInactive = null;
        /// <summary>
        /// Text offsets in percent of the control size, added to the pressed pixel offset.
        /// </summary>
        private int percentXOffset = 0;
        private int percentYOffset = 0;
        /// <summary>
        /// Pixel shift of the text while the button is pressed; InitMembers sets 2.
        /// </summary>
        private int pressedXOffset = 0;
        private int pressedYOffset = 0;
        /// <summary>
        /// Taken from ForeColor in InitMembers, so a later ForeColor change does not affect it.
        /// </summary>
        private Color inactiveTextColor;
        private bool transparencyOverOtherControls = false;
        public GallaRenBmpButton()
        {
            InitializeComponent();
            InitMembers();
        }
        public GallaRenBmpButton(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            InitMembers();
        }
        private void InitMembers()
        {

            // Going through the setter also sets the transparent-back-color style and makes
            // BackColor transparent.
            this.UseClipping = false;
            this.isFontSizeAdjusted = false;
            this.hasHole = true;
            this.isClippingRegionComputed = false;
            this.transparentColor = Color.Transparent;
            // Defaults ...
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.pressedXOffset = 2;
            this.pressedYOffset = 2;
            this.percentXOffset = 0;
            this.percentYOffset = 0;
            this.inactiveTextColor = this.ForeColor;
        }

        /// <summary>
        /// set from MDI-form if the btns sollten not react to keys
        /// </summary>
        [Cs.DefaultValue(false)]
        public bool AllowKeyboadControl
        {
            get { return allowKeyboadControl; }
            set { allowKeyboadControl = value; }
        }

        [Cs.Browsable(false)]
        public bool IsMouseInside
        {
            get
            {
                // True when the cursor is over the client area, or, if keyboard control is
                // allowed, when the button has focus, so a focused button shows its hover image.
                return this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)) || (this.Focused && allowKeyboadControl);
            }
        }

        public bool IsButtonPressed
        {
            // A press on a disabled button does not count.
            get { return (this.Enabled && isPressed); }
        }

        /// <summary>
        /// Schrift-Anpassung
        /// </summary>
        [Cs.DefaultValue(typeof(EsFontResizeMode), "None")]
        public EsFontResizeMode FontResizeMode
            {
                get { return fontResizeMode; }
                set { fontResizeMode = value; Invalidate(); }
            }
        [Cs.Description("Abzug von der verfügbaren Textbreite (in %)")]
        [Cs.DefaultValue(0)]
        public int PercentWidthStripping
        {
            get { return percentWidthStripping; }
            set { percentWidthStripping = value; Invalidate(); }
        }
        [Cs.Description("Abzug von der verfügbaren Texthöhe (in %)")]
        [Cs.DefaultValue(0)]
        public int PercentHeightStripping
        {
            get { return percentHeightStripping; }
            set { percentHeightStripping = value; Invalidate(); }
        }
        [Cs.Description("Für DEBUG-Zwecke den Tetausgabebereich umranden")]
        [Cs.DefaultValue(false)]
        public bool DrawtextRect
        {
            get { return drawtextRect; }
            set { drawtextRect = value; Invalidate(); }
        }
        [Cs.DefaultValue(true)]
        public bool HighRenderQuality
        {
            get { return highRenderQuality; }
            set { highRenderQuality = value; Invalidate(); }
        }

        [Cs.Description("Transparent und liegt über andeen Controls? In OnPaintBackground() alle anderen Controls zeichnen.")]
        [Cs.DefaultValue(false)]
        public bool TransparencyOverOtherControls
        {
            get { return transparencyOverOtherControls; }
            set
            {
                this.transparencyOverOtherControls = value;
                // Setting this to either value also sets hasTransparency, so PaintButton paints
                // the background even when clipping is on.
                hasTransparency = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Größe entsprechend des jeweiligen Bildchens festlegen
        /// </summary>
        protected bool ScaleButtonToImage
            {
            get { return scaleButtonToImage; }
            set
            {
                scaleButtonToImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Loch in der Region?
        /// </summary>
        protected bool HasHole
        {
            get { return hasHole; }
            set
            {
                hasHole = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Transparente Verstrickungen?
        /// </summary>
        protected bool HasTransparency
        {
            get { return hasTransparency; }
            set
            {
                hasTransparency = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Diese Eigenschaft legt fest, ob den Button eine nicht-rechteckige
        /// Region macht. Wird im Set auch ein neues Button-Bild angehangen
        /// erfolgt ein Invalidate (); was bedeutet, daß das Bild neu erzeugt wird.
        /// </summary>
        protected bool UseClipping
        {
            get { return useClipping; }
            set
            {
                this.useClipping = value;
                if (value == false)
                {
                    this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                    this.BackColor = Color.Transparent;
                }
                else
                {
                    this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
                    this.BackColor = Color.White;
                }

                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;

                Invalidate();
            }
        }

        /// <summary>
        /// Diese Funktion legt die "Durchsichtigen" Farben fest ...
        /// </summary>
        protected Color TransparentColor
        {
            get { return transparentColor; }
            set { transparentColor = value; }
        }


        [System.ComponentModel.Description("Grafik für aktiven Button"), System.ComponentModel.Category("Grafiken")]
        protected Image BtnActive
        {
            get { return btnActive; }
            set { btnActive = value; }
        }

        [System.ComponentModel.Description("Grafik für aktivierten Button (Hover)"), System.ComponentModel.Category("Grafiken")]
        protected Image BtnHover
        {
            get { return btnHover; }
            set { btnHover = value; }
        }

        [System.ComponentModel.Description("Grafik für gedrückten Button"), System.ComponentModel.Category("Grafiken")]
        protected Image BtnPressed
        {
            get { return btnPressed; }
            set { btnPressed = value; }
        }

        [System.ComponentModel.Description("Grafik für inaktiven Button"), System.ComponentModel.Category("Grafiken")]
        protected Image BtnInactive
        {
            get { return btnInactive; }
            set { btnInactive = value; Invalidate(); }
        }

        protected int PercentXOffset
        {
            get { return percentXOffset; }
            set { percentXOffset = value; Invalidate(); }
        }

        protected int PercentYOffset
        {
            get { return percentYOffset; }
            set { percentYOffset = value; Invalidate(); }
        }

        protected int PressedXOffset
        {
            get { return pressedXOffset; }
            set { pressedXOffset = value; Invalidate(); }
        }
        protected int PressedYOffset
        {
            get { return pressedYOffset; }
            set { pressedYOffset = value; Invalidate(); }
        }

        protected Color InactiveTextColor
        {
            get { return inactiveTextColor; }
            set { inactiveTextColor = value; }
        }

        #region methods
        private void InitializeComponent()
        {

        }

        /// <summary>
        /// Setzt Schriftanpassung und Clipping-Region zurück und zeichnet neu
        /// </summary>
        private void Invalidate()
        {
            // Being private, this hides the base method only inside this class; calls from outside
            // reach Control.Invalidate and keep the cached font fit and region.
            this.isFontSizeAdjusted = false;
            this.isClippingRegionComputed = false;
            base.Invalidate();
        }

        /// <summary>
        /// Setzt das das entsprechende Bild in die Klassenvariable
        /// </summary>
        /// <param name="e"></param>
        private void PaintButton(PaintEventArgs e)
        {
            int XStrOffset = 0;
            int YStrOffset = 0;

            Image newButtonImg = this.GetButtonImage();
            // The pressed offsets apply only to the text; the image itself is not shifted.
            if (this.IsButtonPressed)
            {
                XStrOffset = this.pressedXOffset;
                YStrOffset = this.pressedYOffset;
            }

            // A new state image replaces the drawn image directly; the clipping copy is rebuilt
            // later only if isClippingRegionComputed has been cleared.
            if (this.outputImage != newButtonImg)
            {
                this.outputImage = newButtonImg;
                this.scaledOutputImage = this.outputImage;
            }

            // Button-Size-Change ...
            if (scaleButtonToImage && ((this.Width != outputImage.Width) || (this.Height != outputImage.Height)))
            {
                // Changing the size here means this paint draws nothing: the size change raises
                // OnResize, which invalidates, and the next paint draws at the new size.
                this.Width = outputImage.Width;
                this.Height = outputImage.Height;
            }

            // eigentlich reichen Width+Height ...
            else
            {
                if (HighRenderQuality)
                    e.Graphics.SetHighQuality();

                // Fenster immer in der richtigen Grösse ausgeben
                if (this.useClipping)
                {
                    if (!this.isClippingRegionComputed)
                    {
                        // Done once per invalidation: a copy is made through CsBitmapHelper with
                        // resizeImage false, the previous copy is disposed, and the Region is
                        // built from the copy with transparentColor and hasHole.
                        this.isClippingRegionComputed = true;
                        this.scaledOutputImage = CsBitmapHelper.CreateCompatibleBitmap(this, outputImage, HighRenderQuality, resizeImage: false);
                        if (imageToDispose != null)
                            imageToDispose.Dispose();
                        imageToDispose = scaledOutputImage;
                        this.Region = CsClippingRegion.Create(this, scaledOutputImage, this.transparentColor, this.hasHole);
                    }
                }
                else
                {
                    // Without clipping the control stays rectangular.
                    this.Region = null;
                }

                // Background painten
                if (this.useClipping == false || this.hasTransparency)
                    this.OnPaintBackground(e);

                // Dann am Stück den Button zeichnen
                e.Graphics.DrawImage(this.scaledOutputImage, this.ClientRectangle);

                // The text is drawn last, over the image, shifted by the pressed offset.
                this.PaintText(e.Graphics, XStrOffset, YStrOffset);
            }
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (TransparencyOverOtherControls)
            {
                CsPaintOverlappingControlsInBackground.Run(this, e);
            }
        }

        /// <summary>
        /// Text ausgeben ...
        /// </summary>
        private void PaintText(Graphics g, int XStrOffset, int YStrOffset)
        {
            // A literal backslash followed by n in Text becomes a real line break.
            string strBtnText = this.Text.Replace("\\n", "\n");
            Color strBtnColor;
            if (this.Enabled)
                strBtnColor = this.ForeColor;
            else
                strBtnColor = this.inactiveTextColor;

            // Example: Width 120, percentXOffset 10 and pressed offset 2 give 2 + 120*10/100 = 14
            // pixels; integer division truncates.
            XStrOffset = XStrOffset + ((this.Width * this.percentXOffset) / 100);
            YStrOffset = YStrOffset + ((this.Height * this.percentYOffset) / 100);
            // Strips shrink the area from the right and bottom only; for example, Width 120 with a
            // 5 percent strip removes 6 pixels.
            int stripWidth = (Width * percentWidthStripping) / 100;
            int stripHeight = (Height * percentHeightStripping) / 100;

            // Linker Offset gibts nich
            SizeF maxStringSize = (SizeF)CsControlPainter.GetTextSize(strBtnText, this.Font);
            // A negative offset moves the rectangle left or up without widening it, because only
            // positive offsets are subtracted from the size.
            Rectangle textInBtn = new Rectangle(this.ClientRectangle.X + XStrOffset,
                this.ClientRectangle.Y + YStrOffset,
                this.ClientRectangle.Width - System.Math.Max(0, XStrOffset) - stripWidth,
                this.ClientRectangle.Height - System.Math.Max(0, YStrOffset) - stripHeight);

            if (DrawtextRect)
                g.DrawRectangle(Pens.Pink, textInBtn);

            if (this.fontResizeMode == EsFontResizeMode.None)
                this.renderFont = this.Font;
            else
            {
                // The fit runs once per invalidation or text change, and later paints reuse the
                // result.
                if (renderFont == null || isFontSizeAdjusted == false)
                {
                    bool shrinkAndGrow = fontResizeMode == EsFontResizeMode.ShrinkAndGrow;
                    
                    bool textMultilined = strBtnText.IndexOf("\n") >= 0;
                    Rectangle inflated = textInBtn;
                    // Leaves 2 pixels of margin on the left and right for the fit; drawing still
                    // uses the full textInBtn.
                    inflated.Inflate(-2, 0);
                    renderFont = CsControlPainter.AdjustFontToFitText(inflated, strBtnText, this.Font, shrinkAndGrow, textMultilined);
                    isFontSizeAdjusted = true;
                }
            }
            CsControlPainter.PaintText(g, textInBtn, strBtnText, renderFont, strBtnColor, TextAlign);
        }
        protected override bool IsInputKey(Keys keyData)
        {
            // Reporting these keys as input keys gives them to this control's own key handling
            // instead of dialog-key processing; when keyboard control is allowed, the base rule
            // applies.
            if (!allowKeyboadControl && 
                (keyData == Keys.Up
                || keyData == Keys.Down
                || keyData == Keys.Left
                || keyData == Keys.Right
                || keyData == Keys.Return))
                return true;

            return base.IsInputKey(keyData);

        }
        protected virtual Image GetButtonImage()
        {
            // Priority is disabled image first, then pressed over hover over normal; a missing
            // image for the chosen state falls back to btnActive.
            Image newBtnImg = btnActive;
            if (!this.Enabled)
                newBtnImg = btnInactive;
            else
            {
                if (IsMouseInside)
                    newBtnImg = btnHover;
                if (IsButtonPressed)
                    newBtnImg = btnPressed;
            }

            if (newBtnImg == null)
                newBtnImg = btnActive;
            return newBtnImg;
        }
        /// <summary>
        /// Shows the pressed look without a mouse; it does not raise Click.
        /// </summary>
        public void Press(bool down)
        {
            this.isPressed = down;
            Invalidate();
        }
        #endregion methods



        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a normal image the standard Button painting is used.
            if (btnActive == null)
                base.OnPaint(e);
            else
                PaintButton(e);
        }
        protected override void OnResize(EventArgs e)
        {
            // Nothing happens before an image has been painted; with ScaleButtonToImage the size
            // snaps back to the current image.
            if (this.outputImage == null)
                return;

            if (scaleButtonToImage)
            {
                this.Width = outputImage.Width;
                this.Height = outputImage.Height;
            }
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The font fit depends on the text, so it is recomputed at the next paint.
            this.isFontSizeAdjusted = false;
            base.OnTextChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // A rejected press leaves the button unpressed and skips the base handling.
            if (!this.ClickIsInTime())
                return;

            this.isPressed = true;
            // base.OnMouseDown ist für das Capture Befehl
            this.Capture = true;

            base.OnMouseDown(mevent);
            Invalidate();
        }
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // The pressed state is cleared before the base handling runs.
            this.isPressed = false;
            Invalidate();
            base.OnMouseUp(mevent);
            this.Capture = false;
        }


        protected override void OnClick(EventArgs e)
        {
            this.HandleClick(e);
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            // Double clicks go through HandleClick, which raises base.OnClick, so Click handlers
            // see them too.
            this.HandleClick(e);
        }

        private void HandleClick(EventArgs e)
        {
            CsApplicationConfig config = CsApplicationConfig.Data;
            // When the configuration has PlayButtonClick set, the UI thread is blocked for 50 ms
            // before Click is raised.
            if (config != null && config.PlayButtonClick)
            {
                Thread.Sleep(50);
            }
            base.OnClick(e);
            Invalidate();
        }

        /// <summary>
        /// Wenn der Button gedrückt wurde, muß er auch wieder los gelassen werden
        /// und eine bestimmt Zeit verstreichen, bevor er wieder gedrückt werden kann
        /// </summary>
        /// <returns></returns>
        private bool ClickIsInTime()
        {
            // lastClick is updated even for rejected presses, so presses every 200 ms are rejected
            // after the first, because each one is only 200 ms after the one before.
            bool isInTime = (DateTime.Now - lastClick) >= this.minClickDistance;
            this.lastClick = DateTime.Now;
            return isInTime;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Enabled, mouse and focus changes can each switch the state image, so these overrides
            // repaint through the private Invalidate.
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // When keyboard control is off, a Space key-down is not passed to the base handler.
            if (allowKeyboadControl == false && e.KeyData == Keys.Space)
                return;
            base.OnKeyDown(e);
        }
    }
}
