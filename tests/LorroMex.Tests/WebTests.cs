using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using GallaRen.Version;
using LorroMexStubs;
using RenreVio;
using TalraDor;
using TalraDor.Update;
using TalraDor.Upload;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace LorroMex.Tests
{
    /// <summary>
    /// Update check and download, background check, upload, proxy dialog and connection test against
    /// the stand-in web server, reached through the program's own proxy setting.
    /// </summary>
    [Collection("Data")]
    public class WebTests
    {
        private const string SetupUrl = "http://www.update-host.example/update/LorroMexUpdate.exe";

        [Fact]
        public void UpdateCheckOffersNewerVersionAndJaDownloadsIt()
        {
            // Entries are placed relative to the installed version number: with local 100,
            // Entry(110, 100, ...) is newer and builds on the installed version, so it is offered.
            int local = VersionsInfoLocal.Read().VersionsNummer;
            using (StandIn web = new StandIn(Entry(local + 10, local, "9.9.9", SetupUrl, null)))
            {
                string downloaded = Path.Combine(Path.GetTempPath(), "LorroMexUpdate.exe");
                // Removing the target first keeps the final byte comparison from passing on a file
                // left over from an earlier run.
                File.Delete(downloaded);
                string offer = null;
                WebVersionsInfo update;
                // The step waits until the dialog shows buttonLoad, keeps the status text and
                // presses the button; CheckForUpdate then returns the offered entry.
                using (Watch(() =>
                {
                    UpdateCheckGui gui = Open<UpdateCheckGui>();
                    if (gui == null || !Find(gui, "buttonLoad").Visible)
                        return false;
                    offer = Find(gui, "labelStatus").Text;
                    Click(gui, "buttonLoad");
                    return true;
                }))
                    update = UpdateCheckGui.CheckForUpdate();

                Assert.Contains("Version 9.9.9 verfügbar", offer);
                Assert.Equal(SetupUrl, update.DownloadUrl);

                // Running the Windows setup is the step this machine can't do: its error message is closed.
                using (Watch(() =>
                {
                    // This step never returns true, so it keeps closing every form other than the
                    // download window until DownloadAndRun returns and the using disposes the
                    // timer; after 20 seconds it closes all forms.
                    Form other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is TalraDor.Download.DownloadForm));
                    if (other != null)
                        other.Close();
                    return false;
                }, 20))
                    UpdateDownloader.DownloadAndRun(update);

                // StandIn wrote 16 random bytes as the setup, so equal bytes show the file came
                // from this server instance.
                Assert.Equal(File.ReadAllBytes(Path.Combine(web.Www, "update", "LorroMexUpdate.exe")), File.ReadAllBytes(downloaded));
            }
        }

        [Fact]
        public void UpdateCheckSaysThereIsNoneWhenNothingIsNewer()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            // An entry whose id equals the installed version is not newer, so no update is
            // offered.
            using (new StandIn(Entry(local, local - 10, "gleich", SetupUrl, null)))
            {
                string status = null;
                WebVersionsInfo update;
                using (Watch(() =>
                {
                    UpdateCheckGui gui = Open<UpdateCheckGui>();
                    // The status is read only once buttonCancel is enabled.
                    if (gui == null || !Find(gui, "buttonCancel").Enabled)
                        return false;
                    status = Find(gui, "labelStatus").Text;
                    Click(gui, "buttonCancel");
                    return true;
                }))
                    update = UpdateCheckGui.CheckForUpdate();

                Assert.Null(update);
                Assert.Equal("Es ist keine Aktualisierung verfügbar.\n", status);
            }
        }

        [Fact]
        public void WrongSpecialUpdateKeyFindsNothing()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            // The entry has idvor 0 and a key, so it should be offered only when the matching key
            // is entered.
            using (new StandIn(Entry(local + 20, 0, "spezial", SetupUrl, "geheim")))
            {
                // The step counter spreads the work over several ticks: open the key input, enter
                // a wrong key, then read the result once the key dialog is gone and the status no
                // longer reads "Prüfung läuft...".
                int step = 0;
                string status = null;
                bool lockShown = false;
                WebVersionsInfo update;
                using (Watch(() =>
                {
                    UpdateCheckGui gui = Open<UpdateCheckGui>();
                    // Both forms are looked up on every tick; keyInput becomes null once the key
                    // dialog is no longer visible, which the last stage relies on.
                    VersionKeyInputGui keyInput = Open<VersionKeyInputGui>();
                    if (gui == null)
                        return false;
                    if (step == 0 && Find(gui, "buttonKeyInput").Enabled)
                    {
                        step = 1;
                        Click(gui, "buttonKeyInput");
                    }
                    else if (step == 1 && keyInput != null)
                    {
                        step = 2;
                        // "falsch" does not match "geheim" in any spelling or spacing.
                        Find(keyInput, "textBoxKey").Text = "falsch";
                        Click(keyInput, "buttonOk");
                    }
                    else if (step == 2 && keyInput == null && Find(gui, "labelStatus").Text != "Prüfung läuft...")
                    {
                        status = Find(gui, "labelStatus").Text;
                        lockShown = Find(gui, "pictureBoxLockStatus").Visible;
                        Click(gui, "buttonCancel");
                        return true;
                    }
                    return false;
                }))
                    update = UpdateCheckGui.CheckForUpdate();

                Assert.Null(update);
                Assert.True(lockShown);
                Assert.Equal("Es ist keine Aktualisierung verfügbar.\n", status);
            }
        }

        [Fact]
        public void NewerVersionThatDoesNotFitTheInstalledOneIsNotPossible()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            // idvor is local + 5, above the installed version, so the newer entry cannot be
            // applied: with local 100 the entry 110 needs 105 installed.
            using (new StandIn(Entry(local + 10, local + 5, "9.9.9", SetupUrl, null)))
            {
                CheckUpdateResults result;
                // FindMatchingUpdate is called directly without any dialog; a null key means no
                // special key was entered.
                Assert.Null(UpdateCheck.FindMatchingUpdate(null, out result));
                Assert.Equal(CheckUpdateResults.UpdateNotPossible, result);
            }
        }

        [Fact]
        public void SpecialUpdateKeyIsComparedWithoutCaseAndOuterBlanks()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            // Two sections in one file: "normal" at local + 10 with no key and "spezial" at local
            // + 20 needing "geheim".
            using (new StandIn(Entry(local + 10, local, "normal", SetupUrl, null) + Entry(local + 20, 0, "spezial", SetupUrl, "geheim")))
            {
                CheckUpdateResults result;
                // " GeHeim " differs from "geheim" only in case and outer blanks, yet it still
                // selects the higher special entry, while a null key finds only the normal one.
                Assert.Equal("spezial", UpdateCheck.FindMatchingUpdate(" GeHeim ", out result).VersionsText);
                Assert.Equal("normal", UpdateCheck.FindMatchingUpdate(null, out result).VersionsText);
            }
        }

        [Fact]
        public void DownloadOfAMissingFileShowsAnErrorAndStartsNothing()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            // The versions file is empty; the test builds the update entry itself and points it at
            // Fehlt.exe, which StandIn never writes.
            using (new StandIn(""))
            {
                WebVersionsInfo update = new WebVersionsInfo { Id = local + 10, DownloadUrl = "http://www.update-host.example/update/Fehlt.exe" };
                string message = null;
                bool started;
                using (Watch(() =>
                {
                    // Any open form other than the download window is taken to be the error box;
                    // its type name is recorded and it is closed.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is TalraDor.Download.DownloadForm));
                    if (box == null)
                        return false;
                    message = box.GetType().Name;
                    box.Close();
                    return true;
                }))
                    started = UpdateDownloader.DownloadAndRun(update);

                Assert.False(started);
                Assert.Contains("MessageBox", message);
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Fehlt.exe")));
            }
        }

        [Fact]
        public void BackgroundCheckRaisesUpdateFoundForNewerVersion()
        {
            int local = VersionsInfoLocal.Read().VersionsNummer;
            using (new StandIn(Entry(local + 10, local, "9.9.9", SetupUrl, null)))
            {
                // The event is awaited with a ManualResetEvent bounded to 30 seconds instead of a
                // Watch timer, because no dialog is expected.
                UpdateCheckBackground check = new UpdateCheckBackground();
                WebVersionsInfo found = null;
                ManualResetEvent raised = new ManualResetEvent(false);
                check.UpdateFound += update => { found = update; raised.Set(); };

                check.StartCheck();

                Assert.True(raised.WaitOne(30000));
                Assert.Equal(local + 10, found.Id);
            }
        }

        [Fact]
        public void UploadedPracticeDataArrivesAtTheServer()
        {
            using (StandIn web = new StandIn(""))
            {
                // The file sits in Root, outside both Www and Uploads, so a copy in Uploads can
                // only have arrived through the upload.
                string file = Path.Combine(web.Root, "AppData.xml");
                File.WriteAllText(file, "<CsApplicationData>Übungsdaten</CsApplicationData>");
                bool uploaded;
                // The step never succeeds; the timer only supplies the 40-second limit that closes
                // all forms if the upload window stays open.
                using (Watch(() => false))
                    uploaded = UploadForm.UploadAndShow(file, "Übungsdaten senden", "Test");

                Assert.True(uploaded);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(web.Uploads, "AppData.xml")));
            }
        }

        [Fact]
        public void UploadWithoutServerShowsTheErrorMessage()
        {
            using (StandIn web = new StandIn(""))
            {
                string file = Path.Combine(web.Root, "AppData.xml");
                File.WriteAllText(file, "<CsApplicationData/>");
                // The server stops while the proxy setting still names its port, so the upload
                // cannot connect.
                web.Server.Stop();
                string message = null;
                bool uploaded;
                using (Watch(() =>
                {
                    // Any form other than the upload window is taken to be the error box.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is UploadForm));
                    if (box == null)
                        return false;
                    message = box.GetType().Name;
                    box.Close();
                    return true;
                }))
                    uploaded = UploadForm.UploadAndShow(file, "Übungsdaten senden", "Test");

                Assert.False(uploaded);
                Assert.Contains("MessageBox", message);
                Assert.Empty(Directory.GetFiles(web.Uploads));
            }
        }

        [Fact]
        public void ProxySettingsSavedInTheDialogLoadBack()
        {
            // The current settings file is kept so the finally block can restore it.
            string path = Path.Combine(GallaRen.Controls.FmGamePath.ApplicationData, "ProxySettings.xml");
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                using (CsProxyInputForm form = new CsProxyInputForm())
                {
                    // The form is shown because Button.PerformClick does nothing while the button
                    // cannot be selected, which includes an unshown form.
                    form.Show();
                    ((CheckBox)Find(form, "checkBoxUseProxy")).Checked = true;
                    Find(form, "textBoxAddress").Text = "127.0.0.1";
                    ((NumericUpDown)Find(form, "numericPort")).Value = 3128;
                    ((CheckBox)Find(form, "checkBoxUseAuthentication")).Checked = true;
                    Find(form, "textBoxUser").Text = "anna";
                    Find(form, "textBoxPwd").Text = "kennwort";
                    ((Button)Find(form, "buttonClose")).PerformClick();
                }
                // The configuration is reloaded from the saved file before a second dialog reads
                // the values back.
                CsProxyConfig.Load();

                using (CsProxyInputForm form = new CsProxyInputForm())
                {
                    Assert.True(((CheckBox)Find(form, "checkBoxUseProxy")).Checked);
                    Assert.Equal("127.0.0.1", Find(form, "textBoxAddress").Text);
                    // NumericUpDown.Value is a decimal, hence the 3128m literal.
                    Assert.Equal(3128m, ((NumericUpDown)Find(form, "numericPort")).Value);
                    Assert.Equal("anna", Find(form, "textBoxUser").Text);
                    Assert.Equal("kennwort", Find(form, "textBoxPwd").Text);
                }
            }
            finally
            {
                // The old file is written back, or the new one deleted if none existed, and then
                // reloaded so later tests see the original settings.
                if (saved != null)
                    File.WriteAllText(path, saved);
                else
                    File.Delete(path);
                CsProxyConfig.Load();
            }
        }

        [Fact]
        public void ConnectionTestInTheProxyDialogSaysConnectedThroughTheServer()
        {
            using (StandIn web = new StandIn(""))
            {
                // The server's own port is entered as the proxy, and StandIn serves
                // connectionTest/checkConnection.htm for the test request.
                Assert.Contains("erfolgreich hergestellt", TestConnectionInDialog(web.Server.Port));
            }
        }

        [Fact]
        public void ConnectionTestInTheProxyDialogSaysNoConnectionWithoutServer()
        {
            // FreePort returns a loopback port that nothing is listening on at that moment, so the
            // test connection fails.
            Assert.Contains("konnte nicht hergestellt werden", TestConnectionInDialog(FreePort()));
        }

        #region Helfer

        /// <summary>Enters a proxy on this machine in the dialog, presses "Verbindung testen" and returns the answer shown.</summary>
        private static string TestConnectionInDialog(int port)
        {
            // Stays null if no message dialog appears before the Watch limit.
            string answer = null;
            using (CsProxyInputForm form = new CsProxyInputForm())
            {
                form.Show();
                ((CheckBox)Find(form, "checkBoxUseProxy")).Checked = true;
                Find(form, "textBoxAddress").Text = "127.0.0.1";
                ((NumericUpDown)Find(form, "numericPort")).Value = port;
                using (Watch(() =>
                {
                    GallaRen.Controls.CsMessageDlg dlg = Open<GallaRen.Controls.CsMessageDlg>();
                    if (dlg == null)
                        return false;
                    // The texts of the dialog and of all its child controls are joined, because
                    // the message may sit in a child label and not in the dialog's title.
                    answer = string.Join(" ", AllTexts(dlg));
                    dlg.Close();
                    return true;
                }))
                    ((Button)Find(form, "buttonTest")).PerformClick();
                form.Close();
            }
            return answer;
        }

        /// <summary>
        /// Builds one [Version] section with CRLF line ends; the pwd line is added only when a key
        /// is given. Entry(110, 100, "9.9.9", url, null) yields
        /// "[Version]\r\nid=110\r\nidvor=100\r\nversion=9.9.9\r\ndownload=url\r\n".
        /// </summary>
        private static string Entry(int id, int idvor, string version, string download, string pwd)
        {
            return "[Version]\r\nid=" + id + "\r\nidvor=" + idvor + "\r\nversion=" + version + "\r\ndownload=" + download + "\r\n" +
                   (pwd != null ? "pwd=" + pwd + "\r\n" : "");
        }

        private static IEnumerable<string> AllTexts(Control control)
        {
            // Depth first: a control's own text comes before those of its children.
            yield return control.Text;
            foreach (Control child in control.Controls)
                foreach (string text in AllTexts(child))
                    yield return text;
        }

        private static T Open<T>() where T : Form
        {
            // Only visible forms count, so a form that is still open but hidden is treated as
            // absent.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all descendants by name; indexing [0] throws if no control has that name.
            return parent.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks outside the timer's tick, since the click may open a modal dialog.</summary>
        private static void Click(Form form, string button)
        {
            // BeginInvoke posts the click to the message queue so the tick returns first; a modal
            // dialog opened by the click then runs its own loop, in which the timer keeps ticking.
            form.BeginInvoke((MethodInvoker)(() => ((Button)Find(form, button)).PerformClick()));
        }

        /// <summary>
        /// Runs step on a Forms timer until it returns true; after the time limit every open form is
        /// closed, so no test waits for a person. Disposing the timer ends it.
        /// </summary>
        private static Timer Watch(Func<bool> step, int seconds = 40)
        {
            // The limit counts from the moment Watch is called, not from the first tick.
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            Timer timer = new Timer { Interval = 100 };
            // A step that opens a dialog or pumps messages lets the timer tick again inside the
            // step; the flag makes such nested ticks return at once.
            bool busy = false;
            timer.Tick += delegate
            {
                if (busy)
                    return;
                busy = true;
                try
                {
                    if (DateTime.Now > deadline)
                    {
                        timer.Stop();
                        // Closing forms changes Application.OpenForms, so a copy is enumerated.
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                            form.Close();
                    }
                    else if (step())
                        timer.Stop();
                }
                finally
                {
                    busy = false;
                }
            };
            timer.Start();
            // The caller disposes the returned timer with a using block, which stops it when the
            // call under test returns.
            return timer;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port, which is read back before the
            // listener is stopped.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The stand-in web server on a free loopback port with its own folders, a versions file and the
        /// setup it lists; the proxy setting points at it while it runs.
        /// </summary>
        private sealed class StandIn : IDisposable
        {
            /// <summary>
            /// The Guid in "N" format gives each instance its own folder, so tests never share
            /// files.
            /// </summary>
            public readonly string Root = Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid().ToString("N"));
            public readonly StandInWebServer Server;
            private readonly bool useProxy;
            private readonly string address;
            private readonly int port;

            public string Www { get { return Path.Combine(Root, "www"); } }
            public string Uploads { get { return Path.Combine(Root, "uploads"); } }

            public StandIn(string versions)
            {
                Directory.CreateDirectory(Path.Combine(Www, "update"));
                Directory.CreateDirectory(Path.Combine(Www, "connectionTest"));
                File.WriteAllText(Path.Combine(Www, "update", "Version.txt"), versions);
                // Random content lets a download be matched byte for byte against this particular
                // server.
                File.WriteAllBytes(Path.Combine(Www, "update", "LorroMexUpdate.exe"), Guid.NewGuid().ToByteArray());
                File.WriteAllText(Path.Combine(Www, "connectionTest", "checkConnection.htm"), "<html></html>");
                Server = new StandInWebServer(Www, Uploads);
                // Port 0 is passed, and the port actually used is read from Server.Port for the
                // proxy setting below.
                Server.Start(0);

                // The current proxy values are saved in fields before being overwritten, so
                // Dispose can put them back.
                CsProxyConfig config = CsProxyConfig.Data;
                useProxy = config.UseProxy;
                address = config.Address;
                port = config.Port;
                config.UseProxy = true;
                config.Address = "127.0.0.1";
                config.Port = Server.Port;
            }

            public void Dispose()
            {
                // The server is stopped first, the proxy values are restored, and the whole folder
                // tree is then deleted recursively.
                Server.Stop();
                CsProxyConfig.Data.UseProxy = useProxy;
                CsProxyConfig.Data.Address = address;
                CsProxyConfig.Data.Port = port;
                Directory.Delete(Root, true);
            }
        }

        #endregion
    }
}
