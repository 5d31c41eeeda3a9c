using System;
using System.Drawing;

namespace GallaRen.Controls
{
    /// <summary>
    /// Bewegtes Bild in einer CsAnimationView. Der Konstruktor meldet das Sprite bei der View an;
    /// die View ruft je Bild Animate() und Move() auf und zeichnet über CsSpriteCollection.
    /// Bewegungsregeln: Position in Pixeln, Speed in Pixeln pro Sekunde, Beschleunigungen
    /// (ChangeSpeedUp..., Argument a von ChangeSpeed/ChangeSpeedX) in Pixeln pro Sekunde². Nach
    /// jedem Move wird SetNewPositionWhenOutOfBorder mit der aktuellen Geschwindigkeit aufgerufen.
    /// </summary>
    public class CsSprite : IDisposable
    {
        /// <summary>
        /// Längster Zeitschritt eines Move in Sekunden, damit eine Pause keinen Sprung macht.
        /// </summary>
        private const float maxTimeStep = 0.1f;

        private CsAnimationView view;
        private CsSpriteImage spriteImage;
        private int frame;
        private PointF position = new PointF(0, 0);
        private PointF speed = new PointF(0, 0);
        /// <summary>
        /// Konstante Beschleunigung je Achse (ChangeSpeedUp...)
        /// </summary>
        private PointF speedUp = new PointF(0, 0);
        /// <summary>
        /// Zielgeschwindigkeit je Achse, die mit targetAcceleration erreicht wird (ChangeSpeed mit a > 0)
        /// </summary>
        private float? targetSpeedX;
        private float? targetSpeedY;
        private float targetAcceleration;
        private DateTime lastMoveTime = DateTime.MinValue;
        private DateTime lastFrameTime = DateTime.MinValue;
        private bool visible = true;
        private bool disposed;
        /// <summary>
        /// Fläche, an der das Sprite zuletzt gezeichnet wurde
        /// </summary>
        private RectangleF paintedRect = RectangleF.Empty;
        /// <summary>
        /// Fläche, die im letzten Render-Durchgang verändert wurde (für CopyChangedSpriteArea)
        /// </summary>
        private RectangleF changedRect = RectangleF.Empty;
        /// <summary>
        /// Größe der View bei der letzten Positionierung (für SetPositionAfterViewResize)
        /// </summary>
        private Size viewSizeAtPosition = Size.Empty;

        /// <summary>
        /// Ausschnitt des aktuellen Frames in SpriteImage
        /// </summary>
        protected Rectangle sourceRect = Rectangle.Empty;

        /// <summary>
        /// Frames werden mit AnimationFPS durchlaufen
        /// </summary>
        protected bool animated;

        #region Properties
        public CsAnimationView View
        {
            get { return view; }
        }

        public CsSpriteImage SpriteImage
        {
            get { return spriteImage; }
            set
            {
                spriteImage = value;
                Frame = frame;
            }
        }

        /// <summary>
        /// Index des angezeigten Bildes in SpriteImage, zeilenweise gezählt.
        /// </summary>
        public int Frame
        {
            get { return frame; }
            set
            {
                frame = value;
                if (spriteImage != null && spriteImage.ImageRowColumns.X > 0)
                {
                    Size single = spriteImage.SingleImageSize;
                    sourceRect = new Rectangle((frame % spriteImage.ImageRowColumns.X) * single.Width,
                        (frame / spriteImage.ImageRowColumns.X) * single.Height, single.Width, single.Height);
                }
                else
                    sourceRect = Rectangle.Empty;
                RequestDeleteBeforeRepaint = true;
                RequestRenderingOfView();
            }
        }

        /// <summary>
        /// Größe eines Frames
        /// </summary>
        public Size Size
        {
            get { return spriteImage != null ? spriteImage.SingleImageSize : Size.Empty; }
        }

        public PointF Position
        {
            get { return position; }
        }

        /// <summary>
        /// Geschwindigkeit in Pixeln pro Sekunde
        /// </summary>
        public PointF Speed
        {
            get { return speed; }
        }

        /// <summary>
        /// Untere Grenze der Geschwindigkeit je Achse, solange auf der Achse eine Beschleunigung wirkt.
        /// </summary>
        public Point SpeedMin { get; set; } = new Point(-1000, -1000);

        /// <summary>
        /// Obere Grenze der Geschwindigkeit je Achse, solange auf der Achse eine Beschleunigung wirkt.
        /// </summary>
        public Point SpeedMax { get; set; } = new Point(1000, 1000);

