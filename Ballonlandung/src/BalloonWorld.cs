/*
 * Hosts the balloon game. CreateSprites builds the target before the balloon, which needs it.
 * ResetAll restarts a round by resetting the view, destroying any bird or shark, and arming two
 * one-shot timers with random delays that spawn them. A size change stops the animation and resets
 * everything.
 */
using System;
using System.Windows.Forms;

using GallaRen.Controls;

namespace DordeNo.Ballonlandung
{
	/// <summary>
	/// Zusammenfassende Beschreibung für BalloonWorld.
	/// </summary>
	public partial class BalloonWorld : CsAnimationView
	{
		public BalloonSprite Balloon;
		public ZielSprite Ziel;
		public CsAnalogInstrument Tacho;
		private BirdSprite Birds;
		private HaiSprite Hai;
		private System.Random rand;
		private Timer timerBirds;
		private Timer timerHai;
		private System.ComponentModel.IContainer components = null;
		private string CommonGameData = FmGamePath.GetCurrentInternationalGameData(typeof(DordeNo.Ballonlandung.BalloonSprite));

		/// <summary>
		/// The signature used for balloon endings: crash and water endings pass false and zeros,
		/// while landings pass speed, limit, wind and pixel distance from the target center.
		/// </summary>
		public delegate void EndHandler(bool Successful, float ActSpeed, float MaxLandingSpeed, float WindSpeed, int DistanceFromCenter);

		public BalloonWorld()
		{
			rand = new Random();
			InitializeComponent();
		}

		// Sprite erstellen
		public bool CreateSprites()
		{
			try
			{ 
				this.Ziel = new ZielSprite(this);
				this.Balloon = new BalloonSprite(this, this.Ziel);
				return true;
			}
			catch (Exception ex)
			{
				LorroMex.Helper.FmExceptionHandling.LogException(ex, "Fehler beim Erzeugen des Spielaufbaus");
				CsMessageDlg.Show("Fehler", "Diese Trainingseinheit kann aufgrund eines internen Fehlers nicht ausgeführt werden!");
				return false;
			}
		}

		private void BalloonWorld_SizeChanged(object sender, EventArgs e)
		{
			base.StopAnimation();
			this.ResetAll();
		}

		public void ResetAll()
		{
			base.Reset();

			// Random delays in milliseconds: birds appear after 2 to 40 seconds, the shark after
			// 10 to 120 seconds.
			this.timerBirds.Interval	= rand.Next(2000, 40000);
			this.timerHai.Interval		= rand.Next(10000, 120000);
			
			this.timerBirds.Enabled = true;
			this.timerHai.Enabled = true;

			if (Birds != null)
				this.Birds.Destroy();
			if (this.Hai != null)
				this.Hai.Destroy();
		}

		private void timerBirds_Tick(object sender, EventArgs e)
		{
			// Each tick stops its own timer, so a spawn happens at most once per ResetAll.
			this.timerBirds.Stop();
			try
			{
				this.Birds = new BirdSprite(this);
			}
			catch
			{
			}
		}

		private void timerHai_Tick(object sender, EventArgs e)
		{
			this.timerHai.Stop();
			// The shark appears only when the target sits more than 50 pixels in; the target's X
			// becomes the shark's turning limit.
			if (this.Ziel != null)
				if (this.Ziel.Position.X > 50)
					try
					{
						this.Hai = new HaiSprite(this, (int) this.Ziel.Position.X);
					}
					catch
					{
					}
		}

		public void Stop()
		{
			this.StopTimer();
			base.StopAnimation();
		}

		public void StopTimer()
		{
			this.timerBirds.Stop();
			this.timerHai.Stop();
		}
	}
}
