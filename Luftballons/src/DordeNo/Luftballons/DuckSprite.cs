/*
 * Moves a duck from left to right along the bottom edge of the BalloonWorld at a fixed speed of
 * 10, with a 5 fps frame animation. Each click adds ErrorBirdPoints to the score, counts the duck,
 * spawns a point sprite and speeds the duck up. There is no guard, so repeated clicks score again.
 * Once the duck is fully outside the view it destroys itself, clears BalloonWorld.Duck and
 * restarts timerDuck with a 10 to 35 second delay. That timer's tick creates the next duck.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo.Luftballons
{
    public class DuckSprite : CsSprite
    {
        string PopSoundFile;
        private Random rand = new Random();

        public DuckSprite(CsSpriteImage spriteImage, CsAnimationView view, string PopSoundFile) : base(spriteImage, view)
        {
            this.PopSoundFile = PopSoundFile;
            this.UseFloatPositions = true;
            this.DestroyOnStop = true;
            Init(); 
        }

        public override void SetInitialPosition()
        {
            int height = View.ClientRectangle.Height;
            int sizeHeight = this.Size.Height;
            // Starts with one pixel column inside the view, so its DestRect already intersects the
            // client area and SetNewPositionWhenOutOfBorder does not remove it at once.
            ChangePosition(-Size.Width + 1, GetCorrectHeight());

        }

        /// <summary>
        /// Places the duck so that it reaches 20 px below the bottom edge. Example: a view height
        /// of 400 and a sprite height of 60 give 360.
        /// </summary>
        public int GetCorrectHeight()
        {
            return View.ClientRectangle.Height - this.Size.Height + 20;
        }

        public override void SetInitialSpeed()
        {
            animated = true;
            AnimationFPS = 5;

            // speedX sollte immer positiv sein, da die Ente  von links nach rechts fliegt!!!
            float speedY = 0;
            ChangeSpeed(10, speedY);
        }

        public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
        {
            // Wenn die Ente noch zum Teil zu sehen ist, dann nicht neu setzen
            if (DestRect.IntersectsWith(View.ClientRectangle))
                return; 

            // The order matters: the duck is destroyed first, then the next one is scheduled, and
            // the reference is cleared so that SizeChanged no longer moves it.
            Destroy();
            ((BalloonWorld)View).timerDuck.Interval = rand.Next(10000, 35000);
            ((BalloonWorld)View).timerDuck.Start();
            ((BalloonWorld)View).Duck = null;
        }

        public override void OnClick()
        {
            ((BalloonWorld)View).Points += PointSprite.ErrorBirdPoints;
            ((BalloonWorld)View).PunkteEnten += PointSprite.ErrorBirdPoints;
            ((BalloonWorld)View).AnzahlEnten++;
            PointSprite pointSprite = new PointSprite(View, PointSprite.ErrorBirdFrame, GetSpeedX(), GetSpeedY(), new Point((int)(Position.X + this.sourceRect.Width / 2f), (int)(Position.Y - 5)));
            CsSound.Play(PopSoundFile, EsSoundPlayMode.Async);
            // After a hit the duck keeps flying but moves faster, and its animation runs 10 fps
            // faster per click.
            ChangeSpeed(3, Speed.X + 70, 0);
            AnimationFPS += 10;
        }
    }
}
