/*
 * Runs a timer-driven sprite animation inside a PictureBox that does all of its own painting.
 * InitInternal builds a back buffer and a background bitmap, both at the current client size. Each
 * timer tick calls Update, which animates the sprites, calls Render and restarts the timer. Render
 * composes the frame in the back buffer and copies it to the screen through a Graphics kept from
 * CreateGraphics, while OnPaint, OnResize and Refresh redraw everything through RenderAll.
 * StopAnimation sets requestStop, which forces full repaints and ends the tick loop. Render uses
 * viewGraphics and viewBackGraphics directly, so Init or a resize must have built them first; only
 * RenderAll builds them on demand.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using GallaRen.Caching;
using LorroMex.Helper;

namespace GallaRen.Controls
{
    public class CsAnimationView : PictureBox
    {
        /// <summary>
        /// Komplette Bildfläche neu ausgeben, wenn eine Änderung in der Gesamtgrafik vorliegt.
        /// (verhindert Flackern, falls es bei bestimmten Grafikkarten und Corel bzw. PhotoShop 
        ///  Probleme mit der Grafikberechnung gibt)
        /// </summary>
        private readonly bool completeBackgroundImageOutput = true;

        /// <summary>
        /// Graphics bound to the control's window. It is recreated on every successful InitInternal
        /// and lets Render and Refresh draw outside of OnPaint.
        /// </summary>
        private Graphics viewGraphics;
        /// <summary>
        /// Offscreen bitmap at client size. The background and the sprites are composed here, then
        /// copied to the screen in one step.
        /// </summary>
        private Image viewBackBuffer;
        /// <summary>
        /// Drawing surface of viewBackBuffer. It stays null until InitInternal first gets past its
        /// early returns, which RenderAll checks for.
        /// </summary>
        private Graphics viewBackGraphics;
        private CsSprite selectedSprite;
        /// <summary>
        /// The background stretched to client size, plus anything PaintBackgroundBitmap added.
        /// Sprites erase their areas from this image.
        /// </summary>
        private Image scaledBackgroundImage;
        /// <summary>
        /// Last pointer position of a drag. MoveSelected overwrites it on each call, so every move
        /// applies only the step since the previous one.
        /// </summary>
        private Point mouseDragStartPosition = new Point(0, 0);
        /// <summary>
        /// Set at the start of each frame in Update, so the time the frame took can be subtracted
        /// from the next timer interval.
        /// </summary>
        private DateTime lastRenderedTime;        // Letzte Neuberechung
        /// <summary>
        /// Starts true, so Update does nothing at first. Only InitInternal clears it, when the
        /// control sits on a form that is not minimized.
        /// </summary>
        private bool isPaused = true;
        /// <summary>
        /// Unscaled image passed to Init. It is kept so it can be stretched again after each
        /// resize, and FreeResources disposes it.
        /// </summary>
        private Image originalBackgroundImage;
        private Timer timerAnimation;
        /// <summary>
        /// Intervall, mit dem die Spritepositionen neu berechnet werden sollen. In Millisekunden.
        /// </summary>
        private readonly int timerAnimationInterval = 20;

        /// <summary>
        /// Update rewrites Interval on each frame that does not end in a stop, so an Interval set
        /// from outside lasts for one tick at most.
        /// </summary>
        public Timer TimerAnimation
        {
            get
            {
                return timerAnimation;
            }
        }
        /// <summary>
        /// Set by StopAnimation and cleared by StartAnimation. While it is set, Update returns
        /// without restarting the timer, and Render repaints every sprite regardless of
        /// RequestRendering.
        /// </summary>
        private bool requestStop;
        public bool RequestStop
        {
            get
            {
                return requestStop;
            }
        }

        /// <summary>
        /// Enthält die Sprites, welche animiert werden sollen.
        /// </summary>
        private readonly CsSpriteCollection sprites = new CsSpriteCollection();

        /// <summary>
        /// Zeit für den Bildaufbau graphischer Elemente soll schneller werden
        /// </summary>
        private readonly Caching.FmCache<CsSpriteImage, string> spriteImageCache = new FmCache<CsSpriteImage, string>();
        /// <summary>
        /// Zeitintensiv auszugebende Bitmaps.
        /// </summary>
        private readonly FmBitmapCache bitmapCache = new FmBitmapCache();

        public int ViewWidth
        {
            get
            {
                return this.ClientRectangle.Width;
            }
        }

        public int ViewHeight
        {
            get
            {
                return this.ClientRectangle.Height;
            }
        }

        /// <summary>
        /// Läuft die Animation?
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return timerAnimation.Enabled;
            }
        }

        /// <summary>
        /// Liefert true, wenn sich ein Sprite bewegt oder verändert. Damit ist ein neuer Frame
        /// erzeugt werden sollte.
        /// </summary>
        public bool RequestRendering { get; set; } = true;

        /// <summary>
        /// InitializeComponent runs first, so the timer exists before any other member touches it.
        /// The UserPaint and AllPaintingInWmPaint styles skip the separate background erase,
        /// leaving all drawing to OnPaint.
        /// </summary>
        public CsAnimationView()
        {
            InitializeComponent();

            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Disposing components also disposes the animation timer, because the timer was registered
        /// in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                bitmapCache.Dispose();
                spriteImageCache.Dispose();
                if (scaledBackgroundImage != null)
                    scaledBackgroundImage.Dispose();
                if (viewBackBuffer != null)
                    viewBackBuffer.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
        }

        /// <summary>
        /// The view takes over the image: FreeResources disposes it later. Invalidate queues an
        /// OnPaint, which draws the full frame.
        /// </summary>
        public void Init(Image backgroundImage)
        {
            this.originalBackgroundImage = backgroundImage;
            InitInternal();
            this.Invalidate();
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Creates the 20 ms timer. Its Tick event leads to Update, which drives each animation
        /// frame.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerAnimation =
                new System.Windows.Forms.Timer(this.components) { Interval = timerAnimationInterval };
            this.timerAnimation.Tick += new EventHandler(this.TimerAnimation_Tick);
        }


        /// <summary>
        /// Rebuilds every drawing surface at the current client size and disposes the previous
        /// ones. It returns early, keeping the old surfaces, when the form is minimized or the
        /// client area is empty. Example: an 800x600 client and a 1600x1200 background give an
        /// 800x600 back buffer and an 800x600 scaled background.
        /// </summary>
        public void InitInternal()
        {
            Form RootForm = FindForm();
            if (RootForm != null)
            {
                // A minimized form pauses the animation. A later InitInternal, such as the one
                // OnResize runs when the form is restored, resumes it.
                if (RootForm.WindowState == FormWindowState.Minimized)
                {
                    isPaused = true;
                    return;
                }
                else
                    isPaused = false;
            }

            // A Bitmap cannot have a zero width or height, so the surfaces are left as they are.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
            {
                return;
            }

            // Grafiken abfendig machen
            if (viewGraphics != null)
                viewGraphics.Dispose();
            // Bitmaps created from this Graphics below take on the screen's resolution.
            viewGraphics = CreateGraphics();

            if (viewBackBuffer != null)
                viewBackBuffer.Dispose();
            viewBackBuffer = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, viewGraphics);

            if (viewBackGraphics != null)
                viewBackGraphics.Dispose();
            viewBackGraphics = Graphics.FromImage(viewBackBuffer);

            if (scaledBackgroundImage != null)
                scaledBackgroundImage.Dispose();
            scaledBackgroundImage = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, viewGraphics);

            Graphics g = Graphics.FromImage(scaledBackgroundImage);
            if (originalBackgroundImage != null)
            {
                // Stretches the whole source rectangle onto the client rectangle, ignoring the
                // aspect ratio.
                g.DrawImage(originalBackgroundImage, this.ClientRectangle,
                    0, 0, originalBackgroundImage.Width, originalBackgroundImage.Height,
                    GraphicsUnit.Pixel);
            }
            else
            {
                // Brush in Hintergrundfarbe vorgeben:
                Brush backColourBrush = new SolidBrush(this.BackColor);
                // Without a background image, the scaled background becomes a plain BackColor
                // fill.
                g.FillRectangle(backColourBrush, this.ClientRectangle);
                backColourBrush.Dispose();
            }
            // Runs after the base fill, so anything drawn by an override becomes part of the image
            // that sprites erase back to.
            PaintBackgroundBitmap(g);
            g.Dispose();

            SetGraphicsMode(viewGraphics, false);

            SetGraphicsMode(viewBackGraphics, false);
        }

        /// <summary>
        /// Override hook for static content on the scaled background. It runs on every rebuild,
        /// including each resize, so an override must draw its content in full each time.
        /// </summary>
        protected virtual void PaintBackgroundBitmap(Graphics g)
        {

        }

        private void SetGraphicsMode(Graphics g, bool highQuality)
        {
            if (highQuality)
            {
                g.SetHighQuality();
            }
        }

        /// <summary>
        /// Disposes the drawing surfaces, the background passed to Init and every sprite, then
        /// empties the sprite list.
        /// </summary>
        public virtual void FreeResources()
        {
            if (viewGraphics != null)
                viewGraphics.Dispose();
            if (viewBackBuffer != null)
                viewBackBuffer.Dispose();
            if (viewBackGraphics != null)
                viewBackGraphics.Dispose();
            if (scaledBackgroundImage != null)
                scaledBackgroundImage.Dispose();
            if (originalBackgroundImage != null)
                originalBackgroundImage.Dispose();
            sprites.ClearAndFreeResources();
        }

        /// <summary>
        /// requestStop must be cleared before the timer starts, or the first Update would return at
        /// once. Ticks still do nothing while isPaused is set.
        /// </summary>
        public void StartAnimation()
        {
            requestStop = false;
            timerAnimation.Start();
        }

        /// <summary>
        /// Animation sofort beenden, bitte nur die Sprite.RequestStop nutzen, um die Animation ordentlich zu beenden!
        /// </summary>
        public void StopAnimation()
        {
            // Once a stop has been requested, further calls return without doing anything.
            if (requestStop)
                return;
            if (timerAnimation != null)
                timerAnimation.Stop();
            // Set before the final passes, so Render skips its RequestRendering check and every
            // sprite is flagged for repaint.
            requestStop = true;

            // letztmalige Bildberechnung und Ausgabe:
            sprites.Animate();
            // Each pass animates and moves every sprite once, then renders a frame with forced
            // repaint.
            Render();
            sprites.Animate();
            Render();
            // Queues an OnPaint, so the whole frame is drawn again through RenderAll.
            this.Invalidate();
        }

        public void DestroyAllSprites()
        {
            sprites.ClearAndFreeResources();
        }

        /// <summary>
        /// Matches only the exact runtime type, not subclasses. The list shrinks only later, when
        /// FreeDestroyedSprites removes the sprites whose RequestDestroy is set.
        /// </summary>
        public void Destroy(Type type)
        {
            sprites.Destroy(type);
        }

        /// <summary>
        /// Calls Init on every sprite, then queues a full repaint.
        /// </summary>
        public void Reset()
        {
            sprites.ResetSprites();
            this.Invalidate();
        }

        /// <summary>
        /// Duplicates are ignored, because the collection's Add checks Contains first.
        /// </summary>
        public void AddSprite(CsSprite sprite)
        {
            sprites.Add(sprite);
        }

        /// <summary>
        /// The result includes subclasses of T and keeps paint order.
        /// </summary>
        public System.Collections.Generic.List<T> FindAllSprites<T>() where T : CsSprite
        {
            return sprites.FindAll<T>();
        }


        public CsSpriteImage GetCachedSpriteImage(string key)
        {
            return spriteImageCache.GetValue(key);
        }

        /// <summary>
        /// Setzt ein Bild in den Cache
        /// </summary>
        /// <param name="key">eindeutiger Schlüssel, worüber das Bild in den Cache gelegt werden kann</param>
        /// <param name="image">das Bild, welches im Sprint verwendet wird</param>
        public void AddSpriteImageToCache(string key, CsSpriteImage image)
        {
            spriteImageCache.SetValue(key, image);
        }

        public void ClearSpriteCache()
        {
            spriteImageCache.Clear(true);
        }

        /// <summary>
        /// Stellt die Ausgabekompatible Bitmap für die Ausgabe bereit
        /// </summary>
        /// <param name="path">Verzeichnis der Datei</param>
        public Bitmap GetCachedBitmap(string path)
        {
            return bitmapCache.GetCachedBitmap(path, this);
        }

        /// <summary>
        /// Lädt die in dem Verzeichnis Bilder so vor, dass bei der Ausgabe das Bild nicht in der Anwendung 
        /// konvertiert werden muss.
        /// (also bevor die Animation so die Bilder konvertiert werden können) 
        /// </summary>
        /// <param name="directory">Quellpfad</param>
        /// <param name="pattern">Muster, z.B. "*.jpg", "a*.png"</param>
        public void PrefetchBitmaps(string directory, string pattern)
        {
            bitmapCache.PrefetchBitmaps(directory, pattern, this);
        }

        /// <summary>
        /// Copies the prepared background onto the back buffer at 0,0, covering the previous frame.
        /// It falls back to a BackColor fill while no background exists yet.
        /// </summary>
        private void PaintBackgroundImage()
        {
            if (scaledBackgroundImage != null)
            {
                viewBackGraphics.DrawImageUnscaled(scaledBackgroundImage, 0, 0,
                   scaledBackgroundImage.Width, scaledBackgroundImage.Height);
            }
            else
            {
                Brush Brush = new SolidBrush(this.BackColor);
                viewBackGraphics.FillRectangle(Brush, 0, 0, ViewWidth, ViewHeight);
                Brush.Dispose();
            }
        }

        /// <summary>
        /// Redraws the whole frame: background first, then every sprite with forced repaint, then
        /// the back buffer stretched onto the given Graphics. OnPaint, OnResize and Refresh all use
        /// it.
        /// </summary>
        protected void RenderAll(Graphics clip, Rectangle area)
        {
            if (viewBackGraphics == null)
                InitInternal();
            PaintBackgroundImage();
            if (sprites != null)
                sprites.PaintAll(viewBackGraphics, true);
            clip.DrawImage(viewBackBuffer, this.ClientRectangle);
        }

        /// <summary>
        /// Draws one incremental frame. First, repaint flags are spread to sprites that overlap
        /// areas being redrawn or erased. Next, the old and new sprite areas are erased from the
        /// scaled background. Then the flagged sprites are painted and the buffer goes to the
        /// screen. The flags must be adjusted before erasing, so that a sprite partly covered by an
        /// erased area is drawn again.
        /// </summary>
        public void Render()
        {
            if (!RequestRendering && !requestStop)
                return;

            sprites.AdjustRepaintFlag(requestStop);
            sprites.DeleteSpriteBackground(viewBackGraphics, scaledBackgroundImage, requestStop);

            sprites.PaintAll(viewBackGraphics, requestStop);

            if (completeBackgroundImageOutput)
            {
                // alle Bild auf einmal ausgeben
                try
                {
                    // Copies the whole back buffer in one call, not just the changed areas.
                    this.viewGraphics.DrawImage(viewBackBuffer, this.ClientRectangle);
                }
                catch (Exception ex)
                {
                    // The exception is logged and then rethrown, so it still reaches the caller.
                    FmExceptionHandling.LogException(ex, "Fehler4: Komplettausgabe des Hintergrunds: ");
                    throw;
                }
            }
            else
            {
                // nur veränderte Teile ausgeben
                sprites.CopyChangedSpriteArea(this.viewGraphics, viewBackBuffer, requestStop);
            }

            // Runs after the paint and copy steps have finished iterating, so the list does not
            // change while they walk it.
            sprites.FreeDestroyedSprites();
            RequestRendering = false;
        }

        /// <summary>
        /// Stores the hit in selectedSprite, or null when nothing is hit, for PutSelectedOnTop and
        /// MoveSelected to use.
        /// </summary>
        public bool GetSelected(int x, int y)
        {
            selectedSprite = sprites.GetSelected(x, y);
            if (selectedSprite != null)
                return true;
            return false;
        }

        public void PutSelectedOnTop()
        {
            sprites.PutOnTop(selectedSprite);
        }

        /// <summary>
        /// Zeichnet das anzugebende Sprite nach oben, so dass es überall da zu sehen ist, wo es in die 
        /// Ebene eintaucht.
        /// </summary>
        /// <param name="sprite">Das Sprite, welches obenauf gezeichnet werden soll.</param>
        public void PutOnTop(CsSprite sprite)
        {
            sprites.PutOnTop(sprite);
        }

        /// <summary>
        /// Records the start point, hit-tests it, and moves the hit sprite to the end of the list.
        /// It then paints last within its layer and is the first one found by hit tests.
        /// </summary>
        public void StartMouseDrag(int x, int y)
        {
            this.mouseDragStartPosition = new Point(x, y);
            this.GetSelected(x, y);
            PutSelectedOnTop();
        }

        /// <summary>
        /// Moves the sprite by the step since the last call and needs a sprite hit by
        /// StartMouseDrag. Example: start (100,50), call with (104,47): the step is (4,-3), a
        /// sprite at (10,10) moves to (14,7), and the start becomes (104,47).
        /// </summary>
        public void MoveSelected(int x, int y)
        {
            Point Diff = new Point(x - mouseDragStartPosition.X, y - mouseDragStartPosition.Y);
            mouseDragStartPosition = new Point(x, y);
            selectedSprite.ChangePosition(selectedSprite.Position.X + Diff.X, selectedSprite.Position.Y + Diff.Y);
        }

        /// <summary>
        /// base.OnPaint is not called, so the PictureBox does not draw its own Image and handlers
        /// of the Paint event are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            RenderAll(pe.Graphics, pe.ClipRectangle);
        }

        /// <summary>
        /// Rebuilds the surfaces at the new size, lets visible sprites reposition, then redraws at
        /// once through viewGraphics. That redraw is skipped if the surfaces were never built.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            InitInternal();
            if (viewGraphics != null)
            {
                sprites.OnResize();
                RenderAll(viewGraphics, this.ClientRectangle);
            }
        }

        /// <summary>
        /// The sprite's click handling runs before the base class raises MouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (GetSelected(e.X, e.Y))
            {
                OnSpriteClick(selectedSprite);
            }
            base.OnMouseDown(e);
        }

        public virtual void OnSpriteClick(CsSprite Sprite)
        {
            Sprite.OnClick();
        }

        /// <summary>
        /// Each tick runs one frame through Update.
        /// </summary>
        private void TimerAnimation_Tick(System.Object sender, System.EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Draws the full frame right away through viewGraphics instead of waiting for a paint
        /// message. It does nothing until InitInternal has created viewGraphics.
        /// </summary>
        public void Refresh()
        {
            if (viewGraphics != null)
                RenderAll(viewGraphics, this.ClientRectangle);
        }

        /// <summary>
        /// The timer is stopped while a frame is computed, so slow frames cannot pile up ticks. It
        /// is then restarted with 20 ms minus the time the frame took. Example: a 15 ms frame gives
        /// 5 ms, and a 30 ms frame gives -10, which is clamped to 1.
        /// </summary>
        public new void Update()
        {

            // While paused, the timer keeps running, so Update is tried again on each tick.
            if (this.isPaused)
                return;

            timerAnimation.Stop();

            // After a stop request, the timer stays stopped.
            if (requestStop)
                return;

            lastRenderedTime = System.DateTime.Now;
            sprites.Animate();
            Render();

            // falls die Animation nicht per StopAnimation beendet wurde
            if (!requestStop)
            {
                // setzt das Interval neu, falls die Verarbeitung ein einem Frame ein großer Zeitaufwand benötigt
                int Time = timerAnimationInterval - (int)(System.DateTime.Now - lastRenderedTime).TotalMilliseconds;
                // Timer.Interval must be greater than zero, so the value is clamped to at least 1
                // ms.
                if (Time < 1)
                    Time = 1;
                timerAnimation.Interval = Time;
                timerAnimation.Start();
            }
        }
    }
}
