/*
 * A landing target image placed at the view bottom at a random X within the left quarter;
 * BalloonSprite measures landings and distances against its DestRect.
 */
using System;
using System.Windows.Forms;
using System.IO;

using GallaRen.Controls;

namespace DordeNo.Ballonlandung
{
	/// <summary>
	/// Zielsprite
	/// </summary>
	public class ZielSprite : CsSprite
	{
		System.Random rand = new Random();
		private string CommonGameData = FmGamePath.GetCurrentInternationalGameData(typeof(DordeNo.Ballonlandung.ZielSprite));

		public ZielSprite(CsAnimationView view) : base(view)
		{
			this.SpriteImage = new CsSpriteImage(view, Path.Combine(this.CommonGameData, "Landeflaeche.png"));
			this.Frame = 0;
			this.DeleteSpriteImageOnDispose = true;
			Init();
		}

		public override void SetInitialPosition()
		{
			// Next excludes its bound, so X ranges from 0 to one quarter of the width minus one.
			if (this.SpriteImage != null)
				this.ChangePosition(rand.Next(this.View.ClientRectangle.Width/4), this.View.ClientRectangle.Bottom - this.SpriteImage.SingleImageSize.Height);
		}
	}
}
