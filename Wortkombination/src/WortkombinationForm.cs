/*
 * Runs one word-combination round after another on top of GallaRenGameForm. buttonNew asks
 * CombiList for a puzzle, shows its three visible parts and starts the time measure. Every edit of
 * the text box is checked with List.Test, so a correct prefix ends the round without a button
 * press. Timers pace play: timerTipp unlocks the tip and new buttons, timerTippPossible then
 * points at the tip button, and timerNoReaction, started by Reset, prompts an idle player. List is
 * only created in OnCreateUserData, which must run before the first round.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;

namespace DordeNo.Wortkombination {
    public partial class Wortkombination : GallaRen.Controls.GallaRenGameForm {

        public Wortkombination()
            : base( EsGames.Wortanfang )  {
            InitializeComponent();

            // Draw background without picture (Form is transparent)
            pictureBox1.Visible = false;

            LevelSelection.Visible = false;

            // Registers the two timers with the base form's timer collection; timerTipp is not
            // added and is stopped explicitly in the handlers.
            TimerCollection.Add( timerTippPossible );
            TimerCollection.Add( timerNoReaction );

            // After the 30000 ms interval set in the designer, timerHelp_Tick plays the full help.
            TimerHelp.Start();

            SetTextFocus();
        }

        private void FoundSolution() {
            // Reset disables the text box, so once a round is solved further calls return here.
            // The guard also keeps StopTimeMeasure from running without a matching
            // StartTimeMeasure, which would throw.
            if ( !textBoxSolution.Enabled ) {
                return;
            }

            TimeSpan t = List.StopTimeMeasure( true );
            Reset( true );
            // button.Enable = false; wird im Reset gemacht

            SpeechCol.EnqueueWave( "Richtig" );
            labelRichtig.Visible = true;

            CsPlayResultPoints points = new CsPlayResultPoints();
            CsPlayResultTime time = new CsPlayResultTime( CsUser.CurrentUserId );
            time.Successful = true;
            // Seconds are truncated, so 12.9 s is stored as 12.
            time.Time = (int)t.TotalSeconds;
            SavePlayResult( time );

            this.timerNoReaction.Start();
        }

        /// <summary>
        /// Keeps the caret at the end after text is set in code, for example by a tip, so typing
        /// continues from the letters already shown.
        /// </summary>
        private void SetTextFocus() {
            // Der Cursor muss IMMER am Ende stehen
            if ( textBoxSolution.Text.Length != 0 )
                textBoxSolution.Select( textBoxSolution.Text.Length, 0 );

            textBoxSolution.Focus();
        }

        private void ShowHelp() {
            // Stop any running Timer
            this.StopAllTimer();

            // Stop any running Explanation
            Explanation.Clear();

            // Explanation without arrow
            Explanation.AddPointerOff( 12000 );
            // Explanation with arrow
            Explanation.AddPointerOn( labelPostfix1, 1000 );
            Explanation.AddPointerOn( labelPostfix2, 1000 );
            Explanation.AddPointerOn( labelPostfix3, 1000 );

            // Explanation without arrow
            Explanation.AddPointerOff( 3000 );

            Explanation.AddPointerOn( textBoxSolution, 0 );
            Explanation.AddSpeechEntry( SpeechCol, "HelpEinleitung" );
            Explanation.AddSilence( 2000 );

            Explanation.AddPointerOn( buttonTest, 0 );
            Explanation.AddSpeechEntry( SpeechCol, "HelpBtnPruefen" );
            Explanation.AddSilence( 2000 );

            Explanation.AddPointerOn( buttonTip, 0 );
            Explanation.AddSpeechEntry( SpeechCol, "HelpBtnTipp" );
            Explanation.AddSilence( 2000 );

            Explanation.AddPointerOn( buttonNew, 0 );
            Explanation.AddSpeechEntry( SpeechCol, "HelpBtnNeu" );
            Explanation.AddSilence( 2000 );

            Explanation.AddPointerOn( buttonEnd, 0 );
            Explanation.AddSpeechEntry( SpeechCol, "HelpBtnBeenden" );
            Explanation.AddSilence( 2000 );

            Explanation.Start();
        }

        public override void Reset( bool StopTimer ) {
            base.Reset( StopTimer );
            timerTipp.Stop();

            buttonTest.Enabled = false;
            buttonTip.Enabled = false;
            buttonNew.Enabled = true;
            textBoxSolution.Enabled = false;

            // Enter now starts the next round instead of testing.
            this.AcceptButton = buttonNew;
            labelRichtig.Visible = false;

            buttonNew.Focus();

            this.timerNoReaction.Start();
        }

        private void buttonTest_Click( object sender, System.EventArgs e ) {
            if ( ! GallaRen.FmLicenseManager.ValidInstallation ) {
                Close();
                return;
            }

            // A matching entry is already handled in textBoxSolution_TextChanged, whose Reset
            // disables this button, so reaching this point means the text is wrong.
            this.StopAllTimer();
            SpeechCol.EnqueueWave( "FalscheEingabe" );

            SetTextFocus();
        }

        private void buttonNew_Click( object sender, System.EventArgs e ) {
            this.StopAllTimer();
            timerTipp.Stop();
            OnStartPlaying();

            // A non-zero timeout keeps matching entries in the first list; only the drawn prefix
            // leaves the second list.
            List.Next( 1000 );

            labelPostfix1.Text = List.Postfix1;
            labelPostfix2.Text = List.Postfix2;
            labelPostfix3.Text = List.Postfix3;

            textBoxSolution.Text = "";

            NumTips = 0;
            // hier wird jetzt gemesen
            List.StartTimeMeasure();

            // hier auch erst einmal
            timerTipp.Start();
            buttonTest.Enabled = false;
            buttonTip.Enabled = false;
            // Stays disabled until timerTipp_Tick enables it 30 seconds later.
            buttonNew.Enabled = false;
            textBoxSolution.Enabled = true;

            labelRichtig.Visible = false;

            buttonNew.Text = "Neu";

            this.AcceptButton = this.buttonTest;

            this.SetTextFocus();
        }

        private void buttonTip_Click( object sender, System.EventArgs e ) {
            this.StopAllTimer();
            timerTipp.Stop();

            // tip braucht diesmal bestimmte Prozedur
            NumTips++;
            // Each tip reveals one more leading letter. With the prefix "xy", the second tip
            // writes "xy", and TextChanged then solves the round. Once NumTips exceeds the prefix
            // length, nothing changes.
            if ( List.Prefix != null && List.Prefix.Length >= NumTips )
                textBoxSolution.Text = List.Prefix.Substring( 0, NumTips );

            buttonTip.Enabled = false;

            timerTipp.Start();
            this.SetTextFocus();
        }

        private void buttonEnd_Click( object sender, System.EventArgs e ) {
            // Stop any running Timer
            this.StopAllTimer();

            timerTipp.Stop();
            Close();
        }

        private void buttonHelp_Click( object sender, System.EventArgs e ) {
            // Stop any running timer
            this.StopAllTimer();

            ShowHelp();
            this.SetTextFocus();
        }

        private void timerHelp_Tick( object sender, System.EventArgs e ) {
            // Stop any running timer
            this.StopAllTimer();

            ShowHelp();
        }

        private void timerTipp_Tick( object sender, System.EventArgs e ) {
            // Stopped so the unlock happens once per start; buttonNew and buttonTip restart it.
            timerTipp.Stop();

            // play the tip only if no other explanation is running
            if ( !Explanation.Running() )
                SpeechCol.EnqueueWave( "TippFreigeschaltet" );

            buttonTip.Enabled = true;
            buttonNew.Enabled = true;

            timerTippPossible.Start();
        }

        private void textBoxSolution_TextChanged( object sender, System.EventArgs e ) {
            if ( textBoxSolution.Text.Length > 0 )
                buttonTest.Enabled = true;
            else {
                buttonTest.Enabled = false;
                return;
            }

            // The whole entry must equal the prefix exactly, with the same case; partial input
            // only enables buttonTest.
            if ( List.Test( textBoxSolution.Text ) ) {
                textBoxSolution.Text = List.Prefix;
                FoundSolution();
            }
        }

        private void timerTippPossible_Tick( object sender, System.EventArgs e ) {
            // Stop any timer
            this.StopAllTimer();

            // Stop any Help and Explanation
            Explanation.Clear();

            // Explanation with arrow
            Explanation.AddPointerOn( buttonTip, 0 );

            Explanation.AddSpeechEntry( "TippMöglich" );
            Explanation.AddSilence( 2000 );

            Explanation.Start();
        }

        private void timerNoReaction_Tick( object sender, System.EventArgs e ) {
            this.StopAllTimer();

            Explanation.Clear();

            Explanation.AddPointerOn( buttonNew, 5500 );
            Explanation.AddPointerOn( buttonEnd, 0 );
            Explanation.AddSpeechEntry( "KeineReaktion" );
            Explanation.AddSilence( 2000 );

            Explanation.Start();
        }

        /// <summary>
        /// Loads a fresh list from the default file, so prefixes removed in earlier rounds are
        /// available again.
        /// </summary>
        public override void OnCreateUserData( string UserID ) {
            // erzeugt eine generelle Startliste
            List = CombiList.FromFile();
        }
    }
}
