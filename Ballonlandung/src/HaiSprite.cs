/*
 * A shark swims back and forth along the bottom of the view, between just left of the view and the
 * maxRight limit. It counts a round each time it returns left. It destroys itself after a random
 * number of rounds, or sooner once the balloon is left of it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GallaRen.Controls;

namespace DordeNo.Ballonlandung
{
	/// <summary>
	/// Zusammenfassende Beschreibung für HaiSprite.
	/// </summary>
	public class HaiSprite : CsSprite
	{
		const int ImageRight = 0;
		const int ImageLeft = 1;
		int NumRunden = 0;
		int MaxRunden = 10;
		int MaxRight = 30;
		System.Random rand = new Random();
		private string CommonGameData = FmGamePath.GetCurrentInternationalGameData(typeof(DordeNo.Ballonlandung.HaiSprite));

		public HaiSprite(CsAnimationView view, int maxRight) : base(view)
		{
			CsSpriteImage i = new CsSpriteImage(view, Path.Combine(this.CommonGameData, "Hai.png"));
			i.ImageRowColumns = new Point(2, 1);
			this.SpriteImage = i;
			this.DeleteSpriteImageOnDispose = true;
			this.UseFloatPositions = true;
			
			this.MaxRight = maxRight;
			Init();
		}

		public override void SetInitialPosition()
		{
			if (this.SpriteImage != null)
				this.ChangePosition((float) -this.SpriteImage.SingleImageSize.Width, 
					                   (float) this.View.ClientRectangle.Height - this.SpriteImage.SingleImageSize.Height - 5);

			// zwischen 0 und 14 Schwimmrunden
			this.MaxRunden = rand.Next(15);
			this.NumRunden = 0;
		}

		public override void SetInitialSpeed()
		{
			this.ChangeSpeedX(0, 30);
			if (this.SpriteImage != null)
				this.Frame = ImageRight;
		}

		public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
		{
			// A balloon left of the shark sets MaxRunden to 0, so the shark leaves after its
			// current round.
			if (((BalloonWorld) this.View).Balloon.DestRect.X < this.DestRect.X)
				this.MaxRunden = 0;

			// The shark turns back right at two widths past the left edge; with MaxRunden 0, the
			// first return makes NumRunden 1 and destroys it.
			if (this.DestRect.X <= -2*this.DestRect.Width)
			{
				this.NumRunden++;
				this.Frame = ImageRight;
				this.ChangeSpeedX(0, 30);
				
				if (this.NumRunden > this.MaxRunden)
					this.Destroy();
			}
			else
				if (this.DestRect.X > MaxRight - this.DestRect.Width)
				{
					// The shark turns left once its right edge passes MaxRight; for example,
					// MaxRight 200 and width 60 turn it above X 140.
					this.Frame = ImageLeft;
					this.ChangeSpeedX(0, -30);
				}
		}

		public override void SetPositionAfterViewResize()
		{

		}

		public override void OnClick()
		{
		}
	}
}
