/*
 * A label whose text fades out over FadeOutTime milliseconds, driven by a Windows Forms timer.
 * FadeOut saves the original color, works out the step count and starts the timer. Each tick moves
 * the text's alpha toward 0 and its RGB toward BackColor. The last tick hides the label and puts
 * back the saved color. Restore stops a running fade and shows the label again.
 */
using System.ComponentModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Label.
    /// </summary>
    public class CsFadingLabel : Label
    {
        public CsFadingLabel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        //***************************
        public void Restore()
        {
            // The color is restored only once FadeOut has saved one; before that, ForeColor is
            // left as it is.
            timerFadeOut.Stop();
            if (ColorSaved)
            {
                ForeColor = SavedForeColor;
            }
            Visible = true;
        }
        //***************************
        [DefaultValue(1000)]
        public int FadeOutTime
        {
            get { return fadeOutTime; }
            set { fadeOutTime = value; }
        }
        //***************************
        public void FadeOut()
        {
            Visible = true;
            // The color is saved only the first time, so a FadeOut started during a running fade
            // does not save a partly faded color.
            if (!ColorSaved)
            {
                SavedForeColor = ForeColor;
                ColorSaved = true;
            }
            StartAlpha = 255;
            EndAlpha = 0;
            // With the defaults, 1000 / 100 gives 10 ticks. A FadeOutTime below
            // TimerInterval still gives one tick.
            Steps = Math.Max(1, fadeOutTime / TimerInterval);
            CurrentStep = 0;
            // This replaces the 50 ms interval set in InitializeComponent, so ticks come every
            // TimerInterval milliseconds.
            timerFadeOut.Interval = TimerInterval;
            VisibleAtTheEnd = false;

            RStart = ForeColor.R;
            GStart = ForeColor.G;
            BStart = ForeColor.B;

            timerFadeOut.Start();
        }
        //***************************
        /// <summary>
        /// Message Handler.
        /// </summary>		
        private void timerFadeOut_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped first and restarted only if more steps remain, so a slow tick
            // cannot overlap the next one.
            timerFadeOut.Stop();
                        
            int NewAlpha = StartAlpha + (EndAlpha - StartAlpha) * CurrentStep / Steps;

            int R, G, B;
            R = RStart + ((int)BackColor.R - RStart) * CurrentStep / Steps;
            G = GStart + ((int)BackColor.G - GStart) * CurrentStep / Steps;
           B = BStart + ((int)BackColor.B - BStart) * CurrentStep / Steps;

            ForeColor = Color.FromArgb(NewAlpha, R,G,B);

            // Finishes once CurrentStep reaches Steps.
            CurrentStep++;
            if (CurrentStep < Steps)
            {
                timerFadeOut.Start();
            }
            else
            {
                // Once hidden, the label gets its saved color back, so showing it again displays
                // the original text color. Update repaints at once.
                Visible = VisibleAtTheEnd;
                ForeColor = SavedForeColor;
                this.Update();
            }
        }
        //***************************
        #region private void InitializeComponent()
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerFadeOut = new System.Windows.Forms.Timer(this.components);
            //
            // timerFadeOut
            //
            this.timerFadeOut.Interval = 50;
            this.timerFadeOut.Tick += new System.EventHandler(this.timerFadeOut_Tick);

        }
        #endregion
        //***************************

        private int StartAlpha;
        private int EndAlpha;
        private int Steps;
        private int CurrentStep;
        /// <summary>
        /// Total fade duration in milliseconds; no check keeps it positive.
        /// </summary>
        private int fadeOutTime = 1000;
        /// <summary>
        /// Tick length in milliseconds that FadeOut uses for the timer.
        /// </summary>
        private int TimerInterval = 100;
        
        /// <summary>
        /// Stays true once set; the color saved first is reused by every later fade and Restore.
        /// </summary>
        private bool ColorSaved;
        private bool VisibleAtTheEnd;

        private Color SavedForeColor;

        private System.Windows.Forms.Timer timerFadeOut;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        //***************************
        int RStart, GStart, BStart;
    
    }
}
