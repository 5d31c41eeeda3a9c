/*
 * The licence path is exercised from several sides: the start check without a licence file, the
 * offline serial check, the serial input and code activation dialogs, the online check and serial
 * release against a SerNumServer on a local port, the maintenance key, and the startup date file.
 * Dialogs opened by the code under test are closed by Forms timers created through Watch, which
 * also collect message box texts for the assertions. ValidInstallation and the startup date file
 * are changed by tests and restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Security;
using LorroMex.SerNum;
using Register;
using SerNumService;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace LorroMex.Tests
{
    /// <summary>
    /// Licence check at start, offline and online serial checks, code activation and serial release
    /// against the stand-in serial-number service, and the date check of time-limited licences.
    /// No licence file, serial number or unlock code is made: every serial here is one the checks refuse.
    /// </summary>
    [Collection("Data")]
    public class LicenseTests
    {
        [Fact]
        public void StartWithoutLicenceFileShowsMessageAndIsRefused()
        {
            // Precondition: the test setup has no licence file, so the start check must refuse.
            Assert.False(File.Exists(FmInstPath.LicenseFile));
            bool valid = FmLicenseManager.ValidInstallation;
            // Forced false and restored in finally, so only the check decides the outcome and
            // later tests keep the earlier value.
            FmLicenseManager.ValidInstallation = false;
            try
            {
                List<string> messages = new List<string>();
                Exception refused;
                // The refusal shows a message box before throwing; the watcher closes it and
                // records its text, so both the thrown message and the shown one can be compared.
                using (CloseMessageBoxes(messages))
                    refused = Assert.ThrowsAny<Exception>(() => FmLicenseManager.ApplicationStartValid());

                Assert.Equal("Keine Lizenzdatei!", refused.Message);
                Assert.Equal(new[] { "Keine Lizenzdatei!" }, messages);
                Assert.False(FmLicenseManager.ValidInstallation);
            }
            finally
            {
                FmLicenseManager.ValidInstallation = valid;
            }
        }

        [Fact]
        public void OfflineCheckRefusesWrongCheckDigitOtherProductAndExpiredSerial()
        {
            string errorText = null;
            string otherProduct = OtherProductSerial();
            // Check digits are correct but the product number differs, so the refusal names the
            // product this program expects.
            Assert.False(FmSerNumOfflineCheck.Check(otherProduct, null, ref errorText));
            Assert.Equal("Dies ist keine Seriennummer für 'LorroMex 2'.", errorText);

            // one character of the check digits typed wrong
            char[] typo = otherProduct.ToCharArray();
            // Toggling between 'C' and 'Q' always changes the character, whatever it was, so the
            // check digits no longer match and the error becomes the generic one.
            typo[5] = typo[5] == 'C' ? 'Q' : 'C';
            Assert.False(FmSerNumOfflineCheck.Check(new string(typo), null, ref errorText));
            Assert.Equal("Ungültige Seriennummer.", errorText);

            // Product 2 with valid check digits, so only the time limit can refuse it; the
            // expected text uses ToShortDateString and so follows the current culture.
            FmSerNum expired = new FmSerNum { Id = 20000002, InstallationType = 1, Product = 2, NumComputer = 1 };
            expired.TimeLimit = new DateTime(2015, 3, 31);
            // Called after TimeLimit is set, as the last step before conversion.
            expired.ComputePruefziffern();
            Assert.False(FmSerNumOfflineCheck.Check(FmSerNumConverter.ObjectToString(expired), null, ref errorText));
            Assert.Equal("Die Seriennummer ist nur bis zum " + new DateTime(2015, 3, 31).ToShortDateString() + " gültig.", errorText);
        }

        [Fact]
        public void SerialInputDialogChecksTheEntryAndKeepsActivationDisabled()
        {
            using (SerialNumberInputForm form = new SerialNumberInputForm(null))
            {
                form.Show();
                // Setting the text runs the check at once without a button click; the label adds a
                // correction hint after the offline error text.
                FmSerNumInputControl input = (FmSerNumInputControl)Find(form, "serNumInputControl");
                input.SerNumLongText = OtherProductSerial();
                Assert.Equal("Dies ist keine Seriennummer für 'LorroMex 2'.\r\nBitte korrigieren Sie Ihre Eingabe", Find(input, "labelError").Text);
                // Activation stays disabled while the entered serial is refused.
                Assert.False(Find(form, "buttonActivate").Enabled);
                form.Close();
            }
        }

        [Fact]
        public void OnlineCheckAgainstStandInIsRefusedWithTheServiceText()
        {
            string serNum = OtherProductSerial();
            // Inside the block both service addresses point to the local server; disposing it ends
            // the server.
            using (StandIn())
            {
                string errorText = null;
                // The expected text names the serial and the computer id, so the refusal reported
                // comes from the service reply.
                Assert.False(FmSerNumOnlineCheck.CheckWithGuiHint(serNum, true, ref errorText));
                Assert.Equal("Die Seriennummer '" + serNum + "' ist für den Computer '" + CsComputerId.ID + "' nicht freigeschaltet.", errorText);
            }
        }

        [Fact]
        public void SerialReleaseIsRefusedByTheServiceSoTheSerialStays()
        {
            using (StandIn())
            {
                // The connection check succeeds because the local server answers, yet the release
                // is refused, so UninstallWithGuiHint returns false.
                Assert.True(FmSerNumUninstall.CanConnectWithGuiHint());
                Assert.False(FmSerNumUninstall.UninstallWithGuiHint(OtherProductSerial(), CsComputerId.ID));
            }
        }

        [Fact]
        public void CodeActivationShowsProgramIdMailsItAndRefusesATypedCode()
        {
            using (FreischaltungForm form = new FreischaltungForm())
            {
                form.Show();
                // The program id has ten characters, differs from the sample digits, and a second
                // form shows the same id, so it does not change per form.
                string kennung = Find(form, "textBoxKennung").Text;
                Assert.Equal(10, kennung.Length);
                Assert.NotEqual("1234567890", kennung);
                using (FreischaltungForm second = new FreischaltungForm())
                    Assert.Equal(kennung, Find(second, "textBoxKennung").Text);

                List<string> messages = new List<string>();
                using (CloseMessageBoxes(messages))
                    ((Button)Find(form, "buttonCreateEMail")).PerformClick();
                string mail = Clipboard.GetText();
                Assert.Contains(kennung, mail);
                Assert.Contains("LorroMex 2", mail);

                Button activate = (Button)Find(form, "buttonActivate");
                Assert.False(activate.Enabled);
                // Surrounding spaces count as an entry for enabling the button; the refusal below
                // quotes the code without them.
                Find(form, "textBoxFreischaltcode").Text = " 4711-0815 ";
                Assert.True(activate.Enabled);
                messages.Clear();
                using (CloseMessageBoxes(messages))
                    activate.PerformClick();
                // Exactly one message box appears, and the form stays open after the refusal.
                Assert.Single(messages);
                Assert.Contains("'4711-0815' ist für LorroMex 2 auf diesem Computer nicht gültig", messages[0]);
                Assert.True(form.Visible);

                // Clearing the code disables activation again.
                Find(form, "textBoxFreischaltcode").Text = "";
                Assert.False(activate.Enabled);
                form.Close();
            }
        }

        [Fact]
        public void MaintenanceKeyCtrlAltFOpensCodeActivation()
        {
            // Ctrl+F alone is not the maintenance key, so the call returns false.
            Assert.False(FmFreischaltung.RunWhenKeyPressed(new KeyEventArgs(Keys.Control | Keys.F)));
            bool shown = false;
            // The watcher closes the activation form once it is visible, which lets
            // RunWhenKeyPressed return; shown proves the form appeared.
            using (Watch(() =>
            {
                FreischaltungForm form = Application.OpenForms.OfType<FreischaltungForm>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return false;
                shown = true;
                form.Close();
                return true;
            }))
                Assert.True(FmFreischaltung.RunWhenKeyPressed(new KeyEventArgs(Keys.Control | Keys.Alt | Keys.F)));
            Assert.True(shown);
        }

        [Fact]
        public void StartupDateCatchesClockTurnedBack()
        {
            string file = FmInstPath.FMStartupDateFile;
            // The startup date file is kept as bytes and restored in finally.
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                // SaveActualDate writes today, which IsValidDate then accepts.
                Assert.True(AppStartupDate.SaveActualDate());
                Assert.True(AppStartupDate.IsValidDate());

                // the date saved on a later day: today the clock shows an earlier one
                using (FileStream stream = new FileStream(file, FileMode.Create))
                    new BinaryFormatter().Serialize(stream, DateTime.Today.AddDays(3));
                // Written with BinaryFormatter, the form IsValidDate reads here; a date three days
                // ahead must be refused.
                Assert.False(AppStartupDate.IsValidDate());
            }
            finally
            {
                if (saved != null)
                    File.WriteAllBytes(file, saved);
                else
                    File.Delete(file);
            }
        }

        /// <summary>
        /// A serial number of LorroMex 3 Home with correct check digits and no time limit: refused by
        /// this product's offline check, so the online steps get to the service.
        /// </summary>
        private static string OtherProductSerial()
        {
            FmSerNum serNum = new FmSerNum { Id = 20000001, InstallationType = 1, Product = 3, NumComputer = 1 };
            serNum.ComputePruefziffern();
            return FmSerNumConverter.ObjectToString(serNum);
        }

        /// <summary>
        /// The stand-in service on a free loopback port; both service addresses of the program's
        /// settings point at it while it runs.
        /// </summary>
        private static IDisposable StandIn()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so
            // SerNumServer can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string url = "http://127.0.0.1:" + port + "/CheckSerNumWebService.asmx";
            // The HTTP and HTTPS settings both get the same plain http URL, so either client path
            // reaches the local server.
            Installer.Properties.Settings.Default["Installer_CheckSerNumWebServiceHTTP_CheckSerNumWebService"] = url;
            Installer.Properties.Settings.Default["Installer_CheckSerNumWebServiceHTTPS_CheckSerNumWebService"] = url;
            return new SerNumServer(port);
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all nested children and takes the first match; a missing name throws
            // instead of returning null.
            return parent.Controls.Find(name, true)[0];
        }

        /// <summary>Closes each message box that opens and keeps its text.</summary>
        private static Timer CloseMessageBoxes(List<string> messages)
        {
            return Watch(() =>
            {
                // Message boxes are matched by type name; msgbox_text is read when that field
                // exists, otherwise the window caption.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    messages.Add(text != null ? (string)text.GetValue(box) : box.Text);
                    box.Close();
                }
                // Returning false keeps the timer running, so every later box is also closed until
                // the timer is disposed.
                return false;
            });
        }

        /// <summary>
        /// Runs step on a Forms timer until it returns true; after the time limit every open form is
        /// closed, so no test waits for a person. Disposing the timer ends it.
        /// </summary>
        private static Timer Watch(Func<bool> step, int seconds = 30)
        {
            // The deadline defaults to 30 seconds from now.
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                if (DateTime.Now > deadline)
                {
                    timer.Stop();
                    // ToList copies the list first, because closing forms changes OpenForms during
                    // the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Close();
                }
                else if (step())
                    timer.Stop();
            };
            timer.Start();
            return timer;
        }
    }
}
