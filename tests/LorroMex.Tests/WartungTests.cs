using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fm3Wartung;
using GallaRen.Controls;
using LorroMex.Helper;
using Xunit;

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
            return (Button)typeof(WartungForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Pump(Func<bool> done, int ms)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static WartungForm ShowForm()
        {
            WartungForm form = new WartungForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void ProgrammBeenden_ClosesTheTool()
        {
            WartungForm form = ShowForm();

            Button(form, "buttonClose").PerformClick();

            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void SoundTests_RunWithoutError()
        {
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

                Assert.DoesNotContain("Soundtest", File.ReadAllText(log));
            }
            finally
            {
                FmLogging.LogfilePath = oldLog;
                Environment.CurrentDirectory = oldDir;
                File.Delete(log);
            }
        }

        [Fact]
        public void LogAnzeigen_ShowsTheLogFile()
        {
            if (!File.Exists(FmGamePath.LogFile))
                File.AppendAllText(FmGamePath.LogFile, string.Empty);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "LorroMex.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "bin") + ":" + oldPath);
            try
            {
                WartungForm form = ShowForm();
                Button(form, "buttonOpenLog").PerformClick();
                form.Close();

                // the editor stand-in shows the file in an X window (xmessage)
                Process shown = null;
                Pump(delegate
                {
                    foreach (Process p in Process.GetProcessesByName("xmessage"))
                        if (File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(FmGamePath.LogFile))
                            shown = p;
                    return shown != null;
                }, 10000);
                Assert.NotNull(shown);
                shown.Kill();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", oldPath);
            }
        }
    }
}