        /// <summary>
        /// Zeichenebene 0 (unten) bis CsSpriteCollection.GrößteEbene (oben)
        /// </summary>
        public int Ebene { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                visible = value;
                if (visible)
                    RequestRepaint = true;
                else
                    RequestDeleteOldPosition = true;
                RequestRenderingOfView();
            }
        }

        /// <summary>
        /// Nicht gerundete Positionen zeichnen (weiche Bewegung); sonst auf ganze Pixel gerundet.
        /// </summary>
        public bool UseFloatPositions { get; set; }

        /// <summary>
        /// Sprite beim Anhalten der Animation (CsAnimationView.StopAnimation) entfernen
        /// </summary>
        public bool DestroyOnStop { get; set; }

        /// <summary>
        /// SpriteImage mit dem Sprite freigeben
        /// </summary>
        public bool DeleteSpriteImageOnDispose { get; set; }

        /// <summary>
        /// Bilder pro Sekunde, mit denen die Frames durchlaufen werden, solange animated gesetzt ist
        /// </summary>
        public int AnimationFPS { get; set; } = 10;

        public bool RequestRepaint { get; set; }
        public bool RequestDeleteOldPosition { get; set; }
        public bool RequestDeleteBeforeRepaint { get; set; }
        public bool RequestDestroy { get; private set; }

        /// <summary>
        /// Zielfläche des Sprites in der View
        /// </summary>
        public RectangleF DestRect
        {
            get
            {
                Size size = Size;
                if (UseFloatPositions)
                    return new RectangleF(position.X, position.Y, size.Width, size.Height);
                return new RectangleF((float)Math.Round(position.X), (float)Math.Round(position.Y), size.Width, size.Height);
            }
        }

        /// <summary>
        /// Fläche der letzten Zeichnung, die vor dem Neuzeichnen gelöscht wird
        /// </summary>
        public RectangleF DeleteRect
        {
            get { return paintedRect; }
        }
        #endregion

        #region Constructors
        public CsSprite(CsAnimationView view)
        {
            this.view = view;
            view.AddSprite(this);
            RequestRepaint = true;
        }

        public CsSprite(CsSpriteImage spriteImage, CsAnimationView view)
            : this(view)
        {
            SpriteImage = spriteImage;
        }
        #endregion

        #region Initialisation
        /// <summary>
        /// Setzt die Bewegung zurück und ruft SetInitialPosition und SetInitialSpeed auf.
        /// </summary>
        public void Init()
        {
            speed = new PointF(0, 0);
            speedUp = new PointF(0, 0);
            targetSpeedX = null;
            targetSpeedY = null;
            lastMoveTime = DateTime.MinValue;
            SetInitialPosition();
            SetInitialSpeed();
            RequestRepaint = true;
            RequestRenderingOfView();
        }

        public virtual void SetInitialPosition()
        {
        }

        public virtual void SetInitialSpeed()
        {
        }

        /// <summary>
        /// Nach einer Größenänderung der View: Position im Verhältnis der Größen verschieben.
        /// </summary>
        public virtual void SetPositionAfterViewResize()
        {
            Size newSize = view.ClientRectangle.Size;
            if (viewSizeAtPosition.Width > 0 && viewSizeAtPosition.Height > 0 && newSize != viewSizeAtPosition)
                ChangePosition(position.X * newSize.Width / viewSizeAtPosition.Width,
                    position.Y * newSize.Height / viewSizeAtPosition.Height);
        }
        #endregion

        #region Motion
        public void ChangePosition(float x, float y)
        {
            position = new PointF(x, y);
            viewSizeAtPosition = view.ClientRectangle.Size;
            RequestDeleteOldPosition = true;
            RequestRepaint = true;
            RequestRenderingOfView();
        }

        /// <summary>
        /// Geschwindigkeit sofort setzen
        /// </summary>
        public void ChangeSpeed(float speedX, float speedY)
        {
            speed = new PointF(speedX, speedY);
            targetSpeedX = null;
            targetSpeedY = null;
        }

        /// <summary>
        /// Geschwindigkeit mit der Beschleunigung a (Pixel/s²) auf (speedX, speedY) bringen;
        /// a &lt;= 0 setzt sie sofort.
        /// </summary>
        public void ChangeSpeed(float a, float speedX, float speedY)
        {
            if (a <= 0)
            {
                ChangeSpeed(speedX, speedY);
                return;
            }
            targetAcceleration = a;
            targetSpeedX = speedX;
            targetSpeedY = speedY;
        }

