/*
 * The main program's menu, daily programme, start actions and user data loading run inside the
 * test process, with the licence state set by the BehindLicenceCheck base. Game forms and yes/no
 * dialogs opened by the code are answered from Forms timers built by AnswerDialogs, so button
 * clicks that show modal windows return. Some tests log the mobile apps hint as run for the
 * current user before building the menu.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace LorroMex.Tests
{
    /// <summary>
    /// LorroMex.exe behind the licence check: the test sets what the check sets.
    /// </summary>
    [Collection("Data")]
    public class MainProgramTests : BehindLicenceCheck
    {
        /// <summary>
        /// Action id of the start hint, logged as run or forbidden per user in the action log.
        /// </summary>
        private const int MobileAppsHintId = 2014102;

        public MainProgramTests() : base("main")
        {
        }

        /// <summary>
        /// Answers the next modal dialog of type T from a Forms timer and counts the dialogs answered.
        /// </summary>
        private static Timer AnswerDialogs<T>(Action<T> answer, Action counted) where T : Form
        {
            // Each tick handles at most one visible dialog of type T; the timer keeps running
            // until the caller disposes it, so several dialogs in a row are each answered and
            // counted.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                counted();
                answer(dialog);
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void MenuHasAButtonPerGameAndEachOpensItsGame()
        {
            CsApplicationData.Data.ActionLog.LogRun(CsUser.CurrentUserId, MobileAppsHintId, true);
            using (MainMenuForm menu = new MainMenuForm())
            {
                menu.Show();
                // Buttons of the single FlowLayoutPanel in order: one per entry of
                // MainMenuForm.Games, then four fixed buttons.
                Button[] buttons = menu.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToArray();
                Assert.Equal(MainMenuForm.Games.Select(g => g.Item1).Concat(new[] { "Tagesprogramm starten", "Anwender", "Internetverbindung", "Programm beenden" }), buttons.Select(b => b.Text));

                Type[] expected =
                {
                    typeof(DordeNo.Tonspiel.Tonspiel), typeof(DordeNo.Luftballons.Luftballons), typeof(DordeNo.Ballonlandung.Ballonlandung),
                    typeof(DordeNo.Wortkombination.Wortkombination), typeof(DordeNo.Textlesung.Textlesung), typeof(DordeNo.KopfrechnenVorlesen),
                    typeof(DordeNo.PfadFinder), typeof(DordeNo.Wortpaare), typeof(DordeNo.WuerfelZaehlen), typeof(DordeNo.SymboleSuchen)
                };
                // The first ten buttons map in order to the expected game types; the answer
                // records the opened form's type and closes it so PerformClick returns.
                for (int game = 0; game < expected.Length; game++)
                {
                    Type opened = null;
                    using (AnswerDialogs<GallaRenGameForm>(f => { opened = f.GetType(); f.Close(); }, () => { }))
                        buttons[game].PerformClick();
                    Assert.Equal(expected[game], opened);
                }
                menu.Close();
            }
        }

        /// <summary>
        /// With the program's registration, a user whose daily programme is made and started
        /// automatically is selected without hanging, and the statistics dialog offers the games.
        /// </summary>
        [Fact]
        public void RegisteredGamesLetTheAutomaticDailyProgrammeStartAndFillTheStatistics()
        {
            // Registration is rebuilt from empty, so the statistics list below holds each game
            // once.
            CsGameProperties.Games.Clear();
            CsGameProperties.AddAllGames();
            CsUser user = new CsUser { Name = "Anna" };
            user.CreateId();
            user.Tagesprogramm.AutomatischStarten = true;
            CsApplicationDataIO.InsertNewUser(user);

            // selected as the user dialog selects, on a thread of its own so that a hang fails
            Thread select = new Thread(() => { CsApplicationData.Data.CurrentUserId = user.Id; user.AdjustSettingsAfterSelection(); }) { IsBackground = true };
            // The background thread and the 20 second Join let a hang fail the test instead of
            // blocking the run.
            select.Start();
            Assert.True(select.Join(TimeSpan.FromSeconds(20)));
            Assert.True(user.Tagesprogramm.Active);
            // The distinct count equals the configured number, so the chosen games are all
            // different.
            Assert.Equal(CsApplicationConfig.Data.TagProgAnzahlÜbungen, user.Tagesprogramm.SelectedGames.Cast<object>().Distinct().Count());

            using (CsStatisticDlg dlg = new CsStatisticDlg(EsGames.Wortpaare, DateTime.Now, true))
            {
                ComboBox games = (ComboBox)dlg.Controls.Find("comboBoxGame", true)[0];
                // Fourteen games are listed, and EsGames.Wortpaare is shown under the name
                // Buchstabenpaare.
                Assert.Equal(14, games.Items.Count);
                Assert.Equal("Buchstabenpaare", ((CsGameProperties)games.SelectedItem).Name);
            }
        }

        /// <summary>
        /// Started from the menu, a daily programme that locks the games not chosen leaves only its
        /// game open; once that game is played the menu records the programme as done and unlocks.
        /// </summary>
        [Fact]
        public void RunningDailyProgrammeLocksTheOtherGamesUntilItIsDone()
        {
            CsApplicationData.Data.ActionLog.LogRun(CsUser.CurrentUserId, MobileAppsHintId, true);
            CsTagesprogramm programm = CsUser.CurrentUser.Tagesprogramm;
            // With automatic creation off, the programme holds only the Zitate game added here,
            // and the other games are locked.
            programm.AutomatischErstellen = false;
            programm.LockNonselectedGames = true;
            programm.SelectedGames.Add(EsGames.Zitate);
            using (MainMenuForm menu = new MainMenuForm())
            {
                menu.Show();
                Button[] buttons = menu.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToArray();
                Button tagesprogramm = buttons.Single(b => b.Text == "Tagesprogramm starten");
                Button zitate = buttons.Single(b => b.Text == "Zitate");
                Button ballonjagd = buttons.Single(b => b.Text == "Ballonjagd");

                tagesprogramm.PerformClick();
                // Starting changes the button text and enables only the programme's game.
                Assert.Equal("Tagesprogramm beenden", tagesprogramm.Text);
                Assert.True(zitate.Enabled);
                Assert.False(ballonjagd.Enabled);

                // A successful Zitate result for the user is added before the game opens, so when
                // its form closes the menu finds the programme game played.
                CsApplicationData.GetGamePlayResults(EsGames.Zitate).Add(new CsPlayResultTime(userId) { Successful = true });
                using (AnswerDialogs<GallaRenGameForm>(f => f.Close(), () => { }))
                    zitate.PerformClick();
                // One completed programme is recorded, the button text reverts and the lock is
                // lifted.
                Assert.Equal(1, CsUser.CurrentUser.ErfüllteTagesprogramme.Count);
                Assert.Equal("Tagesprogramm starten", tagesprogramm.Text);
                Assert.True(ballonjagd.Enabled);
                menu.Close();
            }
        }

        [Fact]
        public void StartActionRunsOnceForAUserAndNotAgainAfterDontShowAgain()
        {
            int shown = 0;
            // Answers No and counts each dialog shown.
            using (AnswerDialogs<CsYesNoMessageDlg>(d => ((Button)d.Controls.Find("buttonNo", true)[0]).PerformClick(), () => shown++))
            {
                FmAppStartActions.Run();
                Assert.Equal(1, shown);
                // After No the hint is forbidden for the user, so the second Run shows nothing.
                Assert.True(CsApplicationData.Data.ActionLog.IsForbidden(CsUser.CurrentUserId, MobileAppsHintId));

                FmAppStartActions.Run();
                Assert.Equal(1, shown);
            }

            // In client-server mode the hint does not show even after the user's log entries are
            // deleted; the flag is reset in finally.
            FmClientServerMode.IsActive = true;
            try
            {
                CsApplicationData.Data.ActionLog.DeleteUser(CsUser.CurrentUserId);
                FmAppStartActions.Run();
                Assert.Equal(1, shown);
            }
            finally
            {
                FmClientServerMode.IsActive = false;
            }
        }

        [Fact]
        public void UserDataWrittenAtTheEndLoadsBackAtTheNextStart()
        {
            // Each load counts one start, so the second load must give the first count plus one.
            Program.LoadUserData();
            int starts = CsApplicationData.Data.AppStartedCount;
            CsUser user = new CsUser { Name = "Bernd" };
            user.CreateId();
            Assert.True(CsApplicationDataIO.InsertNewUser(user));
            Assert.True(CsApplicationDataIO.Save());

            // Clearing Data makes the next LoadUserData read the saved file instead of keeping the
            // data in memory.
            CsApplicationData.Data = null;
            Program.LoadUserData();
            Assert.Equal(starts + 1, CsApplicationData.Data.AppStartedCount);
            Assert.Equal("Bernd", CsApplicationData.Data.GetUserObject(user.Id).Name);
        }
    }
}
