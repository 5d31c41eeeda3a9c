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
        private static bool channelReady;

        private readonly FmServerConfig config = FmServerConfig.Load(false);
        private readonly string licenceFile = Path.Combine(Path.GetTempPath(), "MachineLicences-" + Guid.NewGuid() + ".dat");
        private readonly List<string> messages = new List<string>();
        private Server server;

        /// <summary>
        /// What Server.Start sets up after its licence check (which needs a licence file that is
        /// not made here): the client service with its machine licences, both services published.
        /// </summary>
        private Server StartBehindCheck(int numLicenses, Server s = null)
        {
            s = s ?? new Server();
            s.ServerConfig = config;
            s.clientService.ServerMessage += (type, msg) => { lock (messages) messages.Add(type + ": " + msg); };
            s.clientService.NumAvailableLicenses = numLicenses;
            s.clientService.Init(licenceFile, numLicenses);
            if (!channelReady)
            {
                FmRemoting.SetupServerChannel(config.PortNumber);
                channelReady = true;
            }
            FmRemoting.PublishObjectOverTCP(s.clientService, FmServerConfig.ClientServiceUri, config.PortNumber);
            FmRemoting.PublishObjectOverTCP(s.licenseService, FmServerConfig.LicenseServiceUri, config.PortNumber);
            server = s;
            return s;
        }

        private void StopServer()
        {
            FmRemoting.UnpublishObject(server.clientService, config.PortNumber);
            FmRemoting.UnpublishObject(server.licenseService, config.PortNumber);
            server = null;
        }

        public void Dispose()
        {
            if (server != null)
            {
                StopServer();
            }
            File.Delete(licenceFile);
        }

        private IFmServerClientService Remote()
        {
            return (IFmServerClientService)FmRemoting.GetRemoteObjectOverTCP(typeof(IFmServerClientService), FmServerConfig.ClientServiceUri, config.Hostname, config.PortNumber);
        }

        /// <summary>
        /// A running LorroMex on another computer (its own program instance id).
        /// </summary>
        private static FmServerConnectParam Machine(string computerId)
        {
            return new FmServerConnectParam(Guid.NewGuid().ToString()) { ComputerId = computerId };
        }

        private static FmServerChangeUserParam User(FmServerConnectParam machine, string id, string name)
        {
            return new FmServerChangeUserParam(machine.AppInstanceId, new CsUser { Id = id, Name = name });
        }

        /// <summary>
        /// Runs a call on another thread while this (UI) thread pumps messages, since the server
        /// window's handlers Invoke onto it.
        /// </summary>
        private static T Pump<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return task.Result;
        }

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
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void StartWithoutLicenceFileShowsTheCheckMessageAndPublishesNothing()
        {
            Server s = new Server();
            Exception ex;
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            {
                ex = Record.Exception(() => s.Start(null, null));
                Assert.Contains(answerer.Texts, t => t.Contains("Keine Lizenzdatei!"));
            }
            Assert.Equal("Keine Lizenzdatei!", ex?.Message);
            Assert.ThrowsAny<Exception>(() => Remote().AliveCheck());
        }

        [Fact]
        public void ClientConnectsTakesAMachineLicenceWhenAskedAndRegistersAUser()
        {
            StartBehindCheck(2);
            int numLicenses;
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
            {
                Assert.True(FmServerManager.Init());
                Assert.True(FmServerManager.Connect(out numLicenses));
                Assert.Contains(answerer.Texts, t => t.Contains("noch nicht mit einer LorroMex Lizenz verbunden"));
            }
            Assert.Equal(2, numLicenses);
            Assert.Equal(1, server.NumConnectedClients);
            Assert.Equal(1, server.NumUsedMachineLicences);

            Assert.True(FmServerManager.ChangeUser(new CsUser { Id = "7", Name = "Anna" }));
            Assert.Contains(messages, m => m.StartsWith("Debug: LockUser: 7"));
            FmServerManager.Disconnect();
            Assert.Equal(0, server.NumConnectedClients);
        }

        [Fact]
        public void NewMachineIsAskedWhileLicencesAreFreeAndRefusedWhenAllAreGiven()
        {
            StartBehindCheck(2);
            IFmServerClientService remote = Remote();
            FmServerConnectParam pcA = Machine("PC-A");
            FmServerConnectParam pcB = Machine("PC-B");

            Assert.Equal(FmServerRetcode.NewLicenseNotConnected, remote.Connect(pcA, false).Returncode);
            Assert.Equal(FmServerRetcode.Ok, remote.Connect(pcA, true).Returncode);
            Assert.Equal(FmServerRetcode.NewLicenseNotConnected, remote.Connect(pcB, false).Returncode);
            Assert.Equal(FmServerRetcode.Ok, remote.Connect(pcB, true).Returncode);
            remote.Disconnect(pcB.AppInstanceId);

            // a connection is free again, but both machine licences are given
            FmServerAnswer answer = remote.Connect(Machine("PC-C"), true);
            Assert.Equal(FmServerRetcode.NoAvailableMachineLicense, answer.Returncode);
            // a machine that has its licence gets in without being asked
            Assert.Equal(FmServerRetcode.Ok, remote.Connect(Machine("PC-B"), false).Returncode);
        }

        [Fact]
        public void SameUserOnAnotherMachineIsLocked()
        {
            StartBehindCheck(2);
            IFmServerClientService remote = Remote();
            FmServerConnectParam pcA = Machine("PC-A");
            FmServerConnectParam pcB = Machine("PC-B");
            remote.Connect(pcA, true);
            remote.Connect(pcB, true);

            Assert.Equal(FmServerRetcode.Ok, remote.RegisterUser(User(pcA, "7", "Anna")).Returncode);
            FmServerAnswer answer = remote.RegisterUser(User(pcB, "7", "Anna"));
            Assert.Equal(FmServerRetcode.UserLocked, answer.Returncode);
            Assert.Contains("PC-A", answer.InfoText);
            // once PC-A switches to another user, Anna is free
            Assert.Equal(FmServerRetcode.Ok, remote.RegisterUser(User(pcA, "8", "Bert")).Returncode);
            Assert.Equal(FmServerRetcode.Ok, remote.RegisterUser(User(pcB, "7", "Anna")).Returncode);
        }

        [Fact]
        public void DeadClientIsDroppedByTheAliveCheck()
        {
            StartBehindCheck(2);
            IFmServerClientService remote = Remote();

            // a client that has gone away: its callback object no longer answers
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            FmServerConnectParam dead = Machine("PC-A");
            dead.ClientAliveCheck = (FmServerClientAliveCheck)Activator.GetObject(typeof(FmServerClientAliveCheck), "tcp://127.0.0.1:" + closedPort + "/FmServerClientAliveCheck");
            Assert.Equal(FmServerRetcode.Ok, remote.Connect(dead, true).Returncode);
            Assert.Equal(FmServerRetcode.Ok, remote.Connect(Machine("PC-B"), true).Returncode);
            Assert.Equal(2, server.NumConnectedClients);

            server.RemoveInactiveClients();
            for (int i = 0; i < 100 && server.NumConnectedClients == 2; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(1, server.NumConnectedClients);
            Assert.Equal(FmServerRetcode.UnknownClient, remote.CheckConnection(dead.AppInstanceId).Returncode);
        }

        [Fact]
        public void MachineLicencesPersistAcrossARestart()
        {
            StartBehindCheck(2);
            Assert.Equal(FmServerRetcode.Ok, Remote().Connect(Machine("PC-A"), true).Returncode);
            StopServer();

            Server restarted = StartBehindCheck(2);
            Assert.Equal(1, restarted.NumUsedMachineLicences);
            Assert.Equal(0, restarted.NumConnectedClients);
            Assert.Equal(FmServerRetcode.Ok, Remote().Connect(Machine("PC-A"), false).Returncode);
        }

        [Fact]
        public void LicenceAdminListsMachineLicencesAndFreesOneNotWhileThatMachineRuns()
        {
            StartBehindCheck(3);
            IFmServerClientService remote = Remote();
            FmServerConnectParam pcB = Machine("PC-B");
            remote.Connect(Machine("PC-A"), true);
            remote.Connect(pcB, true);
            remote.Disconnect(pcB.AppInstanceId);

            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.OK))
            using (ServerLicenseMainForm form = new ServerLicenseMainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.True(form.Visible);
                ListView list = (ListView)form.Controls.Find("listViewMachineLicenses", true)[0];
                Button free = (Button)form.Controls.Find("buttonDeleteLicense", true)[0];
                Assert.Equal(new[] { "PC-A", "PC-B" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
                Assert.Equal("2", form.Controls.Find("labelUsedMachineLicenses", true)[0].Text);
                Assert.Equal("1", form.Controls.Find("labelNumRunningApps", true)[0].Text);

                list.Items.Cast<ListViewItem>().First(i => i.Text == "PC-A").Selected = true;
                free.PerformClick();
                Assert.Contains(answerer.Texts, t => t.Contains("solange LorroMex auf diesem Arbeitsplatz noch läuft"));
                Assert.Equal(2, list.Items.Count);

                list.Items.Cast<ListViewItem>().First(i => i.Text == "PC-B").Selected = true;
                free.PerformClick();
                Assert.Equal(new[] { "PC-A" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(1, server.NumUsedMachineLicences);
                form.Close();
            }
        }

        [Fact]
        public void ServerWindowTabsShowWhatTheServerDidAndClosingAsksFirst()
        {
            ServerMainForm form = new ServerMainForm();
            IntPtr handle = form.Handle; // Invoke needs the window; Show would run the licence check
            Server s = Field<Server>(form, "server");
            s.clientService.ServerMessage += (ClientService.ServerMessageDelegate)Delegate.CreateDelegate(typeof(ClientService.ServerMessageDelegate), form, "ShowMessage");
            s.clientService.UpdateMachineLicences += (ClientService.UpdateMachineLicencesDelegate)Delegate.CreateDelegate(typeof(ClientService.UpdateMachineLicencesDelegate), form, "UpdateMachineLicenes");
            StartBehindCheck(2, s);
            Call(form, "ServerConfigToGui");
            Assert.Equal(config.PortNumber.ToString(), Field<Label>(form, "labelPortNumber").Text);
            Assert.Equal(config.Hostname, Field<Label>(form, "labelHostname").Text);

            IFmServerClientService remote = Remote();
            FmServerConnectParam pcB = Machine("PC-B");
            Pump(() => remote.Connect(Machine("PC-A"), true));
            Pump(() => remote.Connect(pcB, true));
            Pump(() => { remote.Disconnect(pcB.AppInstanceId); return 0; });
            PumpFor(300);

            // Arbeitsplatzlizenzen
            ListView licences = Field<ListView>(form, "listViewMachineLicenses");
            Assert.Equal(new[] { "PC-A", "PC-B" }, licences.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            licences.Items.Cast<ListViewItem>().First(i => i.Text == "PC-B").Selected = true;
            Call(form, "ButtonDeleteLicense_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "PC-A" }, licences.Items.Cast<ListViewItem>().Select(i => i.Text));

            // Statusmeldungen: Debug is filtered out by default, Info and Hint show
            ListView console = Field<ListView>(form, "listViewConsole");
            List<string> shown = console.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToList();
            Assert.Contains(shown, m => m.StartsWith("Connected: PC-A"));
            Assert.Contains(shown, m => m.StartsWith("Neue Arbeitsplatz-Lizenz vergeben: PC-B"));
            Assert.DoesNotContain(shown, m => m.StartsWith("Verbrauchte Computerlizenzen"));
            Assert.Contains(messages, m => m.StartsWith("Debug: Verbrauchte Computerlizenzen"));

            // Info filter off, log file on
            Field<CheckBox>(form, "checkBoxFilterInfo").Checked = false;
            Field<CheckBox>(form, "checkBoxWriteToLog").Checked = true;
            string pcC = "PC-C-" + Guid.NewGuid().ToString("N");
            Pump(() => remote.Connect(Machine(pcC), true));
            PumpFor(300);
            shown = console.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToList();
            Assert.DoesNotContain(shown, m => m.StartsWith("Connected: " + pcC));
            Assert.Contains(shown, m => m.StartsWith("Neue Arbeitsplatz-Lizenz vergeben: " + pcC));
            Assert.Contains("Neue Arbeitsplatz-Lizenz vergeben: " + pcC, File.ReadAllText(FmLogging.GetLogfilePath()));

            // In Zwischenablage, Liste leeren
            Call(form, "ButtonConsoleIntoClipboard_Click", null, EventArgs.Empty);
            Assert.Contains("Connected: PC-A", Clipboard.GetText());
            Call(form, "ButtonClearStateBox_Click", null, EventArgs.Empty);
            Assert.Empty(console.Items);

            // "Programm beenden" asks first: No keeps the server running, Yes ends it
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.No))
            {
                Call(form, "ButtonClose_Click", null, EventArgs.Empty);
                Assert.Contains(answerer.Texts, t => t.Contains("Den LorroMex-Server wirklich beenden?"));
            }
            Assert.False(form.IsDisposed);
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
            {
                Call(form, "ButtonClose_Click", null, EventArgs.Empty);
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
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        public List<string> Texts { get; } = new List<string>();

        public DialogAnswerer(DialogResult answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    string controls = string.Join(" ", form.Controls.Cast<Control>().SelectMany(Flatten).Select(c => c.Text));
                    Texts.Add(form.Text + ": " + (text != null ? text.GetValue(form) : null) + " " + controls);
                    form.DialogResult = answer;
                }
            };
            timer.Start();
        }

        private static IEnumerable<Control> Flatten(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Flatten));
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
