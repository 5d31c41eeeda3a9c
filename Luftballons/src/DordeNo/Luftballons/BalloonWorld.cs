/*
 * Runs the balloon game view. CreateSprites loads every image and builds one BalloonResource per
 * color, then spawns six balloons while Start is true and starts the duck timer. Run clears all
 * counters, picks a forbidden color and starts the animation. From then on, timerForbidden changes
 * the forbidden color every 10 to 20 seconds, and the one-shot timerDuck spawns a DuckSprite. Each
 * balloon that pops or escapes calls CreateBalloon, which replaces it with a color that is not
 * already crowding the screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace DordeNo.Luftballons
{
    /// <summary>
    /// Holds the data for one balloon color: the color word shown in the hint label, the sound
    /// paths, the image, and the point-sprite frame and score used for a correct hit and for a hit
    /// on the forbidden color.
    /// </summary>
    public struct BalloonResource
    {
        public BalloonResource(BalloonColor color, string colorName, string popSound, string errorSound, CsSpriteImage image, int trefferFrame, int trefferPunkte, int fehlerFrame, int fehlerPunkte)
        {
            this.Color = color;
            this.PopSound = popSound;
            this.ErrorSound = errorSound;
            this.Image = image;
            this.TrefferFrame = trefferFrame;
            this.TrefferPunkte = trefferPunkte;
            this.FehlerFrame = fehlerFrame;
            this.FehlerPunkte = fehlerPunkte;
            this.ColorName = colorName;
        }
        public BalloonColor Color;
        public string ColorName;
        public string PopSound;
        public string ErrorSound;
        public CsSpriteImage Image;
        public int TrefferFrame;
        public int TrefferPunkte;
        public int FehlerFrame;
        public int FehlerPunkte;
    }

    public class BalloonWorld : CsAnimationView
    {
        public Luftballons GameForm;


        public string DataDir = "";

        /// <summary>
        /// Images are stored in file-load order (orange, yellow, green, blue, white, red), which
        /// differs from the order of Resources, so Resources[i].Color must not be taken as
        /// (BalloonColor)i.
        /// </summary>
        CsSpriteImage[] Images;
        BalloonResource[] Resources;
        CsSpriteImage DuckImageLeft;
        public DuckSprite Duck;
        public bool HelpRunning;

        /// <summary>
        /// Stays true only while CreateSprites spawns the starting balloons. BalloonSprite pauses
        /// 45 ms during that time so the starting balloons do not share a position.
        /// </summary>
        public bool Start = true;

        Random rand;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Timer timerDuck;
        private System.Windows.Forms.Timer timerForbidden;
        /// <summary>
        /// NextForbiddenBalloon always picks a color other than the current one, so with this
        /// initial value white is never forbidden at the very start of a game.
        /// </summary>
        public BalloonColor ForbiddenColor = BalloonColor.weiss;
        /// <summary>
        /// Also sets the crowding threshold in IsBalloonColorToOften: 6 - 2 = 4 balloons of one
        /// color.
        /// </summary>
        private int NumStartBalloons = 6;

        public BalloonWorld()
        {
            rand = new Random();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerDuck = new System.Windows.Forms.Timer(this.components);
            this.timerForbidden = new System.Windows.Forms.Timer(this.components);
            // 
            // timerDuck
            // 
            this.timerDuck.Tick += new System.EventHandler(this.timerDuck_Tick);
            // 
            // timerForbidden
            // 
            this.timerForbidden.Interval = 10000;
            this.timerForbidden.Tick += new System.EventHandler(this.timerForbidden_Tick);
            // 
            // BalloonWorld
            // 
            this.SizeChanged += new System.EventHandler(this.BalloonWorld_SizeChanged);
        }

        /// <summary>
        /// Disposes the bitmaps that CreateSprites loaded. No sprite that uses them may be drawn
        /// afterwards.
        /// </summary>
        public void FreeAllResources()
        {
            foreach (CsSpriteImage csSpriteImage in Images)
                csSpriteImage.Dispose();
            PointSprite.GlobalImage.Dispose();
            DuckImageLeft.Dispose();
        }

        int points;
        /// <summary>
        /// Negative totals are clamped. For example, setting -5 stores 0. Every change is pushed to
        /// the form's counter when one exists.
        /// </summary>
        public int Points
        {
            get { return points; }
            set
            {
                points = value;
                if (points < 0) points = 0;
                if (GameForm != null && GameForm.Punkte != null)
                    GameForm.Punkte.CounterValue = points;
            }
        }

        int plusPunkte;
        public int PlusPunkte
        {
            get { return plusPunkte; }
            set { plusPunkte = value; }
        }

        int minusPunkte;
        public int MinusPunkte
        {
            get { return minusPunkte; }
            set { minusPunkte = value; }
        }

        int anzahlBallons;
        public int AnzahlBallons
        {
            get { return anzahlBallons; }
            set { anzahlBallons = value; }
        }

        int anzahlEnten;
        public int AnzahlEnten
        {
            get { return anzahlEnten; }
            set { anzahlEnten = value; }
        }

        int punkteEnten;
        public int PunkteEnten
        {
            get { return punkteEnten; }
            set { punkteEnten = value; }
        }


        int anzahlKorrektAbgeschossenBallons;
        public int AnzahlKorrektAbgeschossenBallons
        {
            get { return anzahlKorrektAbgeschossenBallons; }
            set { anzahlKorrektAbgeschossenBallons = value; }
        }

        int anzahlFalschAbgeschossenBallons;
        public int AnzahlFalschAbgeschossenBallons
        {
            get { return anzahlFalschAbgeschossenBallons; }
            set { anzahlFalschAbgeschossenBallons = value; }
        }

        public bool CreateSprites()
        {
            // The array has one slot per BalloonColor member. The six fixed assignments below
            // assume the enum has exactly six members.
            Images = new CsSpriteImage[Enum.GetValues(typeof(BalloonColor)).GetLength(0)];
            string popSound;
            string errorSound;
            try
            {
                for (int i = 0; i < Images.GetLength(0); i++)
                {
                    Images[i] = new CsSpriteImage(this);
                }
                Images[0].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Orange.png"));
                Images[1].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Gelb.png"));
                Images[2].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Gruen.png"));
                Images[3].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Blau.png"));
                Images[4].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Weiss.png"));
                Images[5].SpriteImage = new Bitmap(Path.Combine(DataDir, "B_Rot.png"));
                foreach (CsSpriteImage image in Images)
                {
                    image.ImageRowColumns = new Point(1, 1);
                }

                // PointSprite.GlobalImage is static and shared by every PointSprite, including
                // those created by BalloonSprite and DuckSprite.
                PointSprite.GlobalImage = new CsSpriteImage(this, Path.Combine(DataDir, "Punkte.png"), 1, 8);

                DuckImageLeft = new CsSpriteImage(this);
                DuckImageLeft.SpriteImage = new Bitmap(Path.Combine(DataDir, "Duck_rechts.png"));
                DuckImageLeft.ImageRowColumns = new Point(10, 1);

                popSound = Path.Combine(DataDir, "0VX00018.wav");
                errorSound = Path.Combine(DataDir, "0ZX00610.WAV");
                // Hit scores rise with the color order: green 5, blue 10, white 15, orange 20,
                // yellow 25, red 30. All colors share the same sounds and the same error frame and
                // error points.
                Resources = new BalloonResource[Images.GetLength(0)];
                Resources[0] = new BalloonResource(BalloonColor.grün,"grünen", popSound, errorSound, Images[2], 0, 5, PointSprite.ErrorFrame, PointSprite.ErrorPoints);
                Resources[1] = new BalloonResource(BalloonColor.blau,"blauen", popSound, errorSound, Images[3], 1, 10, PointSprite.ErrorFrame, PointSprite.ErrorPoints);
                Resources[2] = new BalloonResource(BalloonColor.weiss,"weißen", popSound, errorSound, Images[4], 3, 15, PointSprite.ErrorFrame, PointSprite.ErrorPoints);
                Resources[3] = new BalloonResource(BalloonColor.orange,"orangenen", popSound, errorSound, Images[0], 3, 20, PointSprite.ErrorFrame, PointSprite.ErrorPoints);
                Resources[4] = new BalloonResource(BalloonColor.gelb,"gelben", popSound, errorSound, Images[1], 4, 25, PointSprite.ErrorFrame, PointSprite.ErrorPoints);
                Resources[5] = new BalloonResource(BalloonColor.rot,"roten", popSound, errorSound, Images[5], 5, 30, PointSprite.ErrorFrame, PointSprite.ErrorPoints);

                // Each balloon created here sees Start as true. Start is cleared only after all
                // six exist, so later replacements skip the pause.
                for (int i = 0; i < NumStartBalloons; i++)
                {
                    CreateBalloon();
                }
                Start = false;

                // The upper bound of Next is exclusive, so the first duck appears after 5 to just
                // under 25 seconds.
                timerDuck.Interval = rand.Next(5000, 25000);
                timerDuck.Start();
                return true;
            }
            catch (Exception ex)
            {
                LorroMex.Helper.FmExceptionHandling.LogException(ex, "Fehler beim Erzeugen der Balloon-Sprites");
                CsMessageDlg.Show("Fehler", "Diese Trainingseinheit kann aufgrund eines internen Fehlers nicht ausgeführt werden!");
                return false;
            }
        }

        public void CreateBalloon()
        {

            // Picks a random resource and rerolls while that color is crowded. Example: if four
            // live balloons are red, every red pick is drawn again.
            int i = rand.Next(Images.GetLength(0));
            while (IsBalloonColorToOften((int)Resources[i].Color))
            {
                i = rand.Next(Images.GetLength(0));
            }
            new BalloonSprite(Resources[i], this);
            // Counts every balloon created, including the six starting ones.
            AnzahlBallons++;
        }

        private List<BalloonSprite> GetBalloons()
        {
            List<BalloonSprite> balloons = FindAllSprites<BalloonSprite>();
            return balloons;
        }

        private bool IsBalloonColorToOften(int color)
        {
            List<BalloonSprite> balloons = GetBalloons();
            int num_balloons_of_color = 0;

            foreach (BalloonSprite sprite in balloons)
            {
                if ((int)sprite.Color == color)
                    num_balloons_of_color++;
            }
            // With NumStartBalloons = 6, the check is true once four or more live balloons have
            // this color. The != 1 clause only matters if the threshold drops to 1 or below.
            return num_balloons_of_color != 1 && num_balloons_of_color >= NumStartBalloons - 2;
        }

        public void StartDuck()
        {
            Duck = new DuckSprite(DuckImageLeft, this, Path.Combine(DataDir, "1AX00012.WAV"));
        }

        /// <summary>
        /// Needs Resources loaded and GameForm set. The do-while guarantees that the color changes
        /// on every call. The timer is stopped first and then re-armed with a fresh random 10 to 20
        /// second interval.
        /// </summary>
        public void NextForbiddenBalloon()
        {
            timerForbidden.Stop();
            int i;
            do
            {
                i = rand.Next(0, Images.GetLength(0));
            } while (Resources[i].Color == ForbiddenColor);

            ForbiddenColor = Resources[i].Color;
            GameForm.labelHinweis.Text = "Keine " + Resources[i].ColorName + " Ballons!";
            timerForbidden.Interval = rand.Next(10000, 20000);
            timerForbidden.Enabled = true;
        }

        /// <summary>
        /// Removes the help balloons and resets the view before the counters are zeroed, so the new
        /// round starts empty. The forbidden color is chosen before the animation starts.
        /// </summary>
        public void Run()
        {
            HideBalloonsForHelp();
            Reset();
            Points = 0;
            PlusPunkte = 0;
            MinusPunkte = 0;
            AnzahlBallons = 0;
            AnzahlFalschAbgeschossenBallons = 0;
            AnzahlKorrektAbgeschossenBallons = 0;
            AnzahlEnten = 0;
            PunkteEnten = 0;
            NextForbiddenBalloon();
            StartAnimation();
            timerDuck.Start();
        }


        BalloonSprite[] DemoSprites;
        /// <summary>
        /// Places one balloon of each color in a row, vertically centered, with equal gaps at both
        /// edges and between balloons. Example: a width of 600 and total balloon width of 300 with
        /// six balloons gives a gap of 300 / 7 ≈ 42.9.
        /// </summary>
        public void ShowBalloonsForHelp()
        {
            float xSizes = 0;

            HideBalloonsForHelp();
            Reset();
            DemoSprites = new BalloonSprite[Resources.GetLength(0)];

            for (int i = 0; i < Resources.GetLength(0); i++)
            {
                DemoSprites[i] = new BalloonSprite(Resources[i], this);
                xSizes += DemoSprites[i].DestRect.Width;
            }
            float distX = (ClientRectangle.Width - xSizes) / (Resources.GetLength(0) + 1);
            float currentX = distX;
            for (int i = 0; i < Resources.GetLength(0); i++)
            {
                DemoSprites[i].ChangePosition(currentX, ClientRectangle.Height / 2 - DemoSprites[i].DestRect.Height / 2);
                currentX += distX + DemoSprites[i].DestRect.Width;
            }
            Refresh();

            for (int i = 0; i < Resources.GetLength(0); i++)
            {
                // DestroyOnStop is set only after positioning and drawing, so the demo balloons
                // are removed when the animation stops.
                DemoSprites[i].DestroyOnStop = true;
            }
        }

        /// <summary>
        /// Does nothing if ShowBalloonsForHelp has never run. Otherwise it destroys the demo
        /// balloons and redraws the view.
        /// </summary>
        public void HideBalloonsForHelp()
        {
            if (DemoSprites == null) return;
            for (int i = 0; i < Resources.GetLength(0); i++)
            {
                DemoSprites[i].Destroy();
            }
            Refresh();

        }

        public void Stop()
        {
            timerDuck.Stop();
            timerForbidden.Stop();
            StopAnimation();
            Reset();
        }

        /// <summary>
        /// Works as a one-shot timer. DuckSprite restarts it with a new interval once the duck has
        /// left the view.
        /// </summary>
        private void timerDuck_Tick(object sender, EventArgs e)
        {
            timerDuck.Stop();
            StartDuck();
        }

        private void timerForbidden_Tick(object sender, EventArgs e)
        {
            NextForbiddenBalloon();
        }

        /// <summary>
        /// Resets the view only while the animation is stopped. A duck in flight is moved to the
        /// new bottom edge.
        /// </summary>
        private void BalloonWorld_SizeChanged(object sender, EventArgs e)
        {
            if (!TimerAnimation.Enabled)
                Reset();
            if (Duck != null)
                Duck.ChangePosition(Duck.Position.X, Duck.GetCorrectHeight());
        }

    }
}
