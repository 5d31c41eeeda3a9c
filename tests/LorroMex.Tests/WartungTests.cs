/*
 * Shows the maintenance form as it appears at a program start and clicks its private buttons,
 * found by reflection, then checks the effect: a closed form, a started process, an upload, a
 * status text or an enabled button. Windows Forms timers on the test thread answer message boxes
 * and the password dialog, while Pump keeps the message loop running until a condition holds or a
 * timeout passes. WebStandIn runs a local web server, points the proxy settings at it and restores
 * them afterwards. ClickAndFindStarted puts the shell scripts from stubs/Shell first in PATH and
 * finds the process they started by reading command lines from /proc.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fm3Wartung;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using LorroMex.Helper;
using LorroMexStubs;
using TalraDor;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace LorroMex.Tests
{
    /// <summary>
    /// The maintenance tool (Fm2Wartung): its form shown as Main shows it, its buttons clicked.
    /// </summary>
    [Collection("Data")]
    public class WartungTests
    {
        private static Button Button(WartungForm form, string name)
        {
            // A wrong field name gives a null, which then fails with a NullReferenceException when
            // the result is used.
            return (Button)typeof(WartungForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Pump(Func<bool> done, int ms)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            // Stops as soon as done() holds or time runs out, and never fails by itself; callers
            // assert on the state afterwards.
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static WartungForm ShowForm()
        {
            // as at a start: the configuration comes from its file (OnShown loads it)
            CsApplicationConfig.Data = null;
            // The form's Shown event arrives through the message loop, so DoEvents lets it run
            // (and load the configuration) before the form is returned.
            WartungForm form = new WartungForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Answers every message box while it runs: "Yes" to the questions, "OK" to the rest (here the
        /// licence check's "Keine Lizenzdatei!", as this machine has no licence). Mono's boxes name
        /// their buttons in English.
        /// </summary>
        private static Timer AnswerBoxes()
        {
            // Owned by the caller, which disposes it through a using block.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Message boxes are recognised by their form type name; the snapshot is taken
                // because clicking a button closes the box and changes OpenForms.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Button[] buttons = box.Controls.OfType<Button>().ToArray();
                    (buttons.FirstOrDefault(b => b.Text == "Yes") ?? buttons.First(b => b.Text == "OK")).PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The stand-in web server with its own folders and the connection-test page; the proxy setting
        /// points at it while it runs, and the connection test forgets its last result.
        /// </summary>
        private sealed class WebStandIn : IDisposable
        {
            /// <summary>
            /// A unique folder for each instance, holding both the served pages and the uploads.
            /// </summary>
            public readonly string Root = Path.Combine(Path.GetTempPath(), "wartung-web-" + Guid.NewGuid().ToString("N"));
            private readonly StandInWebServer server;
            private readonly bool useProxy;
            private readonly string address;
            private readonly int port;

            public string Uploads { get { return Path.Combine(Root, "uploads"); } }

            public WebStandIn()
            {
                Directory.CreateDirectory(Path.Combine(Root, "www", "connectionTest"));
                // The connection test asks for this page, so it has to exist under the served www
                // folder.
                File.WriteAllText(Path.Combine(Root, "www", "connectionTest", "checkConnection.htm"), "<html></html>");
                server = new StandInWebServer(Path.Combine(Root, "www"), Uploads);
                // Started with port 0; the proxy is then pointed at whatever server.Port reports.
                server.Start(0);
                CsProxyConfig config = CsProxyConfig.Data;
                // The previous proxy settings are saved so Dispose can put them back.
                useProxy = config.UseProxy;
                address = config.Address;
                port = config.Port;
                config.UseProxy = true;
                config.Address = "127.0.0.1";
                config.Port = server.Port;
                // The connection test keeps its result in a static flag; clearing it makes the
                // next test actually reach this server, and clearing it again in Dispose keeps
                // later code from reusing a result that came from it.
                ForgetConnectionTest();
            }

            public string[] Received
            {
                // Empty until something has been uploaded, because the uploads folder may not
                // exist yet.
                get { return Directory.Exists(Uploads) ? Directory.GetFiles(Uploads, "*", SearchOption.AllDirectories) : new string[0]; }
            }

            private static void ForgetConnectionTest()
            {
                typeof(TalraDorConnectionTest).GetField("alreadyTested", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }

            public void Dispose()
            {
                server.Stop();
                CsProxyConfig.Data.UseProxy = useProxy;
                CsProxyConfig.Data.Address = address;
                CsProxyConfig.Data.Port = port;
                ForgetConnectionTest();
                // Removes the served pages and all uploads together.
                Directory.Delete(Root, true);
            }
        }

        [Fact]
        public void ProgrammBeenden_ClosesTheTool()
        {
            WartungForm form = ShowForm();

            Button(form, "buttonClose").PerformClick();

            // The close button disposes the form at once.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void SoundTests_RunWithoutError()
        {
            // Sound-test errors are written to this temporary log, which the assertion then
            // searches.
            string log = Path.GetTempFileName();
            string oldLog = FmLogging.LogfilePath;
            string oldDir = Environment.CurrentDirectory;
            FmLogging.LogfilePath = log;
            // Test 1 plays Testsound.wav from the working folder, as started beside Fm2Wartung.exe.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                WartungForm form = ShowForm();
                Button(form, "buttonSoundCheck1").PerformClick();
                Button(form, "buttonSoundCheck2").PerformClick();
                Button(form, "buttonSoundCheck3").PerformClick();
                form.Close();

                // The log must not mention a failed sound test.
                Assert.DoesNotContain("Soundtest", File.ReadAllText(log));
            }
            finally
            {
                // Restored in finally, so later tests log to the usual file and run in the usual
                // folder.
                FmLogging.LogfilePath = oldLog;
                Environment.CurrentDirectory = oldDir;
                File.Delete(log);
            }
        }

        private static string CommandLine(Process p)
        {
            try
            {
                // On Linux this file holds the process arguments separated by NUL characters,
                // which lets callers match whole arguments by including "\0" in a part.
                return File.ReadAllText("/proc/" + p.Id + "/cmdline");
            }
            catch (Exception)
            {
                // An unreadable entry, such as a process that has already exited, yields an empty
                // string, which matches no part and so skips that process.
                return string.Empty;
            }
        }

        /// <summary>
        /// Clicks the button with the stand-ins of stubs/Shell (notepad.exe, explorer.exe) first in PATH
        /// and returns the process it started: the one whose command line holds all the given parts.
        /// </summary>
        private static Process ClickAndFindStarted(string button, out bool closedItself, params string[] parts)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until it reaches the folder that holds the solution
            // file; the scripts sit under its stubs/Shell folder.
            while (!File.Exists(Path.Combine(root, "LorroMex.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            // Colon-separated, as on Unix; putting the scripts first makes them win over any
            // program of the same name.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "Shell") + ":" + oldPath);
            try
            {
                WartungForm form = ShowForm();
                Button(form, button).PerformClick();
                // Recorded before the test closes the form itself, so it tells whether the button
                // closed the tool.
                closedItself = form.IsDisposed;
                if (!closedItself)
                    form.Close();

                Process started = null;
                // Polls for up to ten seconds for a process whose command line contains every
                // part; returns null if none shows up in time.
                Pump(() => (started = Process.GetProcesses().FirstOrDefault(p => parts.All(CommandLine(p).Contains))) != null, 10000);
                return started;
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", oldPath);
            }
        }

        [Fact]
        public void LogAnzeigen_ShowsTheLogFile()
        {
            // The log file has to exist for the viewer to open it.
            if (!File.Exists(FmGamePath.LogFile))
                File.AppendAllText(FmGamePath.LogFile, string.Empty);

            // the editor stand-in shows the file in an X window (xmessage)
            bool closed;
            // The leading NUL matches the log path only at the start of an argument.
            Process shown = ClickAndFindStarted("buttonOpenLog", out closed, "xmessage", "\0" + FmGamePath.LogFile);
            Assert.NotNull(shown);
            shown.Kill();
        }

        [Fact]
        public void LogVerzeichnis_OpensTheLogFolder()
        {
            if (!File.Exists(FmGamePath.LogFile))
                File.AppendAllText(FmGamePath.LogFile, string.Empty);

            // the Explorer stand-in lists the folder in an X window titled with it
            bool closed;
            // The NULs on both sides make the folder the whole title argument, so a longer path
            // does not match.
            Process shown = ClickAndFindStarted("buttonExplorerLog", out closed, "xmessage", "-title\0" + Path.GetDirectoryName(FmGamePath.LogFile) + "\0");
            Assert.NotNull(shown);
            shown.Kill();
        }

        [Fact]
        public void UebungsdatenVerzeichnis_OpensTheFolderOfTheBackslashPath()
        {
            // When the exercise data file is missing, it is created from empty data and deleted
            // again afterwards; an existing file is left as it was.
            string appData = CsApplicationDataSingleUser.GetPath();
            bool existed = File.Exists(appData);
            if (!existed)
                Assert.True(CsApplicationDataSingleUser.Save(CsApplicationData.CreateEmptyAppDataWithDefaultUser()));
            try
            {
                bool closed;
                // The configured folder uses backslashes, and the expected title has them turned
                // into forward slashes.
                Process shown = ClickAndFindStarted("buttonExplorerAppData", out closed, "xmessage", "-title\0" + FmGamePath.ApplicationData.Replace('\\', '/') + "\0");
                Assert.NotNull(shown);
                shown.Kill();
            }
            finally
            {
                if (!existed)
                    File.Delete(appData);
            }
        }

        [Fact]
        public void Programmaktualisierung_StartsFmUpdateCheckAndClosesTheTool()
        {
            using (new WebStandIn())
            using (AnswerBoxes())
            {
                bool closed;
                // The started process is recognised by the update program's path in its command
                // line.
                Process started = ClickAndFindStarted("buttonCheckUpdate", out closed, FmInstPath.CheckUpdateProgPath);
                Assert.NotNull(started);
                started.Kill();
                // Starting the update check also closes the tool.
                Assert.True(closed);
            }
        }

        [Fact]
        public void LogSenden_ArrivesAtTheVendor()
        {
            // A unique marker identifies this run's log text among everything that was uploaded.
            string marker = "Wartungstest " + Guid.NewGuid().ToString("N");
            File.AppendAllText(FmGamePath.LogFile, marker + Environment.NewLine);
            using (WebStandIn web = new WebStandIn())
            using (AnswerBoxes())
            {
                WartungForm form = ShowForm();
                Button(form, "buttonSendLog").PerformClick();
                form.Close();

                // Some uploaded file contains the marker, so the log reached the server.
                Assert.Contains(web.Received, f => File.ReadAllText(f).Contains(marker));
            }
        }

        [Fact]
        public void UebungsdatenSenden_ArrivesAtTheVendor()
        {
            string appData = CsApplicationDataSingleUser.GetPath();
            bool existed = File.Exists(appData);
            if (!existed)
                Assert.True(CsApplicationDataSingleUser.Save(CsApplicationData.CreateEmptyAppDataWithDefaultUser()));
            try
            {
                using (WebStandIn web = new WebStandIn())
                using (AnswerBoxes())
                {
                    WartungForm form = ShowForm();
                    Label status = (Label)typeof(WartungForm).GetField("labelStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Button(form, "buttonSendAppData").PerformClick();
                    // The upload runs in the background, so this waits up to 30 s for the status
                    // to leave its in-progress text.
                    Pump(() => status.Text != "Die Übungsdaten werden übertragen...", 30000);
                    form.Close();

                    Assert.Equal("Datenübertragung ist abgeschlossen.", status.Text);
                    // One uploaded file must match the exercise data byte for byte.
                    Assert.Contains(web.Received, f => File.ReadAllBytes(f).SequenceEqual(File.ReadAllBytes(appData)));
                }
            }
            finally
            {
                if (!existed)
                    File.Delete(appData);
            }
        }

        [Fact]
        public void Fernwartung_IsEnabledOnlyWhenTheProgramIsThere()
        {
            string program = Path.Combine(FmInstPath.SystemAppBinPath, "Fernwartung.exe");
            // The program must not exist beforehand, or the first half of the test would prove
            // nothing.
            Assert.False(File.Exists(program));
            using (new WebStandIn())
            using (AnswerBoxes())
            {
                WartungForm without = ShowForm();
                bool enabledWithout = Button(without, "buttonFernwartung").Enabled;
                without.Close();

                // An empty file is enough to enable the button, since only its presence matters.
                File.WriteAllText(program, string.Empty);
                try
                {
                    WartungForm with = ShowForm();
                    bool enabledWith = Button(with, "buttonFernwartung").Enabled;
                    with.Close();

                    // Asserted after both forms are closed, so a failure leaves no form open.
                    Assert.False(enabledWithout);
                    Assert.True(enabledWith);
                }
                finally
                {
                    File.Delete(program);
                }
            }
        }

        /// <summary>Shows the tool with a password in the configuration file and types the given entry.</summary>
        private static bool StaysOpenWithPassword(string entry)
        {
            // On the first tick that finds a visible password dialog, the timer stops itself,
            // types the entry and confirms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                CsPwdDlg dlg = Application.OpenForms.OfType<CsPwdDlg>().FirstOrDefault(f => f.Visible);
                if (dlg == null)
                    return;
                timer.Stop();
                dlg.Controls.Find("textBoxPwd", true)[0].Text = entry;
                dlg.AcceptButton.PerformClick();
            };
            using (timer)
            {
                timer.Start();
                WartungForm form = ShowForm();
                // A stopped timer means the dialog was answered; the wait gives up after ten
                // seconds.
                Pump(() => !timer.Enabled, 10000);
                // Lets the form react to the answer before its state is read.
                Application.DoEvents();
                bool open = !form.IsDisposed;
                if (open)
                    form.Close();
                return open;
            }
        }

        [Fact]
        public void PasswordInTheConfiguration_IsAskedAtStartAndAWrongOneClosesTheTool()
        {
            string file = CsApplicationConfig.GetPath();
            // The configuration file is saved as raw bytes, or null when it does not exist, so
            // finally can restore it or delete it exactly.
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            CsApplicationConfig oldData = CsApplicationConfig.Data;
            try
            {
                CsApplicationConfig.Data = new CsApplicationConfig { Password = "geheim" };
                CsApplicationConfig.Data.Save();

                // A wrong entry closes the tool, and the right one keeps it open.
                Assert.False(StaysOpenWithPassword("falsch"));
                Assert.True(StaysOpenWithPassword("geheim"));
            }
            finally
            {
                if (before != null)
                    File.WriteAllBytes(file, before);
                else
                    File.Delete(file);
                // Puts the cached configuration object back as well as the file.
                CsApplicationConfig.Data = oldData;
            }
        }

        [Fact]
        public void SeriennummerAnzeigen_WithoutLicenceFileStopsAtTheLicenceCheck()
        {
            // The test relies on there being no licence file on the machine.
            Assert.False(File.Exists(FmInstPath.LicenseFile));
            string message = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // Records the box title and the texts of its controls, followed by the private
                    // message text.
                    message = box.Controls.Cast<Control>().Aggregate(box.Text, (t, c) => t + " " + c.Text);
                    message += " " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
            };
            using (timer)
            {
                timer.Start();
                WartungForm form = ShowForm();
                // The click throws after the licence check's message has been answered.
                Assert.ThrowsAny<Exception>(() => Button(form, "buttonShowSerNum").PerformClick());
                form.Close();
            }

            Assert.Contains("Keine Lizenzdatei!", message);
            // No serial-number form was opened.
            Assert.Empty(Application.OpenForms.OfType<LorroMex.SerNum.SerialNumberDeleteForm>());
        }
    }
}
