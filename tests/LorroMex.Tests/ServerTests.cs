/*
 * Runs the server's remoting services in-process without the server's own licence check, then
 * drives client calls, the licence admin window and the server window against them on the port
 * from the installed server configuration. StartBehindCheck wires a Server to that configuration
 * and to a licence file unique to each test, sets up the server channel once per process and
 * publishes the client and licence services. StopServer and Dispose unpublish both services and
 * delete the file, so the next test can publish under the same URIs again. Pump and PumpFor keep
 * this thread's message loop running while remote calls run elsewhere, and DialogAnswerer closes
 * the modal dialogs that open meanwhile and records their texts for the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.FmServer;
using LorroMex.Helper;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// Fm2Server (024), its licence administration Fm2Lizenzverwaltung (013) and the client side of
    /// the main program (025 FmServerManager), talking .NET Remoting on the loopback port of the
    /// installed server configuration (FmServerConfig.xml: localhost:6764).
    /// </summary>
    [Collection("Data")]
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// Static, so the channel is set up once per process and shared by every test instance;
        /// later tests only publish and unpublish objects on it.
        /// </summary>
        private static bool channelReady;

        /// <summary>
        /// Port and hostname come from the installed configuration, so all tests, the clients and
        /// the forms meet on the same endpoint.
        /// </summary>
        private readonly FmServerConfig config = FmServerConfig.Load(false);
        /// <summary>
        /// The GUID gives each test instance its own machine-licence file, so licences from one
        /// test never show up in another; Dispose deletes it.
        /// </summary>
        private readonly string licenceFile = Path.Combine(Path.GetTempPath(), "MachineLicences-" + Guid.NewGuid() + ".dat");
        /// <summary>
        /// Collects every server message as "type: text", which is the form the assertions compare
        /// against; it is locked because server events can fire on remoting threads as well as on
        /// this one.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Set by StartBehindCheck and cleared by StopServer; Dispose takes a non-null value to
        /// mean the services are still published.
        /// </summary>
        private Server server;

        /// <summary>
        /// What Server.Start sets up after its licence check (which needs a licence file that is
        /// not made here): the client service with its machine licences, both services published.
        /// </summary>
        private Server StartBehindCheck(int numLicenses, Server s = null)
        {
            // A caller can pass in a Server it already owns, as the server-window test does with
            // the form's own instance, so the form's handlers and this setup act on the same
            // object.
            s = s ?? new Server();
            s.ServerConfig = config;
            // Subscribed before Init and publishing, so any messages raised by those steps are
            // recorded as well.
            s.clientService.ServerMessage += (type, msg) => { lock (messages) messages.Add(type + ": " + msg); };
            s.clientService.NumAvailableLicenses = numLicenses;
            // Init reads the test's licence file, so licences written earlier by
            // GivenMachineLicences are counted as used from the start.
            s.clientService.Init(licenceFile, numLicenses);
            if (!channelReady)
            {
                FmRemoting.SetupServerChannel(config.PortNumber);
                channelReady = true;
            }
            // The client service is published under ClientServiceUri on the configured port;
            // Remote() and the client program look it up at that same address.
            FmRemoting.PublishObjectOverTCP(s.clientService, FmServerConfig.ClientServiceUri, config.PortNumber);
            // Registering the licence service is what produces the "License Service auf Port …
            // registriert" message that the server-window test looks for.
            Assert.True(s.RegisterLicenseService(config));
            server = s;
            return s;
        }

        private void StopServer()
        {
            // Both services are unpublished while the channel stays registered, so a later
            // StartBehindCheck, as in the restart test, can publish new instances under the same
            // URIs.
            FmRemoting.UnpublishObject(server.clientService, config.PortNumber);
            FmRemoting.UnpublishObject(server.licenseService, config.PortNumber);
            server = null;
        }

        public void Dispose()
        {
            // Only tests that left a server running need unpublishing here; tests that never
            // started one, or already stopped it, skip this.
            if (server != null)
            {
                StopServer();
            }
            // File.Delete does not throw when the file is missing, which is the case in tests that
            // never wrote licences.
            File.Delete(licenceFile);
        }

        private IFmServerClientService Remote()
        {
            // Each call builds a fresh proxy from the configured hostname and port, so it always
            // reaches whatever is published at that moment.
            return (IFmServerClientService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerClientService), FmServerConfig.ClientServiceUri, config.Hostname, config.PortNumber);
        }

        private static FmServerChangeUserParam User(string appInstanceId, string id, string name)
        {
            return new FmServerChangeUserParam(appInstanceId, new CsUser { Id = id, Name = name });
        }

        /// <summary>
        /// Machine licences as an earlier run of the server left them in its MachineLicences.dat.
        /// </summary>
        private void GivenMachineLicences(params string[] computerIds)
        {
            // The list is given room for exactly as many licences as there are IDs, so inserting
            // all of them fills it with no free slot left.
            ComputerLicenseList list = ComputerLicenseList.Load(licenceFile, computerIds.Length);
            foreach (string computerId in computerIds)
            {
                // Passing computerIds.Length again as the limit lets each insert succeed;
                // LastConnectionTime is set to now so each entry looks like a current one.
                list.InsertOrUpdateLicense(new ComputerLicenseData { ComputerId = computerId, WindowsUserName = "anna", LastConnectionTime = DateTime.Now }, computerIds.Length);
            }
        }

        /// <summary>
        /// Runs a call on another thread while this (UI) thread pumps messages, since the server
        /// window's handlers Invoke onto it.
        /// </summary>
        private static T Pump<T>(Func<T> call)
        {
            // The call runs on a pool thread; task.Result below rethrows any failure of it wrapped
            // in an AggregateException.
            Task<T> task = Task.Run(call);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return task.Result;
        }

        /// <summary>
        /// Waits by wall clock, processing posted messages and timer ticks (such as
        /// DialogAnswerer's 200 ms timer) so that work posted to this thread is done before the
        /// next check.
        /// </summary>
        private static void PumpFor(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Looks up a private instance method by name; a wrong name gives a null and a
            // NullReferenceException, and an exception thrown inside the method comes back wrapped
            // in a TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            // Reads a private instance field by name; a wrong name fails with a
            // NullReferenceException, and a wrong type with an InvalidCastException.
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void StartWithoutLicenceFileShowsTheCheckMessageAndPublishesNothing()
        {
            Server s = new Server();
            Exception ex;
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            {
                // Start is given no arguments and finds no licence file; its message box is modal,
                // so the answerer must be running to close it, after which Start throws and
                // Record.Exception keeps the exception.
                ex = Record.Exception(() => s.Start(null, null));
                Assert.Contains(answerer.Texts, t => t.Contains("Keine Lizenzdatei!"));
            }
            Assert.Equal("Keine Lizenzdatei!", ex?.Message);
            // Nothing was published, so a call to the client service has to fail.
            Assert.ThrowsAny<Exception>(() => Remote().AliveCheck());
        }

        [Fact]
        public void ClientFindsTheServerAndAnUnknownClientIsToldToReconnect()
        {
            // Two licences are available, but no client has registered yet.
            StartBehindCheck(2);
            Assert.True(FmServerManager.Init());

            // the client reconnects only on UnknownClient (FmServerManager.AssureServerConnectionIsStillAvailable)
            string unknownInstance = Guid.NewGuid().ToString();
            // A fresh GUID is an instance ID the server has never seen, so both calls return
            // UnknownClient instead of serving it, and the server reports the ID as an error.
            Assert.Equal(FmServerRetcode.UnknownClient, Remote().CheckConnection(unknownInstance).Returncode);
            Assert.Equal(FmServerRetcode.UnknownClient, Remote().RegisterUser(User(unknownInstance, "7", "Anna")).Returncode);
            Assert.Contains(messages, m => m == "Error: Zugriff von nicht registriertem Client: " + unknownInstance);
        }

        [Fact]
        public void ClientConnectStopsAtTheServersLicenceCheck()
        {
            // The services are up, but the test machine has no licence file.
            StartBehindCheck(2);
            Assert.True(FmServerManager.Init());
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            {
                // ClientService.Connect checks the licence on every call; there is no licence file
                Assert.False(Pump(() => FmServerManager.Connect()));
                Assert.Contains(answerer.Texts, t => t.Contains("Keine Lizenzdatei!"));
            }
            // The refused connect leaves no client registered and uses up no machine licence.
            Assert.Equal(0, server.NumConnectedClients);
            Assert.Equal(0, server.NumUsedMachineLicences);
        }

        [Fact]
        public void ClientWithoutRunningServerShowsNoConnection()
        {
            // No server is started here, so nothing is published and Init shows its connection
            // message.
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            {
                Assert.False(FmServerManager.Init());
                Assert.Contains(answerer.Texts, t => t.Contains("LorroMex kann keine Verbindung zum LorroMex-Server aufbauen"));
            }
        }

        [Fact]
        public void ServerRefusesToStartOnAPortThatIsTaken()
        {
            // Port 0 lets the system pick a free port, and the running listener keeps that port
            // taken for the duration of the test.
            TcpListener other = new TcpListener(IPAddress.Loopback, 0);
            other.Start();
            try
            {
                FmServerConfig taken = new FmServerConfig { PortNumber = ((IPEndPoint)other.LocalEndpoint).Port };
                using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
                {
                    // Registering the client service on the occupied port fails, and the server
                    // explains it in a message box that names the port.
                    Assert.False(new Server().RegisterClientService(taken));
                    Assert.Contains(answerer.Texts, t => t.Contains("Eventuell ist die Portnummer " + taken.PortNumber + " auf diesem Computer bereits belegt"));
                }
                // The failure also marks the shared server state as unavailable.
                Assert.False(ServerState.IsAvailable);
            }
            finally
            {
                other.Stop();
                // Resets that process-wide state in finally, so later tests start with an
                // available server even when an assertion above fails.
                ServerState.SetOK();
            }
        }

        [Fact]
        public void MachineLicencesPersistAcrossARestart()
        {
            // Two licences are already in the file before the server starts, so both count as
            // used.
            GivenMachineLicences("PC-A", "PC-B");
            Server first = StartBehindCheck(2);
            Assert.Equal(2, first.NumUsedMachineLicences);
            Assert.True(first.RemoveMachineLicense("PC-B"));
            StopServer();

            // The restarted server loads the same licence file, so it sees only what the first
            // instance left there: PC-A.
            Server restarted = StartBehindCheck(2);
            Assert.Equal(1, restarted.NumUsedMachineLicences);
            Assert.Equal(new[] { "PC-A" }, ComputerLicenseList.Instance.GetAll().Select(l => l.ComputerId));
        }

        [Fact]
        public void LicenceAdminListsMachineLicencesAndFreesOne()
        {
            // Three licences are available and two are used, which leaves 3 − 2 = 1 free, the
            // value the form shows.
            GivenMachineLicences("PC-A", "PC-B");
            StartBehindCheck(3);

            using (ServerLicenseMainForm form = new ServerLicenseMainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.True(form.Visible);
                ListView list = (ListView)form.Controls.Find("listViewMachineLicenses", true)[0];
                // Sorted first, because the test does not rely on the order in which the list
                // shows the licences.
                Assert.Equal(new[] { "PC-A", "PC-B" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
                Assert.Equal("3", form.Controls.Find("labelAvailableLicenses", true)[0].Text);
                Assert.Equal("2", form.Controls.Find("labelUsedMachineLicenses", true)[0].Text);
                Assert.Equal("1", form.Controls.Find("labelNumFreeLicences", true)[0].Text);

                list.Items.Cast<ListViewItem>().First(i => i.Text == "PC-B").Selected = true;
                ((Button)form.Controls.Find("buttonDeleteLicense", true)[0]).PerformClick();
                // Checked straight after the click without any pumping, so the form refreshes the
                // list and labels before PerformClick returns.
                Assert.Equal(new[] { "PC-A" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("1", form.Controls.Find("labelUsedMachineLicenses", true)[0].Text);
                Assert.Equal(1, server.NumUsedMachineLicences);
                // The admin form logged on to the licence service, and the server reports that as
                // a hint.
                Assert.Contains(messages, m => m == "Hint: Lizenzprogramm hat sich angemeldet");
                form.Close();
            }
        }

        [Fact]
        public void LicenceAdminClosesWhenTheServerCannotBeReached()
        {
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            using (ServerLicenseMainForm form = new ServerLicenseMainForm())
            {
                form.Show();
                Application.DoEvents();
                // With no server running, the form shows this message and then either closes or
                // hides, and either outcome passes.
                Assert.Contains(answerer.Texts, t => t.Contains("Das Programm kann keine Verbindung zum LorroMex-Server aufbauen"));
                Assert.True(form.IsDisposed || !form.Visible);
            }
        }

        [Fact]
        public void ServerWindowTabsShowWhatTheServerDidAndClosingAsksFirst()
        {
            GivenMachineLicences("PC-A", "PC-B");
            ServerMainForm form = new ServerMainForm();
            // Reading Handle creates the window so that Invoke onto it works, without running the
            // OnShow steps.
            IntPtr handle = form.Handle; // Invoke needs the window; Show would run the licence check
            // The form's own Server, which StartBehindCheck starts below so that the form and the
            // test share one instance.
            Server s = Field<Server>(form, "server");
            // The form's private handlers are hooked to the server events by name, so messages and
            // licence changes reach the window.
            s.clientService.ServerMessage += (ClientService.ServerMessageDelegate)Delegate.CreateDelegate(typeof(ClientService.ServerMessageDelegate), form, "ShowMessage");
            s.clientService.UpdateMachineLicences += (ClientService.UpdateMachineLicencesDelegate)Delegate.CreateDelegate(typeof(ClientService.UpdateMachineLicencesDelegate), form, "UpdateMachineLicenes");
            StartBehindCheck(2, s);
            // Fills the configuration labels, which are then compared with the loaded
            // configuration.
            Call(form, "ServerConfigToGui");
            Assert.Equal(config.PortNumber.ToString(), Field<Label>(form, "labelPortNumber").Text);
            Assert.Equal(config.Hostname, Field<Label>(form, "labelHostname").Text);

            // Arbeitsplatzlizenzen
            ListView licences = Field<ListView>(form, "listViewMachineLicenses");
            // Sorted, because the list order is not what is being tested.
            Assert.Equal(new[] { "PC-A", "PC-B" }, licences.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            // Reading Handle creates the list's window, since items in a list with no window yet
            // cannot be selected.
            IntPtr listHandle = licences.Handle; // items select only in a created list
            licences.Items.Cast<ListViewItem>().First(i => i.Text == "PC-B").Selected = true;
            // The click handler is called directly with a null sender; PumpFor then processes any
            // updates that were posted to this thread.
            Call(form, "ButtonDeleteLicense_Click", null, EventArgs.Empty);
            PumpFor(200);
            Assert.Equal(new[] { "PC-A" }, licences.Items.Cast<ListViewItem>().Select(i => i.Text));

            // Statusmeldungen: Debug is filtered out by default, Info, Hint and Error show
            IFmServerClientService remote = Remote();
            // A proxy for the licence service; its AliveCheck is what makes the server report that
            // the licence program has logged on.
            IFmServerLicenseService admin = (IFmServerLicenseService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerLicenseService), FmServerConfig.LicenseServiceUri, config.Hostname, config.PortNumber);
            string unknown1 = Guid.NewGuid().ToString();
            Pump(() => remote.CheckConnection(unknown1));
            // Pump needs a result, so the lambda returns a dummy 0 after the void call.
            Pump(() => { admin.AliveCheck(); return 0; });
            PumpFor(300);
            ListView console = Field<ListView>(form, "listViewConsole");
            // Column 0 holds the one-letter type and column 2 the text, which gives entries such
            // as "E Zugriff …".
            List<string> shown = console.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text).ToList();
            Assert.Contains("I License Service auf Port " + config.PortNumber + " registriert", shown);
            Assert.Contains("H Lizenzprogramm hat sich angemeldet", shown);
            Assert.Contains("E Zugriff von nicht registriertem Client: " + unknown1, shown);
            // The debug message was raised (it is in messages) but the default filter keeps it out
            // of the console.
            Assert.DoesNotContain(shown, m => m.Contains("Verbrauchte Computerlizenzen"));
            Assert.Contains(messages, m => m == "Debug: Verbrauchte Computerlizenzen ermitteln");

            // Error filter off, log file on
            Field<CheckBox>(form, "checkBoxFilterError").Checked = false;
            // Set before the second round of calls, so only that round is affected by the new
            // error filter and written to the log.
            Field<CheckBox>(form, "checkBoxWriteToLog").Checked = true;
            string unknown2 = Guid.NewGuid().ToString();
            Pump(() => remote.CheckConnection(unknown2));
            Pump(() => { admin.AliveCheck(); return 0; });
            PumpFor(300);
            shown = console.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToList();
            // With the error box unchecked, the new unknown-client error no longer shows.
            Assert.DoesNotContain(shown, m => m.Contains(unknown2));
            // Two entries: one from the first AliveCheck and one from the second, both still in
            // the list.
            Assert.Equal(2, shown.Count(m => m == "Lizenzprogramm hat sich angemeldet"));
            Assert.Contains("Lizenzprogramm hat sich angemeldet", File.ReadAllText(FmLogging.GetLogfilePath()));

            // In Zwischenablage, Liste leeren
            Call(form, "ButtonConsoleIntoClipboard_Click", null, EventArgs.Empty);
            // The clipboard now holds the console text.
            Assert.Contains("Lizenzprogramm hat sich angemeldet", Clipboard.GetText());
            Call(form, "ButtonClearStateBox_Click", null, EventArgs.Empty);
            // Clearing empties the console list completely.
            Assert.Empty(console.Items);

            // "Programm beenden" asks first: No keeps the server running, Yes ends it
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.No))
            {
                // Answering No keeps the form open.
                Call(form, "ButtonClose_Click", null, EventArgs.Empty);
                Assert.Contains(answerer.Texts, t => t.Contains("Den LorroMex-Server wirklich beenden?"));
            }
            Assert.False(form.IsDisposed);
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
            {
                Call(form, "ButtonClose_Click", null, EventArgs.Empty);
                // Yes closes the form after a single question, with no second dialog.
                Assert.Single(answerer.Texts);
            }
            Assert.True(form.IsDisposed);
        }
    }

    /// <summary>
    /// Answers every modal dialog (MessageBox, CsMessageDlg) that opens while this thread pumps
    /// messages, and keeps each one's title and text.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks only while this thread's message loop runs, so dialogs are
        /// answered during Pump, PumpFor, DoEvents or a modal loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        /// <summary>
        /// Answering takes effect later through BeginInvoke, so a form can still be open at the
        /// next tick; this list keeps it from being recorded and answered twice.
        /// </summary>
        private readonly List<Form> answered = new List<Form>();

        /// <summary>
        /// Filled from timer ticks; callers read it after the dialog has been answered.
        /// </summary>
        public List<string> Texts { get; } = new List<string>();

        public DialogAnswerer(DialogResult answer)
        {
            timer.Tick += (sender, e) =>
            {
                // OpenForms lists forms from every thread; the snapshot is taken first because
                // closing dialogs changes that collection.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !answered.Contains(f)).ToArray())
                {
                    answered.Add(form);
                    // A message box form may keep its text in a private field under this name;
                    // when the field is absent, the recorded entry has nothing in that place.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The texts of all nested controls are recorded too, so an assertion matches
                    // wherever the dialog shows its text.
                    string controls = string.Join(" ", form.Controls.Cast<Control>().SelectMany(Flatten).Select(c => c.Text));
                    lock (Texts)
                    {
                        Texts.Add(form.Text + ": " + (text != null ? text.GetValue(form) : null) + " " + controls);
                    }
                    // on the dialog's own thread, which may be a server thread
                    form.BeginInvoke(new MethodInvoker(() => form.DialogResult = answer));
                }
            };
            timer.Start();
        }

        private static IEnumerable<Control> Flatten(Control control)
        {
            // Depth-first: the control itself, then each child with its own children.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Flatten));
        }

        public void Dispose()
        {
            // Stopping the timer ends the answering, so dialogs opened after the using block stay
            // unanswered.
            timer.Stop();
            timer.Dispose();
        }
    }
}
