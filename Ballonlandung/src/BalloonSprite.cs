/*
 * Simulates the player's balloon: it drifts left on a random wind, falls, rises while gas is on,
 * and ends by landing on the ZielSprite, hitting the top edge or dropping into the bottom.
 * SetNewPositionWhenOutOfBorder tests these outcomes in order and reports each ending once through
 * EndHandler. It shares the GasAn, Absaufen and Absturz flags with the gas methods. The view must
 * be a BalloonWorld, since SetInitialSpeed reads its Tacho through a cast.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo.Ballonlandung
{
	public class BalloonSprite : CsSprite
	{
		/// <summary>
		/// Frame indices, in the same order as the four AddImage calls in the constructor.
		/// </summary>
		const int Standardbild = 0;
		const int Gasbild = 1;
		const int Absturzbild = 2;
		const int Defektbild = 3;
		private System.Random rand = new Random();
		private float Erdbeschleunigung = 3;
		private float Gasauftrieb = -8;
		public static float MaxLandingSpeed = 15;
		public static float MaxWindSpeed = 40;
		public static float MinWindSpeed = 15;
		public static float WindSpeed = -15;
		private string CommonGameData = FmGamePath.GetCurrentInternationalGameData(typeof(DordeNo.Ballonlandung.BalloonSprite));

		private bool GasAn = false;
		private bool Absaufen = false;
		private bool Absturz = false;
		private ZielSprite Ziel;
		public BalloonWorld.EndHandler EndHandler;
		public CsAnalogInstrument Tacho;

		public BalloonSprite(CsAnimationView view, ZielSprite ziel) : base(view)
		{
			// Sprite definieren
			CsSpriteImage i = new CsSpriteImage(view);
			i.AddImage(Path.Combine(this.CommonGameData, "Ballon einzeln.png"));
			i.AddImage(Path.Combine(this.CommonGameData, "Ballon einzeln, Feuer.png"));
			i.AddImage(Path.Combine(this.CommonGameData, "Ballon defekt.png"));
			i.AddImage(Path.Combine(this.CommonGameData, "Ballon platt.png"));
			this.SpriteImage = i;
			this.Frame = Standardbild;

			// Startposition setzen
			Init();
			
			this.Ziel = ziel;
			this.DeleteSpriteImageOnDispose = true;
			this.UseFloatPositions = true;
		}

		public override void SetInitialPosition()
		{
			this.ChangePosition(this.View.ClientRectangle.Width-this.Size.Width, 2);
		}

		public override void SetInitialSpeed()
		{
			if (this.SpriteImage != null)
				this.Frame = Standardbild;

			this.SpeedMin = new Point(-1000, -1000);
			this.SpeedMax = new Point( 1000,  1000);

			// Next excludes its upper bound, so the wind is -15 to -39; the negative value moves
			// the balloon left from its start at the right edge.
			WindSpeed = -1 * rand.Next((int) MinWindSpeed, (int) MaxWindSpeed);
			this.ChangeSpeed(WindSpeed, 0);

			this.ChangeSpeedUpY(Erdbeschleunigung);

			this.Tacho = ((BalloonWorld) this.View).Tacho;
			this.Tacho.SetValueAtAngle(0, MaxLandingSpeed);

			this.Absaufen = false;
			this.Absturz = false;
		}

		public override void SetNewPositionWhenOutOfBorder(float SpeedX, float SpeedY)
		{
			if (! this.Absaufen)
				this.Tacho.CurrentValue = this.GetSpeedY();
				
			// Ziel getroffen?
			if	(! this.Absaufen && ! this.Absturz && this.DestRect.X + this.DestRect.Width /2 > this.Ziel.DestRect.X + 14 &&
			    this.DestRect.X + this.DestRect.Width /2 < this.Ziel.DestRect.X + 102 &&
			    this.DestRect.Bottom >= this.Ziel.DestRect.Y + 10)
			{
				// A landing needs no sinking and no crash, the balloon center strictly between
				// target X+14 and X+102 (114 and 202 for target X 100), and the balloon bottom at
				// least 10 pixels below the target top.
				this.GasAusschalten();

				if (this.GetSpeedY() <= MaxLandingSpeed)
					CsSoundQueue.PlayImmediate(Path.Combine(this.CommonGameData, "Anstoss unten.WAV"));
				else
				{
					CsSoundQueue.PlayImmediate(Path.Combine(this.CommonGameData, "SchnelleLandung.WAV"));
					this.Frame = Defektbild;
				}
				
				this.View.StopAnimation();

				if (this.EndHandler != null)
				{
					int Distance;
					int ZielMitte = (int) (Ziel.DestRect.X + 61);
					// Compares the balloon center plus 3 with the target center at X+61: target X
					// 100 and balloon center 150 give |153 - 161| = 8.
					Distance = (int) System.Math.Abs(this.DestRect.X + this.DestRect.Width/2 + 3 - ZielMitte);
					this.EndHandler(this.GetSpeedY() <= MaxLandingSpeed, this.GetSpeedY(), MaxLandingSpeed, WindSpeed, Distance);
				}
				return;
			}

			// Sprite ist außerhalb? => Absturz
			if (this.DestRect.Y < 0 && ! this.Absturz)
			{
				// Absturz also blocks gas and later landings, and keeps the bottom branch from
				// calling EndHandler a second time.
				this.Absturz = true;

				// Position und Geschwindigkeiten ändern
				this.ChangePosition(this.Position.X, 0);
				this.ChangeSpeed(this.GetSpeedX()/2, 0);
				this.GasAusschalten();
				// Doubles the falling value from 3 to 6; it comes after GasAusschalten, which
				// would otherwise reset the value to Erdbeschleunigung.
				this.ChangeSpeedUpY(this.Erdbeschleunigung * 2);
		
				CsSoundQueue.PlayImmediate(Path.Combine(this.CommonGameData, "Anstoss oben.WAV"));

				// Absturzbild
				this.Frame = Absturzbild;
				
				if (this.EndHandler != null)
					this.EndHandler(false, 0, 0, 0, 0);
				return;
			}

			if (! this.Absaufen)
				if (this.DestRect.Bottom >= this.View.ClientRectangle.Bottom)
				{
					this.Absaufen = true;

					// Position und Geschwindigkeiten ändern
					this.GasAusschalten();

					this.ChangeSpeed(this.GetSpeedX()*2/3, this.GetSpeedY()/6);
					this.ChangeSpeedUp(3, 4, -50, 0, 0, 200);

					CsSoundQueue.PlayImmediate(Path.Combine(this.CommonGameData, "LandungImWasser.WAV"));
					CsSoundQueue.EnqueueWave(Path.Combine(this.CommonGameData, "Absaufen.WAV"), EsSoundPlayMode.DumpOnEnqueue);
							
					if (this.EndHandler != null && ! this.Absturz)
						EndHandler(false, 0, 0, 0, 0);
					return;
				}

			// Once the sprite's top passes below the view, animation and all queued sounds stop.
			if (this.Absaufen)
				if (this.DestRect.Top > this.View.ClientRectangle.Bottom)
				{
					this.Absaufen = false;
					this.View.StopAnimation();
					this.View.Invalidate();
					CsSoundQueue.Stop();
					return;
				}

			base.SetNewPositionWhenOutOfBorder(SpeedX, SpeedY);
		}

		public override void SetPositionAfterViewResize()
		{
		}

		public override void OnClick()
		{
		}

		public void GasEinschalten()
		{
			// Gas is refused after a crash, while sinking, when it is already on, or while the
			// animation timer is off.
			if (this.Absturz || this.Absaufen || this.GasAn || ! this.View.TimerAnimation.Enabled)
				return;

			this.GasAn = true;
			this.Frame = Gasbild;
			// With the defaults this passes 3 + (-8) = -5.
			this.ChangeSpeedUpY(Erdbeschleunigung + Gasauftrieb);
			CsSound.Play(Path.Combine(this.CommonGameData, "Ballongas.wav"), EsSoundPlayMode.DumpOnEnqueue);
		}

		public void GasAusschalten()
		{
			// The early return lets the ending branches call this whether or not gas is on.
			if (! this.GasAn)
				return;

			this.GasAn = false;
			this.Frame = Standardbild;
			this.ChangeSpeedUpY(Erdbeschleunigung);
			CsSound.Stop();
		}
	}
}
