/*
 * Watchdog that ends the observed thread when it stops processing messages. Start captures the
 * SynchronizationContext that is current at that moment, so it belongs on the observed thread. It
 * then runs a background loop that every 3 seconds sends an empty delegate through that context
 * and waits up to killDelay. If the send is still blocked after that time, the hang is logged, the
 * observed thread is aborted and the loop stops.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using GallaRen.Controls;

namespace LorroMex.Helper
{
    public class FmHangingAppKiller
    {
        private readonly int pollingFrequency = 3000; //3s
        /// <summary>
        /// The constructor overwrites this value; its default is 180000 ms, which is 3 minutes.
        /// </summary>
        private readonly int killDelay = 60000; //60s
        private readonly Thread observedThread;
        private SynchronizationContext syncContext = SynchronizationContext.Current;

        public FmHangingAppKiller(Thread observedThread, int killDelay = (60000 * 3))
        {
            this.observedThread = observedThread;
            this.killDelay = killDelay;
        }

        public void Start()
        {
            // Keine Überwachung beim Entwickeln
            if (Debugger.IsAttached)
                return;

            // The context is captured again here and replaces the one taken at construction.
            this.syncContext = SynchronizationContext.Current;

            Thread thread = new Thread(new ThreadStart(() => Loop()));
            thread.IsBackground = true;
            thread.Start();
        }

        private void Loop()
        {
            while (true)
            {
                Thread.Sleep(pollingFrequency);
                if (!Check())
                    return;
            }
        }

        private bool Check()
        {
            DateTime a = DateTime.Now;

            // Send is synchronous: it returns only after the context's thread has run the empty
            // delegate. A blocked message loop therefore keeps RunWithTimeout waiting.
            bool signaled =
                FmMultithreading.RunWithTimeout(() =>
                 {
                     // Once the thread is gone, the delegate returns at once and the loop keeps
                     // polling. As a background thread, it does not keep the process alive.
                     if (observedThread.IsAlive)
                     {
                         // This does nothing besides from looking for a respond
                         // from the event pump.
                         syncContext.Send((Object objState) => { }, null);
                     }
                     else
                     {
                         // Thread does not alive => application terminated => no checking needed anymore.
                         return;
                     }
                 }, killDelay);

            double timeSpanInMillisecond = (DateTime.Now - a).TotalMilliseconds;

            // Both conditions are needed. RunWithTimeout also returns false quickly when the
            // delegate throws, and that alone is no hang; only a send still blocked after
            // killDelay, e.g. 180000 ms, triggers the kill. Returning false ends the loop.
            if (!signaled && timeSpanInMillisecond >= killDelay)
            {
                KillGuiThread(timeSpanInMillisecond);
                return false;
            }

            return true;
        }

        private void KillGuiThread(double waitedMillisconds)
        {
            try
            {
                FmLogging.WriteLine(
                    string.Format("Programm hängt seit {0} Sekunden und wird beendet", Math.Round(waitedMillisconds / 1000, 0)));
            }
            catch
            {
            }

            // If the thread is still alive right after the first request, Abort is tried a second
            // time.
            if (observedThread.IsAlive)
                observedThread.Abort();
            if (observedThread.IsAlive)
                observedThread.Abort();
        }
    }
}
