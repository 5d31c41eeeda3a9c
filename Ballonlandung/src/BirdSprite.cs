/*
 * A flock sprite that enters at the right edge at a random height within the top quarter of the
 * view. It flies left at speed 40 with a frame animation at 10 FPS and destroys itself once fully
 * past the left edge.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GallaRen.Controls;

namespace DordeNo.Ballonlandung
{
	/// <summary>
	/// Zusammenfassende Beschreibung für BirdSprite.
	/// </summary>
	public class BirdSprite : CsSprite
	{
		private int SoundPos;
		System.Random rand = new Random();
		private string CommonGameData = FmGamePath.GetCurrentInternationalGameData(typeof(DordeNo.Ballonlandung.BirdSprite));

		public BirdSprite(CsAnimationView view) : base(view)
		{
			CsSpriteImage i = new CsSpriteImage(view, Path.Combine(this.CommonGameData, "Voegel.png"));
			// Voegel.png is split into frames as a Point(8, 1) grid.
			i.ImageRowColumns = new Point(8, 1);
			this.SpriteImage = i;
			this.DeleteSpriteImageOnDispose = true;
			this.UseFloatPositions = true;
			Init();
		}

		public override void SetInitialPosition()
		{
			this.ChangePosition(this.View.ClientRectangle.Width, rand.Next(this.View.ClientRectangle.Height/4));
		}

		public override void SetInitialSpeed()
		{
			this.SoundPos = rand.Next(this.View.ClientRectangle.Width/5, this.View.ClientRectangle.Width - 20);

			this.AnimationFPS = 10;

			this.ChangeSpeedX(0, -40);
			this.StartAnimation();
		}

		public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
		{
			// The sprite is destroyed only when X is below minus its width, meaning the whole
			// image has left the view; otherwise the base border handling applies.
			if (this.DestRect.X < -this.DestRect.Width) 
				this.Destroy();
			else
				base.SetNewPositionWhenOutOfBorder(SpeedX, SpeedY);
		}

		public override void SetPositionAfterViewResize()
		{

		}

		public override void OnClick()
		{
		}
	}
}
