/*
 * Thread helpers. RunWithTimeout runs a delegate on a new background thread and blocks the caller
 * until it finishes or the timeout passes. On timeout it aborts the thread, and it reports the
 * outcome as a bool plus the exception. RunInBackground starts a delegate on a background thread
 * and returns at once.
 */
using System;
using System.Linq;
using System.Threading;

namespace LorroMex.Helper
{
    public class FmMultithreading
    {
        /// <summary>
        /// Führt die übergebene Methode in einem Hintergrund-Thread aus und
        /// sorgt gleichzeitig für Timeout-Überwachung
        /// </summary>
        /// <param name="timeout">Zeitlimit in Millisekunden</param>
        /// <returns>true: Methode wurde vor dem Ablauf des Timeouts ohne Fehler beendet
        /// false: Timeout ist aufgetreten oder die Methode hat eine Exception ausgelöst</returns>
        public static bool RunWithTimeout(LorroMex.Helper.Callback method, int timeout, string threadName = null)
        {
            Exception ex = null;
            // The exception is discarded; callers learn only whether the call finished in time
            // without throwing.
            return RunWithTimeout(method, timeout, out ex, threadName);
        }

        public static bool RunWithTimeout(LorroMex.Helper.Callback method, int timeout,
            out Exception catchedException, string threadName = null)
        {
            catchedException = null;
            // A lambda cannot capture an out parameter, so the worker writes into this local,
            // which is copied out after Join.
            Exception localCatchedException = null;
            Thread thread = new Thread(new ThreadStart(() =>
                                                      {
                                                          try
                                                          {
                                                              // A null method finishes at once and counts as
                                                              // success.
                                                              if (method != null)
                                                                  method.Invoke();
                                                          }
                                                          catch (Exception e)
                                                          {
                                                              localCatchedException = e;
                                                          }
                                                      }));
            // Background threads do not keep the process alive, so a hung call cannot block
            // shutdown.
            thread.IsBackground = true;

            if (threadName != null)
                thread.Name = threadName;
            else
                thread.Name = "RunWithTimeout";

            thread.Start();

            // Join returns false when the thread is still running after timeout milliseconds, e.g.
            // 3000.
            bool result = thread.Join(timeout);
            catchedException = localCatchedException;

            // Finishing without an exception gives true. Finishing with an exception gives false
            // plus that exception. Timing out gives false plus a TimeoutException that replaces
            // whatever was captured.
            if (result)
            {
                if (localCatchedException == null)
                    return true;
            }
            else
            {
                thread.Abort();
                catchedException = new TimeoutException("Zeitüberschreitung");
            }
            return false;
        }

        /// <summary>
        /// Startet einen Background-Thread und gibt diesen zurück
        /// </summary>
        public static Thread RunInBackground(LorroMex.Helper.Callback method, string threadName = null)
        {
            Thread thread = new Thread(new ThreadStart(() =>
                                                      {
                                                          // Exceptions from method are not caught on this
                                                          // thread.
                                                          method.Invoke();
                                                      }));
            thread.IsBackground = true;

            thread.Start();
            // The name is assigned after Start; a null threadName leaves the thread unnamed.
            if (threadName != null)
                thread.Name = threadName;
            return thread;
        }
    }
}
