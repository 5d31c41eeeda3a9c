/*
 * Drives the library's user, daily-programme, statistics, highscore and help dialogs as a person
 * would, then checks what they leave in the static application data. A test passes a call that
 * shows modal dialogs to RunScript. RunScript's Forms timer ticks on the UI thread while that call
 * sits in a dialog's message loop. On each tick, the step at the head of the queue may act on the
 * top visible form, which it finds by type, setting texts and clicking buttons by control name.
 * The constructor and Dispose swap the static configuration, application data and user data path
 * around each test, so tests share no users or settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Chart;
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace LorroMex.Tests
{
    /// <summary>
    /// The library dialogs as the user dialog opens them: users, daily programme, statistics,
    /// highscores and spoken help. Each modal dialog is served by a script of steps on a Forms timer.
    /// </summary>
    [Collection("Data")]
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// A new folder per test, since xUnit builds a new instance of the class for each test; the
        /// Guid keeps runs from meeting each other's data files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ui-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read in the field initializer, which runs before the constructor replaces
        /// CsApplicationConfig.Data, so Dispose can put the earlier configuration back.
        /// </summary>
        private readonly CsApplicationConfig config = CsApplicationConfig.Data;

        public DialogTests()
        {
            // the users' data file goes to a folder of its own
            Directory.CreateDirectory(dir);
            FmInstPath.AlternativeUserApplicationDataPath = dir;
            // A fresh configuration per test, so the password and protection flags set in one test
            // don't reach the next.
            CsApplicationConfig.Data = new CsApplicationConfig();
            CsApplicationData.Data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
        }

        public void Dispose()
        {
            // Restores the static state in the reverse of the constructor; the folder delete
            // swallows its errors, so a file still held open can't turn cleanup into a failure.
            CsApplicationData.Data = null;
            CsApplicationConfig.Data = config;
            FmInstPath.AlternativeUserApplicationDataPath = null;
            try { Directory.Delete(dir, true); } catch { }
        }

        [Fact]
        public void UserDialogCreatesChangesDeletesAndSelectsUsers()
        {
            // The first step accepts either start: if the new-user dialog is already on top, the
            // step counts as done without acting; otherwise it clicks "Neu" on the user list. The
            // script then creates Erika, renames her, adds Otto, presses Delete and confirms, and
            // closes with OK. The assertions below expect Otto to be the one removed.
            bool selected = RunScript(() => CsUserDlg.SelectUser(),
                // with no user the dialog starts the new-user dialog when it is activated (or by "Neu")
                () => Top() is InsertUserDlg || (Top() is CsUserDlg u && Click(u, "buttonNew")),
                Step<InsertUserDlg>(d => { SetText(d, "textBoxUser", "Erika"); Click(d, "buttonOK"); }),
                Step<CsUserDlg>(d => Click(d, "buttonChange")),
                Step<InsertUserDlg>(d => { SetText(d, "textBoxUser", "Erika Beispiel"); Click(d, "buttonOK"); }),
                Step<CsUserDlg>(d => Click(d, "buttonNew")),
                Step<InsertUserDlg>(d => { SetText(d, "textBoxUser", "Otto"); Click(d, "buttonOK"); }),
                Step<CsUserDlg>(d => Click(d, "buttonDelete")),
                Step<CsYesNoMessageDlg>(d => Click(d, "buttonYes")),
                Step<CsUserDlg>(d => Click(d, "buttonOK")));

            Assert.True(selected);
            // RealUserNames leaves out the standard user, so only the names typed here count, and
            // the rename must replace Erika rather than add a second user.
            Assert.Equal(new[] { "Erika Beispiel" }, RealUserNames());
            Assert.Equal("Erika Beispiel", CsUser.CurrentUser.Name);
        }

        [Fact]
        public void WrongPasswordRefusesTheProtectedAction()
        {
            AddUser("Erika");
            // With a password set and deletion protected, the script expects Delete to ask through
            // CsPwdDlg first.
            CsApplicationConfig.Data.Password = "geheim";
            CsApplicationConfig.Data.PwdDeleteUserProtection = true;

            // The wrong password must lead straight back to the user list. Had a yes/no question
            // opened instead, Step<CsUserDlg> would wait until the deadline closed everything, and
            // Assert.Empty in RunScript would fail. The right password reaches the question, which
            // is answered No, so Erika stays.
            RunScript(() => CsUserDlg.SelectUser(),
                Step<CsUserDlg>(d => Click(d, "buttonDelete")),
                Step<CsPwdDlg>(d => { d.Controls.OfType<TextBox>().First().Text = "falsch"; d.AcceptButton.PerformClick(); }),
                Step<CsUserDlg>(d => Click(d, "buttonDelete")),
                Step<CsPwdDlg>(d => { d.Controls.OfType<TextBox>().First().Text = "geheim"; d.AcceptButton.PerformClick(); }),
                Step<CsYesNoMessageDlg>(d => Click(d, "buttonNo")),
                Step<CsUserDlg>(d => Click(d, "buttonCancel")));

            // the wrong password asked no yes/no question; the right one did
            Assert.Equal(new[] { "Erika" }, RealUserNames());
        }

        [Fact]
        public void EmptyUserNameIsRefused()
        {
            bool stayedOpen = false;
            // The OK click here is synchronous, not posted through Click, so Visible can be read
            // right after it: a name of spaces only must leave the dialog open, and Cancel then
            // ends it with no user created.
            bool created = RunScript(() => InsertUserDlg.ChangeUserSettings(null, null),
                Step<InsertUserDlg>(d => { SetText(d, "textBoxUser", "   "); ((Button)Find(d, "buttonOK")).PerformClick(); stayedOpen = d.Visible; d.CancelButton.PerformClick(); }));

            Assert.True(stayedOpen);
            Assert.False(created);
            Assert.Empty(RealUserNames());
        }

        [Fact]
        public void DailyProgrammeIsSavedWithTheUserAndReadBack()
        {
            AddUser("Erika");
            RunScript(() => CsUserDlg.SelectUser(),
                Step<CsUserDlg>(d => Click(d, "buttonTagesprogramm")),
                Step<CsTagesprogrammDlg>(d =>
                {
                    // Sets every entry explicitly, ticking only the two games, so entries ticked
                    // beforehand can't slip into the saved programme.
                    foreach (CsTagesProgrammEntry entry in Find(d, "groupBoxÜbungen").Controls.OfType<CsTagesProgrammEntry>())
                        entry.Checked = entry.GameId == EsGames.Ballonjagd || entry.GameId == EsGames.Zitate;
                    Click(d, "buttonOk");
                }),
                Step<CsUserDlg>(d => Click(d, "buttonCancel")));

            // read back from the saved file
            CsApplicationData.Data = null;
            CsUser user = CsApplicationData.Data.UserCollection.Cast<CsUser>().Single(u => u.Name == "Erika");
            Assert.True(user.Tagesprogramm.IsSelected(EsGames.Ballonjagd));
            Assert.True(user.Tagesprogramm.IsSelected(EsGames.Zitate));
            Assert.False(user.Tagesprogramm.IsSelected(EsGames.Wortpaare));
            // A new dialog for that user must show the same two games ticked; both sides are
            // sorted, so the order of the entries in the group box doesn't matter.
            using (CsTagesprogrammDlg dlg = new CsTagesprogrammDlg(user))
                Assert.Equal(new[] { EsGames.Ballonjagd, EsGames.Zitate }.OrderBy(g => g),
                    Find(dlg, "groupBoxÜbungen").Controls.OfType<CsTagesProgrammEntry>().Where(e => e.Checked).Select(e => e.GameId).OrderBy(g => g));
        }

        [Fact]
        public void StatisticsDialogDrawsTheValuesOfThePlayResults()
        {
            CsUser user = AddUser("Erika");
            CsApplicationDataIO.ChangeUser(user);
            // One result a day on consecutive days, so the daily curve is expected to hold one
            // point per result: 10, then 30, in date order.
            AddResult(EsGames.Wortpaare, user, 10, DateTime.Today.AddDays(-1));
            AddResult(EsGames.Wortpaare, user, 30, DateTime.Today);

            double[] points = null;
            RunScript(() => CsUserDlg.SelectUser(),
                Step<CsUserDlg>(d => Click(d, "buttonStatistik")),
                Step<CsStatisticDlg>(d =>
                {
                    // Reads the Y values of the first curve of the first chart on the dialog while
                    // the dialog is still open.
                    var curve = d.Controls.OfType<CsChartControl>().First().Pane.CurveList[0];
                    points = Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y).ToArray();
                    Click(d, "buttonClose");
                }),
                Step<CsUserDlg>(d => Click(d, "buttonCancel")));

            Assert.Equal(new double[] { 10, 30 }, points);
        }

        [Fact]
        public void WeeklyStatisticsAveragesTheResultsOfOneWeekInOnePoint()
        {
            CsUser user = AddUser("Erika");
            CsApplicationDataIO.ChangeUser(user);
            // Wednesday morning and Saturday afternoon of one week, which starts on Sunday
            AddResult(EsGames.Wortpaare, user, 10, new DateTime(2026, 12, 2, 10, 0, 0));
            // Both results fall in one week, so the weekly mode must merge them into one point:
            // (10 + 30) / 2 = 20.
            AddResult(EsGames.Wortpaare, user, 30, new DateTime(2026, 12, 5, 14, 0, 0));

            // Built but never shown: the mode is switched through the combo box as a user would,
            // and the curve is read straight after.
            using (CsStatisticDlg dlg = new CsStatisticDlg(EsGames.Wortpaare, DateTime.Now, false))
            {
                ((ComboBox)Find(dlg, "comboBoxMode")).SelectedItem = CsStatisticMode.ModeDevelopmentWeekly;
                var curve = dlg.Controls.OfType<CsChartControl>().First().Pane.CurveList[0];
                Assert.Equal(new double[] { 20 }, Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y));
            }
        }

        [Fact]
        public void HighscoreDialogListsTheResultsBestFirst()
        {
            CsUser user = AddUser("Erika");
            CsApplicationDataIO.ChangeUser(user);
            CsGameProperties.AddAllGames();
            AddResult(EsGames.Ballonjagd, user, 20, DateTime.Now.AddMinutes(-2));
            AddResult(EsGames.Ballonjagd, user, 50, DateTime.Now.AddMinutes(-1));

            string[] rows = null;
            // 35 lies between the two saved results, so the list also shows where a new entry is
            // placed.
            CsPlayResultPoints result = new CsPlayResultPoints(user.Id) { Points = 35, Successful = true };
            // InsertEntry is wrapped to return true only because RunScript needs a result; the
            // highscore dialog is the one modal dialog served.
            RunScript(() => { CsHighscore.InsertEntry(result, EsGames.Ballonjagd); return true; },
                Step<CsHighscoreDlg>(d =>
                {
                    // Sub-items 2 and 3 of each row hold the user's name and the result's text.
                    rows = d.Controls.OfType<ListView>().First().Items.Cast<ListViewItem>()
                        .Select(i => i.SubItems[2].Text + " " + i.SubItems[3].Text).ToArray();
                    Click(d, "buttonOK");
                }));

            // Best first: 50, then the new 35, then 20. Text builds each expected string through
            // CsPlayResultPoints.ToString, so the check follows the result's own formatting.
            Assert.Equal(new[] { "Erika " + Text(50), "Erika " + Text(35), "Erika " + Text(20) }, rows);
        }

        [Fact]
        public void SpokenHelpStartsTheExplanationAndStopAllTimerStopsIt()
        {
            CsUser user = AddUser("Erika");
            // Not run through RunScript: the dialog is shown modeless, and DoEvents handles its
            // pending messages before Explanation is read.
            using (CsTagesprogrammDlg dlg = new CsTagesprogrammDlg(user))
            {
                dlg.Show();
                Application.DoEvents();
                Assert.NotNull(dlg.Explanation);

                ((Button)Find(dlg, "buttonHelp")).PerformClick();
                Assert.True(dlg.Explanation.Running());

                dlg.StopAllTimer();
                // StopAllTimer must halt the explanation that the help button started.
                Assert.False(dlg.Explanation.Running());
                dlg.Close();
            }
        }

        #region Helpers
        private static CsUser AddUser(string name)
        {
            CsUser user = new CsUser();
            user.CreateId();
            user.Name = name;
            CsApplicationDataIO.InsertNewUser(user);
            return user;
        }

        private static void AddResult(EsGames game, CsUser user, int points, DateTime date)
        {
            // Adds the result straight to the game's list in the current data, without playing the
            // game, so the dialogs have values to show.
            CsApplicationData.GetGamePlayResults(game).Add(new CsPlayResultPoints(user.Id) { Points = points, Successful = true, Date = date });
        }

        private static string Text(int points)
        {
            // Gives the text that the highscore check compares each row against.
            return new CsPlayResultPoints { Points = points }.ToString();
        }

        private static string[] RealUserNames()
        {
            // Skips the standard user, so a data set holding only that user yields an empty array.
            return CsApplicationData.Data.UserCollection.Cast<CsUser>().Where(u => !u.IsStandardUser).Select(u => u.Name).ToArray();
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all nested controls and takes the first match; a missing name gives an
            // empty array and so an IndexOutOfRangeException.
            return parent.Controls.Find(name, true)[0];
        }

        private static void SetText(Form form, string name, string text)
        {
            Find(form, name).Text = text;
        }

        /// <summary>Clicks after the timer's tick, since the click may open a modal dialog.</summary>
        private static bool Click(Form form, string button)
        {
            // BeginInvoke posts the click, so the tick handler returns and clears busy first. A
            // click that opens a modal dialog then runs that dialog's loop outside the handler,
            // where later ticks can still play steps. Returning true lets Click stand inside a
            // step's || expression.
            form.BeginInvoke((MethodInvoker)(() => ((Button)Find(form, button)).PerformClick()));
            return true;
        }

        private static Form Top()
        {
            // The last visible form in OpenForms is taken as the newest dialog; CsPointerForm is
            // skipped, and null comes back when no form is visible.
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !(f is CsPointerForm));
        }

        /// <summary>A step acts on the top visible form once it is a T.</summary>
        private static Func<bool> Step<T>(Action<T> act) where T : Form
        {
            return () =>
            {
                // A step whose form is not yet on top returns false, and RunScript keeps it at the
                // head of the queue for the next tick.
                T top = Top() as T;
                if (top == null)
                    return false;
                act(top);
                return true;
            };
        }

        /// <summary>
        /// Runs call (which shows modal dialogs) while a Forms timer plays the steps in order; after
        /// 30 s every open form is closed, so no test waits for a person. All steps must have run.
        /// </summary>
        private static TResult RunScript<TResult>(Func<TResult> call, params Func<bool>[] steps)
        {
            Queue<Func<bool>> pending = new Queue<Func<bool>>(steps);
            // Thirty seconds for the whole script, counted from its start.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            DateTime nextStep = DateTime.Now;
            // Ticks every 100 ms on the UI thread, so ticks also fire while call blocks in a modal
            // dialog.
            using (Timer timer = new Timer { Interval = 100 })
            {
                bool busy = false;
                timer.Tick += delegate
                {
                    // Makes a nested tick return at once while a step's action still runs, for
                    // example when the action pumps messages, so two steps never overlap.
                    if (busy)
                        return;
                    busy = true;
                    if (DateTime.Now > deadline)
                    {
                        // Closes the newest form first and works from a copy, because closing
                        // removes forms from OpenForms. This ends the modal loops, so call returns
                        // and the assertion below reports the steps left.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                            f.Close();
                    }
                    // each step waits for the previous one's click to take effect
                    else if (pending.Count > 0 && DateTime.Now >= nextStep && pending.Peek()())
                    {
                        pending.Dequeue();
                        nextStep = DateTime.Now.AddMilliseconds(400);
                    }
                    busy = false;
                };
                timer.Start();
                // Blocks until the last modal dialog closes; every step runs from timer ticks
                // during this call.
                TResult result = call();
                // A step still queued means the script stalled before reaching it.
                Assert.Empty(pending);
                return result;
            }
        }
        #endregion
    }
}