        /// <summary>
        /// X-Geschwindigkeit mit der Beschleunigung a (Pixel/s²) auf speedX bringen; a &lt;= 0 setzt sie sofort.
        /// </summary>
        public void ChangeSpeedX(float a, float speedX)
        {
            if (a <= 0)
            {
                speed.X = speedX;
                targetSpeedX = null;
                return;
            }
            targetAcceleration = a;
            targetSpeedX = speedX;
        }

        /// <summary>
        /// Konstante Beschleunigung in Y-Richtung (Pixel/s², positiv nach unten)
        /// </summary>
        public void ChangeSpeedUpY(float speedUpY)
        {
            speedUp.Y = speedUpY;
        }

        /// <summary>
        /// Konstante Beschleunigung je Achse und die Grenzen, in denen sie die Geschwindigkeit hält
        /// </summary>
        public void ChangeSpeedUp(float speedUpX, float speedUpY, int minX, int minY, int maxX, int maxY)
        {
            speedUp = new PointF(speedUpX, speedUpY);
            SpeedMin = new Point(minX, minY);
            SpeedMax = new Point(maxX, maxY);
        }

        public float GetSpeedX()
        {
            return speed.X;
        }

        public float GetSpeedY()
        {
            return speed.Y;
        }

        /// <summary>
        /// Bewegt das Sprite um Geschwindigkeit × vergangene Zeit und prüft danach den Rand.
        /// Beim Anhalten der Animation (View.RequestStop) bleibt es stehen.
        /// </summary>
        public void Move()
        {
            if (RequestDestroy || view.RequestStop)
                return;

            DateTime now = DateTime.Now;
            float dt = lastMoveTime == DateTime.MinValue ? 0 : (float)(now - lastMoveTime).TotalSeconds;
            if (dt > maxTimeStep)
                dt = maxTimeStep;
            lastMoveTime = now;

            if (targetSpeedX.HasValue)
                speed.X = Approach(speed.X, targetSpeedX.Value, targetAcceleration * dt, ref targetSpeedX);
            if (targetSpeedY.HasValue)
                speed.Y = Approach(speed.Y, targetSpeedY.Value, targetAcceleration * dt, ref targetSpeedY);
            if (speedUp.X != 0)
                speed.X = Math.Max(SpeedMin.X, Math.Min(SpeedMax.X, speed.X + speedUp.X * dt));
            if (speedUp.Y != 0)
                speed.Y = Math.Max(SpeedMin.Y, Math.Min(SpeedMax.Y, speed.Y + speedUp.Y * dt));

            if (dt > 0 && (speed.X != 0 || speed.Y != 0))
                ChangePosition(position.X + speed.X * dt, position.Y + speed.Y * dt);

            SetNewPositionWhenOutOfBorder(speed.X, speed.Y);
        }

        /// <summary>
        /// Nähert value um höchstens step an target an; ist target erreicht, wird die Zielvorgabe gelöscht.
        /// </summary>
        private static float Approach(float value, float target, float step, ref float? targetField)
        {
            if (Math.Abs(target - value) <= step)
            {
                targetField = null;
                return target;
            }
            return value + Math.Sign(target - value) * step;
        }

        /// <summary>
        /// Nach jedem Move aufgerufen. Standard: hat das Sprite die View ganz verlassen und bewegt
        /// es sich weiter von ihr weg, beginnt es mit Init() an einer neuen Startposition.
        /// </summary>
        public virtual void SetNewPositionWhenOutOfBorder(float speedX, float speedY)
        {
            RectangleF dest = DestRect;
            Rectangle client = view.ClientRectangle;
            if ((dest.Right <= client.Left && speedX < 0) || (dest.Left >= client.Right && speedX > 0) ||
                (dest.Bottom <= client.Top && speedY < 0) || (dest.Top >= client.Bottom && speedY > 0))
                Init();
        }
        #endregion

        #region Animation
        /// <summary>
        /// Frame-Animation; beim Anhalten der View wird ein Sprite mit DestroyOnStop entfernt.
        /// </summary>
        public void Animate()
        {
            if (RequestDestroy)
                return;
            if (view.RequestStop)
            {
                if (DestroyOnStop)
                    Destroy();
                return;
            }
            if (!animated || spriteImage == null || spriteImage.NumberOfFrames < 2 || AnimationFPS <= 0)
                return;

            DateTime now = DateTime.Now;
            if (lastFrameTime == DateTime.MinValue)
                lastFrameTime = now;
            else if ((now - lastFrameTime).TotalMilliseconds >= 1000.0 / AnimationFPS)
            {
                lastFrameTime = now;
                Frame = (frame + 1) % spriteImage.NumberOfFrames;
            }
        }

