using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Data;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// Melodiespiel, Ballonjagd and Ballonlandung: one round each through the form's own handlers,
    /// behind the licence check (the test sets what the check sets), reading the saved result back
    /// from the user's data file. Needs the installed data (setup/install.sh).
    /// </summary>
    [Collection("Data")]
    public class GameTests1 : BehindLicenceCheck
    {
        public GameTests1() : base("games1")
        {
        }

        #region Helpers
        private static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args);
        }

        private static void Click(object o, string handler)
        {
            Call(o, handler, null, EventArgs.Empty);
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Pumps messages until the condition holds or the time is up.
        /// </summary>
        private static bool PumpUntil(Func<bool> condition, int timeoutMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > timeoutMs) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// A silent WAV of the given length in the test folder.
        /// </summary>
        private string SilentWav(string name, double seconds)
        {
            string path = Path.Combine(dir, name);
            LibraryTests.WriteSilentWave(path, seconds);
            return path;
        }

        [Fact]
        public void SoundQueue_DumpOnEnqueueWaveEndsWhenTheNextIsEnqueued()
        {
            // Ballonlandung: the sinking sound (DumpOnEnqueue) must not hold up the next sound.
            string sinking = SilentWav("long.wav", 3);
            string next = SilentWav("short.wav", 0.2);
            GallaRen.SpeechAndSound.CsSoundQueue.EnqueueWave(sinking, GallaRen.SpeechAndSound.EsSoundPlayMode.DumpOnEnqueue);
            Assert.True(GallaRen.SpeechAndSound.CsSoundQueue.IsPlaying());
            Stopwatch sw = Stopwatch.StartNew();
            GallaRen.SpeechAndSound.CsSoundQueue.EnqueueWave(next);
            Assert.True(PumpUntil(() => !GallaRen.SpeechAndSound.CsSoundQueue.IsPlaying(), 5000));
            Assert.True(sw.ElapsedMilliseconds < 2000, "the long wave was played to its end: " + sw.ElapsedMilliseconds + " ms");

            // A queued wave deleted before its turn is skipped; the queue does not stall.
            string gone = SilentWav("gone.wav", 0.2);
            GallaRen.SpeechAndSound.CsSoundQueue.EnqueueWave(SilentWav("first.wav", 0.3));
            GallaRen.SpeechAndSound.CsSoundQueue.EnqueueWave(gone);
            File.Delete(gone);
            Assert.True(PumpUntil(() => !GallaRen.SpeechAndSound.CsSoundQueue.IsPlaying(), 5000), "the queue stalled at a deleted wave");
        }

        [Fact]
        public void Melodiespiel_MelodyGrowsAndWrongButtonSavesScore()
        {
            var form = new DordeNo.Tonspiel.Tonspiel();
            string[] buttons = { "buttonGelb_Click", "buttonBlau_Click", "buttonRot_Click", "buttonGruen_Click" };
            try
            {
                form.Show();
                Application.DoEvents();

                Click(form, "buttonStart_Click");
                // Round 1: one tone is played, then the user repeats it.
                while (Field<bool>(form, "Playing")) Click(form, "timerPlay_Tick");
                int[] tones = Field<int[]>(form, "Tones");
                Click(form, buttons[tones[0]]);
                Assert.Equal(1, Field<int>(form, "LastTone"));

                // Round 2 plays two tones; the first is repeated right, the second wrong.
                while (Field<bool>(form, "Playing")) Click(form, "timerPlay_Tick");
                Click(form, buttons[tones[0]]);
                Click(form, buttons[(tones[1] + 1) % 4]);

                CsPlayResultPoints result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.Tonspiel)));
                Assert.Equal(1, result.Points);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void Melodiespiel_StartLengthFollowsLastResult()
        {
            CsPlayResultPoints last = new CsPlayResultPoints(userId);
            last.Points = 7;
            CsApplicationData.GetGamePlayResults(EsGames.Tonspiel).Add(last);

            var form = new DordeNo.Tonspiel.Tonspiel();
            try
            {
                form.Show();
                Application.DoEvents();
                // 7 points: the melody starts with 7 / 2 = 3 tones.
                Assert.Equal(2, Field<int>(form, "LastTone"));
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void Ballonjagd_HitsAndPenaltiesAreSavedWhenTimeIsOver()
        {
            var form = new DordeNo.Luftballons.Luftballons();
            try
            {
                form.Show();
                Application.DoEvents();
                Click(form, "ButtonStart_Click");
                var world = Field<DordeNo.Luftballons.BalloonWorld>(form, "World");

                foreach (var balloon in world.FindAllSprites<DordeNo.Luftballons.BalloonSprite>().Where(b => b.Color != world.ForbiddenColor).ToList())
                    balloon.OnClick();
                int plus = world.PlusPunkte;
                Assert.True(plus > 0);

                while (!world.FindAllSprites<DordeNo.Luftballons.BalloonSprite>().Any(b => b.Color == world.ForbiddenColor))
                    world.CreateBalloon();
                world.FindAllSprites<DordeNo.Luftballons.BalloonSprite>().First(b => b.Color == world.ForbiddenColor).OnClick();
                Assert.Equal(-30, world.MinusPunkte);

                world.StartDuck();
                world.Duck.OnClick();
                Assert.Equal(-90, world.PunkteEnten);
                Assert.Equal(Math.Max(0, Math.Max(0, plus - 30) - 90), form.Punkte.CounterValue);

                // The round ends when the countdown runs out.
                Field<GallaRen.Controls.CsCountdownImage>(form, "Stoppuhr").MaxTime = TimeSpan.FromSeconds(1);
                Assert.True(PumpUntil(() => SavedResults(EsGames.Ballonjagd).Length > 0, 10000));

                CsPlayResultPoints result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.Ballonjagd)));
                Assert.Equal(form.Punkte.CounterValue, result.Points);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void Ballonlandung_BurnerAndLandingResultIsSaved()
        {
            var form = new DordeNo.Ballonlandung.Ballonlandung();
            try
            {
                form.Show();
                Application.DoEvents();
                Click(form, "ButtonStart_Click");
                var world = Field<DordeNo.Ballonlandung.BalloonWorld>(form, "AnimWorld");

                // Any key fires the burner (fire frame) as long as it is held.
                Call(form, "Ballonlandung_KeyDown", null, new KeyEventArgs(Keys.Space));
                Assert.Equal(1, world.Balloon.Frame);
                Call(form, "Ballonlandung_KeyUp", null, new KeyEventArgs(Keys.Space));
                Assert.Equal(0, world.Balloon.Frame);

                // Without the burner the balloon sinks: onto the pad or into the water.
                Assert.True(PumpUntil(() => SavedResults(EsGames.Ballonlandung).Length > 0, 60000));
                CsPlayResultPoints result = Assert.IsType<CsPlayResultPoints>(Assert.Single(SavedResults(EsGames.Ballonlandung)));
                // A crash (water, too fast) scores as failed; only a landing on the pad can succeed.
                if (result.Successful)
                    Assert.True(world.Balloon.DestRect.Bottom >= world.Ziel.DestRect.Y + 10);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// A balloon that hits the top edge and then falls onto the pad ends the round once, as a
        /// failure.
        /// </summary>
        [Fact]
        public void Ballonlandung_TopCrashThenFallOntoThePad_SavesOneFailure()
        {
            var form = new DordeNo.Ballonlandung.Ballonlandung();
            try
            {
                form.Show();
                Application.DoEvents();
                Click(form, "ButtonStart_Click");
                var world = Field<DordeNo.Ballonlandung.BalloonWorld>(form, "AnimWorld");
                var balloon = world.Balloon;

                // Without wind, centred over the pad and just past the top edge.
                balloon.ChangeSpeed(0, 0);
                balloon.ChangePosition(world.Ziel.DestRect.X + 58 - balloon.DestRect.Width / 2, -1);
                Assert.True(PumpUntil(() => SavedResults(EsGames.Ballonlandung).Length > 1 || balloon.DestRect.Top > world.ClientRectangle.Bottom, 30000));

                Assert.False(Assert.Single(SavedResults(EsGames.Ballonlandung)).Successful);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }
    }
}
