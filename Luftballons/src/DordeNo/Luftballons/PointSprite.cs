/*
 * Shows a short-lived sprite that draws one frame of the shared GlobalImage. It starts at a given
 * point and moves with a given horizontal speed and an upward vertical speed. It is destroyed when
 * stopped. It also removes itself and requests a redraw once it leaves the view or has lived about
 * two seconds.
 */
namespace DordeNo.Luftballons
{
    using GallaRen.Controls;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class PointSprite : CsSprite
    {
        private float InitialSpeedX;
        private float InitialSpeedY;
        public static CsSpriteImage GlobalImage = null;
        private System.Random rand = new System.Random();
        private DateTime StartTime = DateTime.Now;
        private PointF StartPos;
        public static int ErrorFrame = 6;
        public static int ErrorPoints = -30;
        public static int ErrorBirdFrame = 7;
        public static int ErrorBirdPoints = -90;

        public PointSprite(CsAnimationView view, int ShowFrame, float initialSpeedX, float initialSpeedY, PointF startPos)
          : base(PointSprite.GlobalImage, view)
        {
           this.Frame = ShowFrame;
           this.InitialSpeedX = initialSpeedX;
           this.InitialSpeedY = initialSpeedY;
           this.StartPos = startPos;
           this.DestroyOnStop = true;
           this.UseFloatPositions = true;

           this.Init();
        }

        public override void SetInitialPosition()
        {
            this.ChangePosition(StartPos.X, StartPos.Y);
        }

        public override void SetInitialSpeed()
        {
            float speedY;

            // A negative InitialSpeedY is kept. A zero or positive value is replaced by a random
            // speed from -5 to -14, because Next excludes its upper bound of 15.
            if(this.InitialSpeedY < 0)
            {
                speedY = this.InitialSpeedY;
            }
            else
            {
                speedY = -this.rand.Next(5, 15);
            }

            this.ChangeSpeed(this.InitialSpeedX, speedY);
        }

        public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
        {
            // This compares the Seconds component of the elapsed time, so after 2.5 seconds it
            // reads 2 and the sprite is destroyed.
            if(!this.DestRect.IntersectsWith(this.View.ClientRectangle) || (DateTime.Now - StartTime).Seconds >= 2)
            {
               this.Destroy();
               this.View.RequestRendering = true;
            }
        }
    }
}