        /// <summary>
        /// Frames ab jetzt mit AnimationFPS durchlaufen
        /// </summary>
        public void StartAnimation()
        {
            animated = true;
            lastFrameTime = DateTime.MinValue;
        }

        public virtual void OnClick()
        {
        }

        public bool IsSelected(int x, int y)
        {
            return visible && !RequestDestroy && DestRect.Contains(x, y);
        }

        /// <summary>
        /// Sprite entfernen: die Fläche wird im nächsten Render-Durchgang gelöscht, danach gibt die
        /// View das Sprite frei.
        /// </summary>
        public void Destroy()
        {
            RequestDestroy = true;
            RequestDeleteOldPosition = true;
            RequestRenderingOfView();
        }

        private void RequestRenderingOfView()
        {
            if (view != null)
                view.RequestRendering = true;
        }
        #endregion

        #region Painting
        /// <summary>
        /// Zeichnet den aktuellen Frame an DestRect.
        /// </summary>
        protected virtual void Paint(Graphics g)
        {
            if (spriteImage == null || spriteImage.SpriteImage == null || sourceRect.IsEmpty)
                return;
            if (UseFloatPositions)
                g.DrawImage(spriteImage.SpriteImage, DestRect, sourceRect, GraphicsUnit.Pixel);
            else
                g.DrawImage(spriteImage.SpriteImage, Rectangle.Round(DestRect), sourceRect, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Zeichnet das Sprite, wenn es eine Neuzeichnung angefordert hat oder forceRepaint gesetzt
        /// ist, und setzt die Anforderungen zurück. Liefert true: die Ebene kann weiter gezeichnet werden.
        /// </summary>
        public bool Paint(Graphics g, bool forceRepaint)
        {
            bool delete = RequestDeleteOldPosition;
            bool repaint = RequestRepaint || RequestDeleteBeforeRepaint || forceRepaint;
            RequestDeleteOldPosition = false;
            RequestRepaint = false;
            RequestDeleteBeforeRepaint = false;

            RectangleF changed = delete ? paintedRect : RectangleF.Empty;
            if (RequestDestroy || !visible)
            {
                paintedRect = RectangleF.Empty;
            }
            else if (repaint)
            {
                Paint(g);
                paintedRect = DestRect;
                changed = changed.IsEmpty ? paintedRect : RectangleF.Union(changed, paintedRect);
            }
            if (!changed.IsEmpty)
                changedRect = changedRect.IsEmpty ? changed : RectangleF.Union(changedRect, changed);
            return true;
        }

        /// <summary>
        /// Stellt den Hintergrund an der zuletzt gezeichneten Fläche wieder her, wenn sie sich ändert.
        /// </summary>
        public void ClearOldPositionBackground(Graphics g, Image backImage, bool forceRepaint)
        {
            if (RequestDeleteOldPosition || forceRepaint || RequestDestroy)
                CopyArea(g, backImage, paintedRect);
        }

        /// <summary>
        /// Stellt den Hintergrund an der neuen Fläche wieder her, bevor das Sprite dort neu gezeichnet wird.
        /// </summary>
        public void ClearNewPositionBackground(Graphics g, Image backImage, bool forceRepaint)
        {
            if (RequestDestroy || !visible)
                return;
            if (RequestRepaint || RequestDeleteBeforeRepaint || forceRepaint)
                CopyArea(g, backImage, DestRect);
        }

        /// <summary>
        /// Kopiert die im letzten Durchgang veränderte Fläche aus image nach g.
        /// </summary>
        public void CopyChangedSpriteArea(Graphics g, Image image, bool forceRepaint)
        {
            RectangleF area = changedRect;
            if (forceRepaint)
                area = area.IsEmpty ? DestRect : RectangleF.Union(area, DestRect);
            CopyArea(g, image, area);
            changedRect = RectangleF.Empty;
        }

        /// <summary>
        /// Kopiert area (auf ganze Pixel erweitert und auf das Bild beschränkt) aus image an dieselbe Stelle in g.
        /// </summary>
        private static void CopyArea(Graphics g, Image image, RectangleF area)
        {
            if (image == null || area.IsEmpty)
                return;
            Rectangle rect = Rectangle.FromLTRB((int)Math.Floor(area.Left) - 1, (int)Math.Floor(area.Top) - 1,
                (int)Math.Ceiling(area.Right) + 1, (int)Math.Ceiling(area.Bottom) + 1);
            rect.Intersect(new Rectangle(0, 0, image.Width, image.Height));
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            g.DrawImage(image, rect, rect, GraphicsUnit.Pixel);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (DeleteSpriteImageOnDispose && spriteImage != null)
                spriteImage.Dispose();
        }
        #endregion
    }
}
