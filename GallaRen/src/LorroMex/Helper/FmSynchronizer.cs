/*
 * Holds the SynchronizationContext of the thread that calls Init and uses it to run callbacks on
 * that thread, normally the GUI thread. Init must run on that thread before any use, because
 * Instance throws until it has been called. SyncCallInGuiThread blocks until the callback has run
 * through Send, while AsyncCallInGuiThread queues it through Post and returns at once. Without a
 * captured context, both calls log and throw via ShowNotInitializedException.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using GallaRen;

namespace LorroMex.Helper
{
    public class FmSynchronizer
    {
        private static SynchronizationContext syncContext;
        private static FmSynchronizer instance;

        public static void Init()
        {
            // Current is null on a thread without a context, for example before a Windows Form has
            // been created, which later makes the call methods throw.
            syncContext = SynchronizationContext.Current;
            Instance = new FmSynchronizer();
        }

        /// <summary>
        /// Gibt die Instanz zu dieser Klasse (Singleton) zurück
        /// </summary>
        /// <returns>die grad gültige Instanz</returns>
        public static FmSynchronizer Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception("Die FmSynchronizer-Methode 'Init()' wurde noch nicht gerufen");
                }
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>
        /// Fills the context only if Init has not already captured one, so a later instance keeps
        /// the first thread's context.
        /// </summary>
        public FmSynchronizer()
        {
            // der Kontext muss schon gesetzt sein. Dafür ist die Methode Init() gut!
            if (syncContext == null)
                syncContext = SynchronizationContext.Current;
        }

        public void SyncCallInGuiThread(Callback action)
        {
            if (action == null)
            {
                throw new ArgumentException("die 'action'-Methode muss definiert sein");
            }

            if (syncContext != null)
            {
                // Send runs the callback on the captured context's thread and waits for it to
                // finish.
                syncContext.Send((objState) =>
                {
                    action();
                }, null);
            }
            else
            {
                ShowNotInitializedException("SyncCallInGuiThread()");
            }
        }
        
        
        /// <summary>
        /// Aktion an den GUI-Thread weiterleiten
        /// </summary>
        /// <param name="action"></param>

        public void AsyncCallInGuiThread(Callback action)
        {
            if (action == null)
            {
                throw new ArgumentException("die 'action'-Methode muss definiert sein");
            }

            if (syncContext != null)
            {
                syncContext.Post((objState) => 
                {
                    action();
                }, null); 
            }
            else
            {
                ShowNotInitializedException("AsynchCallInGuiThread()");
            } 
        }

        private void ShowNotInitializedException(string method)
        {
            string msg = method + ": der SyncContext ist null.\r\n" +
                    "Entweder wurde FmSynchronizer nicht im UI-Thread gerufen\r\noder " +
                    "schon vor der Erzeugung einer Windows-Form?";

            FmLogging.WriteLine(msg);
            throw new Exception(msg);
        }
    }
}
