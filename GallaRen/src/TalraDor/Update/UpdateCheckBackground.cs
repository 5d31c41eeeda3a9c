using System;
using System.Windows.Forms;
using System.Threading;
using GallaRen.Data;
using TalraDor;

namespace TalraDor.Update
{
    /// <summary>
    /// Runs the update check on a background thread and reports through events. Handlers are
    /// marshalled to the control's thread when a control was given.
    /// </summary>
    public class UpdateCheckBackground
    {
        public delegate void UpdateFoundDelegate(WebVersionsInfo update);
        public delegate void ShowManualUpdateHintDelegate();

        public event UpdateFoundDelegate UpdateFound;

        public event ShowManualUpdateHintDelegate ShowManualUpdateHint;

        // This is the method that actually fires the event.
        public void OnUpdateFound(Control control, WebVersionsInfo update)
        {
            if (UpdateFound != null)
            {
                // Marshals only while the control has a live handle. Otherwise the handler runs on
                // the calling thread, which is the check thread when called from Run. Invoke
                // blocks the check thread until the handler returns.
                if (this.control != null &&
                    !this.control.IsDisposed &&
                    this.control.IsHandleCreated &&
                    this.control.InvokeRequired)
                {
                    // Wenn LorroMex gesperrt ist, wird der Update-Check im Hintergrund ausgeführt.
                    // Ist zu diesem Zeitpunkt eine modal geöffnete MessageBox offen, die mit "Nein" geschlossen wird,
                    // kommt es hier zu einem Fehler "Ungültiger Threadaufruf", wenn versucht wird auf Steuerelemente
                    // der MessageBox zuzugreifen. Beispiel: Sichern Dialog öffnen, Update-Meldung wird angezeigt, "Ja"
                    // klicken, wieder im Sichern-Dialog mit "Abbrechen" oder "X" schließen. Seit Einführung des Results-Dialogs
                    // beim Update-Check können diese Exceptions vorkommen, daher ist hier eine Sicherheitsabfrage eingebaut.

                     this.control.Invoke((MethodInvoker)
                        (() => UpdateFound(update)));
                }
                else
                    UpdateFound(update);
            }
        }

        public virtual void OnShowManualUpdateHint()
        {
            if (ShowManualUpdateHint != null)
            {
                if (control != null &&
                    !control.IsDisposed &&
                    control.IsHandleCreated &&
                    control.InvokeRequired)
                {
                    // Wenn LorroMex gesperrt ist, wird der Update-Check im Hintergrund ausgeführt.
                    // Ist zu diesem Zeitpunkt eine modal geöffnete MessageBox offen, die mit "Nein" geschlossen wird,
                    // kommt es hier zu einem Fehler "Ungültiger Threadaufruf", wenn versucht wird auf Steuerelemente
                    // der MessageBox zuzugreifen. Beispiel: Sichern Dialog öffnen, Update-Meldung wird angezeigt, "Ja"
                    // klicken, wieder im Sichern-Dialog mit "Abbrechen" oder "X" schließen. Seit Einführung des Results-Dialogs
                    // beim Update-Check können diese Exceptions vorkommen, daher ist hier eine Sicherheitsabfrage eingebaut.

                    control.Invoke((MethodInvoker)
                        (() => ShowManualUpdateHint()));
                }
                else
                    ShowManualUpdateHint();
            }
        }

        private Control control;

        bool isRunning = false;

        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; }
        }

        /// <summary>
        /// IsRunning becomes true only once the new thread enters Run, not when StartCheck returns.
        /// As a background thread it does not keep the process alive on exit.
        /// </summary>
        public void StartCheck()
        {
            Thread t = new Thread(new ThreadStart(this.Run));
            t.IsBackground = true;
            t.Start();
        }

        public UpdateCheckBackground(Control control)
        { this.control = control; }

        public UpdateCheckBackground()
        { this.control = null; }

        /// <summary>
        /// Liest die Versionsdatei von der Internetseite und die aktuell
        /// installierte Version ein und sucht nach einem verfügbaren Update.
        /// </summary>
        void Run()
        {
            IsRunning = true;

            try
            {
                // Kein Downloadserver ermittelt -> nichts zu tun bzw. es ist keine Online-Verbindung vorhanden.
                if (!TalraDorConnectionTest.HasConnection())
                {
                    // Ein manuelles Update-Prüfen war bereits die letzten 30 Tage nicht mehr notwendig?
                    // Dann wird dem Benutzer noch der Hinweis darauf angezeigt, daß er überprüfen soll, ob Updates angezeigt werden.
                    ShowManualUpdateHintIfNecessary();
                    // Without a connection only the hint may appear. LastUpdateCheck changes only
                    // if the hint is shown.
                    return;
                }

                // Damit ein manuelles Update-Prüfen am Ende nicht alle x Wochen erfolgen muß,
                // hier einmal als durchgeführt markieren.
                if (CsApplicationData.Data != null)
                    CsApplicationData.Data.LastUpdateCheck = DateTime.Now;

                // Update-Version suchen.
                CheckUpdateResults result;
                // The timestamp is set above before this call, so a check that throws here still
                // counts as done and postpones the hint. Passing null limits the search to entries
                // without a password. The result code is not used, so UpdateNotPossible produces
                // no notification.
                WebVersionsInfo update = UpdateCheck.FindMatchingUpdate(null, out result);

                // Update gefunden?
                if (update != null)
                    OnUpdateFound(control, update);
            }
            catch
            {
                // Verbindungsfehler o.ä. -> still ignorieren
            }
            finally
            {
                // Reset in finally, so IsRunning also drops back after the swallowed exceptions.
                IsRunning = false;
            }
        }

        private void ShowManualUpdateHintIfNecessary()
        {
            // Example: a last check 31 days ago shows the hint. Exactly 30 days does not, because
            // the comparison is strict.
            TimeSpan time = new TimeSpan(30, 0, 0, 0); // Ein bißchen mehr als 4 Wochen -> 30 Tage
            if (CsApplicationData.Data != null && DateTime.Now - CsApplicationData.Data.LastUpdateCheck > time)
            {
                OnShowManualUpdateHint();
                // Resetting the timestamp limits the hint to once per 30 days while there is no
                // connection.
                CsApplicationData.Data.LastUpdateCheck = DateTime.Now;
            }
        }

    }
}
