using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo.Luftballons
{
    /// <summary>
    /// Balloon that rises from the bottom edge and drifts toward the horizontal centre. NumExploded
    /// and NumEscaped are static, so every balloon shares one pair of tallies.
    /// </summary>
    public class BalloonSprite : CsSprite
    {
        static int MaxSpeed = 90;
        static int MinSpeed = 15;
        Random rand = new Random();
        public static string ErrorSound = null;
        BalloonResource Resource;
        bool geplatzt = false;


        public static int NumExploded = 0;
        public static int NumEscaped = 0;

        public BalloonSprite(BalloonResource resource, CsAnimationView view)
            : base(resource.Image, view)
        {
            Resource = resource;
            this.Color = resource.Color;
            this.UseFloatPositions = true;
            Init();
        }

        public BalloonColor Color { get; set; }
        public static void ResetCounter()
        {
            NumExploded = 0;
            NumEscaped = 0;
        }

        /// <summary>
        /// These start values already lie inside the clamp ranges that AdjustSpeed enforces.
        /// </summary>
        public static void ResetSpeed()
        {
            MaxSpeed = 50;
            MinSpeed = 10;
        }

        /// <summary>
        /// This is only called right after one of the tallies is incremented, so num is at least 1.
        /// For example, 7 escaped out of 10 gives 70%, so MaxSpeed drops by 7 and MinSpeed by 2.
        /// Between 40% and 60% nothing changes.
        /// </summary>
        public static void AdjustSpeed()
        {
            int num = NumExploded + NumEscaped;
            float percent = (float)(NumEscaped * 100.0 / num);
            if (percent > 60)
            {
                MaxSpeed -= 7;
                MinSpeed -= 2;
            }
            if (percent < 40)
            {
                MaxSpeed += 5;
                MinSpeed += 2;
            }
            // The clamps keep MinSpeed (8..15) below MaxSpeed (20..90). Random.Next(min, max)
            // needs min no greater than max.
            if (MaxSpeed > 90) MaxSpeed = 90;
            if (MaxSpeed < 20) MaxSpeed = 20;
            if (MinSpeed > 15) MinSpeed = 15;
            if (MinSpeed < 8) MinSpeed = 8;

        }

        public override void SetInitialPosition()
        {
            if (((BalloonWorld)View).Start)
            {
                // Wenn die Ballons gerade am Start erzeugt werden,
                // dann müssen die Positionen neu berechnet werden, weil
                // sonst die vorhandenen Ballons an gleicher Position erzeugt werden!
                // Wenn diese Pause eingeschoben wird, dann ist diese Berechnung genau genug
                // dann soll aber auch damit die Startposition gesetzt werden!!
                // Nur so wird ein Überschneiden ganz am Anfang des Spiels verhindert!!
                System.Threading.Thread.Sleep(45);
            }
            // X runs from minus the sprite width up to the client width minus the sprite width
            // minus one. Y is the last pixel row, so the new balloon still intersects the view and
            // is not treated as out of border straight away.
            ChangePosition(rand.Next(View.ClientRectangle.Width) - this.Size.Width, View.ClientRectangle.Height - 1);
        }

        public override void SetInitialSpeed()
        {
            if (((BalloonWorld)View).Start)
            {
                // siehe oben 
                System.Threading.Thread.Sleep(45);
            }
            // Balloons bewegen sich immer in in Richtung Mitte
            // die Start-x-position wird immer in 2 gleiche Hälften aufgeteilt:
            // je nach dem ob der Start-x-position im linken oder im rechten Teil ist
            // wird die Geschwindigkeit berechnet!
            float speedX;
            // A balloon starting right of the centre gets a negative X speed and one starting left
            // gets a positive one, so both drift inward.
            if (this.Position.X > View.ClientRectangle.Width/2)
            {
                speedX = -1 * rand.Next(MinSpeed, MaxSpeed);
            }
            else
            {
                speedX = rand.Next(MinSpeed, MaxSpeed);
            }
            // A negative Y speed means upward.
            float speedY = -1 * rand.Next(MinSpeed, MaxSpeed);
            ChangeSpeed(speedX, speedY);
        }

        public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
        {
            // Wenn der Ballon noch zum Teil zu sehen ist, dann nicht neu setzen
            if (DestRect.IntersectsWith(View.ClientRectangle))
                return;

            // Zähler hochsetzen wenn ein korrekter Ballon entkommen ist,
            // wenn der verbotene Ballon entkommen ist, soll der Zähler nicht hochgesetzt werden.
            if (((BalloonWorld)View).ForbiddenColor != this.Resource.Color)
            {
                // Only balloons of allowed colours count as escaped, since letting the forbidden
                // colour go is the correct play.
                NumEscaped++;
                AdjustSpeed();
            }

            // A replacement is created for every balloon that leaves, so the number on screen
            // stays constant.
            this.Destroy();
            ((BalloonWorld)View).CreateBalloon();
        }

        public override void OnClick()
        {
            // The flag is set before anything else, so a second click on the same balloon can
            // never score twice.
            if (geplatzt) return;

            geplatzt = true;

            // During the help demo a click only marks the balloon. Nothing is scored and the
            // balloon is not destroyed.
            if (((BalloonWorld)View).HelpRunning)
                return;

            NumExploded++;
            AdjustSpeed();

            int frame;
            if (((BalloonWorld)View).ForbiddenColor == this.Resource.Color)
            {
                frame = Resource.FehlerFrame;
                ((BalloonWorld)View).Points += Resource.FehlerPunkte;
                ((BalloonWorld)View).MinusPunkte += Resource.FehlerPunkte;

                ((BalloonWorld)View).AnzahlFalschAbgeschossenBallons++;
                CsSound.Play(Resource.ErrorSound, EsSoundPlayMode.Async);
            }
            else
            {
                frame = Resource.TrefferFrame;
                ((BalloonWorld)View).Points += Resource.TrefferPunkte;
                ((BalloonWorld)View).PlusPunkte += Resource.TrefferPunkte;

                ((BalloonWorld)View).AnzahlKorrektAbgeschossenBallons++;
                CsSound.Play(Resource.PopSound, EsSoundPlayMode.Async);
            }

            // The score label starts centred just above the balloon and carries on with the
            // balloon's speed.
            PointSprite pointSprite = new PointSprite(View, frame, GetSpeedX(), GetSpeedY(), new PointF(Position.X + this.sourceRect.Width / 2f, Position.Y - 5));

            int CENTER_X_OFFSET = PointSprite.GlobalImage.SpriteImage.Width;
            int CENTER_Y_OFFSET = PointSprite.GlobalImage.SpriteImage.Height;

            this.Destroy();
            View.RequestRendering = true;
            ((BalloonWorld)View).CreateBalloon();
        }
    }
}
