/*
 * Checks CsSprite's speed rules by stepping sprites in a CsAnimationView. MoveSteps sleeps 110 ms
 * between moves; by the rule stated in the test, each step counts at most 0.1 s, so every step
 * applies its full 0.1 s of acceleration. At 100 px/s² that adds 10 px/s per step.
 */
using System.Drawing;
using System.Threading;
using GallaRen.Controls;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// The motion rules of CsSprite that the balloon games rest on.
    /// </summary>
    public class SpriteTests
    {
        private class StartingSprite : CsSprite
        {
            public StartingSprite(CsAnimationView view) : base(view) { Init(); }
            /// <summary>
            /// Starts at (10, 10).
            /// </summary>
            public override void SetInitialPosition() { ChangePosition(10, 10); }
            /// <summary>
            /// Moving left at 1000 px/s, this carries the sprite about 100 px per step, which in a
            /// 100-px view puts it past the left edge after one step.
            /// </summary>
            public override void SetInitialSpeed() { ChangeSpeed(-1000, 0); }
        }

        private static void MoveSteps(CsSprite sprite, int steps)
        {
            for (int i = 0; i < steps; i++)
            {
                sprite.Move();
                Thread.Sleep(110);
            }
        }

        [Fact]
        public void AccelerationIsHeldInsideTheSpeedLimits()
        {
            using (CsAnimationView view = new CsAnimationView { Size = new Size(400, 400) })
            {
                CsSprite sprite = new CsSprite(view);
                sprite.ChangeSpeed(0, 10);
                // sinking balloon: pushed down by 100 px/s² but never faster than 40 px/s
                sprite.ChangeSpeedUp(0, 100, -50, 0, 0, 40);
                // Starting at 10 px/s and adding 10 px/s per step gives 20, 30, 40 after three
                // steps, then stays at 40; six steps leave room for that.
                MoveSteps(sprite, 6);

                Assert.Equal(40, sprite.GetSpeedY());
                Assert.True(sprite.Position.Y > 0);
            }
        }

        [Fact]
        public void TargetSpeedIsReachedWithTheGivenAcceleration()
        {
            using (CsAnimationView view = new CsAnimationView { Size = new Size(400, 400) })
            {
                CsSprite sprite = new CsSprite(view);
                sprite.ChangeSpeed(10, 0);
                // at most 100 px/s² for at most 0.1 s per step: 10 steps cannot pass 80 px/s
                sprite.ChangeSpeed(100, 80, 0);
                MoveSteps(sprite, 3);
                // From 10 px/s, three steps at about 10 px/s each give about 40, between the start
                // and the target.
                Assert.InRange(sprite.GetSpeedX(), 11, 79);

                MoveSteps(sprite, 10);
                // 10 to 80 needs 70 px/s, that is seven steps; after thirteen steps the speed has
                // reached the target and stays there.
                Assert.Equal(80, sprite.GetSpeedX());
            }
        }

        [Fact]
        public void SpriteThatLeftTheViewStartsAgain()
        {
            using (CsAnimationView view = new CsAnimationView { Size = new Size(100, 100) })
            {
                StartingSprite sprite = new StartingSprite(view);
                sprite.Move();
                Thread.Sleep(110);
                sprite.Move();

                // After leaving the view, the sprite is back at its initial position.
                Assert.Equal(new PointF(10, 10), sprite.Position);
            }
        }
    }
}
