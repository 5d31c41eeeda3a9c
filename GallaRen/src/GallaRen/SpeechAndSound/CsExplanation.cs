/*
 * Plays a scripted explanation held in one ArrayList, where wave paths (strings) and silences
 * (ints) sit between visual steps: pointer, image, combo box and callback steps. Start resets the
 * cursors, creates a hidden pointer form and registers SoundPlayedCallback, so each finished sound
 * drives NextSound to queue the next wave or silence. When a wave is queued, NextEvent runs the
 * visual steps between the previous sound entry and that wave, waiting each step's Duration on a
 * one-shot timer. Both paths go through the SynchronizationContext captured at construction. Stop
 * tears everything down and fires the end delegate.
 */
namespace GallaRen.SpeechAndSound
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using GallaRen.Controls;


    // ******************************************************************
    public class CsExplanation : IDisposable
    {
        // ******************************************************************
        private enum EsPointerCmd
        {
            PointerOn,
            PointerOff
        }

        // ******************************************************************
        private struct PointerEntry
        {
            public Form PointerForm;      // the Form, where the pointer is located
            public Point Position;        // the pointer will be displayed on this position
            public Control Object;        // or the pointer will be displayed on the mid of the object
            public EsPointerCmd Cmd;
            /// <summary>
            /// Delay in milliseconds, handed to Timer.Change, before NextEvent runs the following
            /// step; the loop condition at the end of NextEvent decides what a zero does.
            /// </summary>
            public int Duration;
        }


        // ******************************************************************
        private enum EsImageCmd
        {
            ImageOn,
            ImageOff
        }

        // ******************************************************************
        private struct ExplanationImage
        {
            /// <summary>
            /// Client coordinates of ParentForm; Point.Empty makes ShowImage center the image over
            /// ParentForm instead.
            /// </summary>
            public Point Pos;
            public string ImageFile;
            /// <summary>
            /// Same delay meaning as in PointerEntry; AddImageOff leaves it at zero, so hiding an
            /// image moves straight on to the next step.
            /// </summary>
            public int Duration;
            public EsImageCmd Cmd;
        }


        // ******************************************************************
        private enum EsComboBoxCmd
        {
            Open,
            Close
        }

        // ******************************************************************
        private struct ExplanationComboBox
        {
            public ComboBox ComboBox;
            /// <summary>
            /// Delay before the next step; AddComboBoxClose always sets 100, so a close step never
            /// continues at once.
            /// </summary>
            public int Duration;
            public EsComboBoxCmd Cmd;
        }

        // ******************************************************************
        private struct DelegateEvent
        {
            /// <summary>
            /// Invoked synchronously inside NextEvent, so it runs on the captured context's thread
            /// whenever a context existed at construction.
            /// </summary>
            public ExplanationDelegate Dlg;
            public int Duration;
        }

        /// <summary>
        /// Signature for custom steps added with AddDelegate and for the end callback that Stop
        /// invokes.
        /// </summary>
        public delegate void ExplanationDelegate();
        private delegate void Simple_Delegate();

        // ******************************************************************
        private delegate void ShowPointer_Delegate(PointerEntry Entry);


        // ******************************************************************
        private delegate void ShowImage_Delegate(ExplanationImage Img);


        // ******************************************************************
        private Form ParentForm;
        private CsSpeechCollection SpeechCol;
        private CsPointerForm Pointer;
        /// <summary>
        /// Mixed-type script in playback order: a string is a wave path, an int is handed unchanged
        /// to CsSoundQueue.EnqueueSilence, and the private structs are visual steps.
        /// </summary>
        private ArrayList EventQueue;
        /// <summary>
        /// One-shot timer for step delays; it is null whenever no playback runs, which Running,
        /// Stop, Dispose and NextEventCallback all test.
        /// </summary>
        private System.Threading.Timer NextEventTimer;
        private bool disposed = false;
        /// <summary>
        /// Index of the last sound entry (string or int) handed to CsSoundQueue; -1 before the
        /// first.
        /// </summary>
        private int SoundIndex;
        /// <summary>
        /// Index of the last entry NextEvent has looked at.
        /// </summary>
        private int EventIndex;
        /// <summary>
        /// Start marker set by NextSound to the previous sound entry's index, so NextEvent resumes
        /// just after it.
        /// </summary>
        private int NextEventIndex;
        private SynchronizationContext syncContext;

        /// <summary>
        /// Only one image dialog is tracked; HideImage closes it and resets this field to null.
        /// </summary>
        private CsImageDlg ImageDlg = null;
        /// <summary>
        /// Called by Stop and then cleared; Clear also drops it.
        /// </summary>
        private ExplanationDelegate endDelegate = null;

        // ******************************************************************
        public CsExplanation(Form parentForm, CsSpeechCollection speechCol)
        {
            this.ParentForm = parentForm;
            this.SpeechCol = speechCol;
            this.EventQueue = new ArrayList();
            this.Pointer = null;
            // Whatever context is current on the constructing thread is used for every later Post.
            // When there is none (null), the _ThreadSafe methods run their work directly on the
            // calling thread, which can be a timer or sound callback thread.
            this.syncContext = SynchronizationContext.Current;
        }

        // ******************************************************************
        public bool Running()
        {
            // Start creates both the pointer form and the timer, and Stop releases both, so either
            // one being set means playback is in progress.
            if (this.NextEventTimer != null || this.Pointer != null)
            {
                return true;
            }
            return false;
        }
        // ******************************************************************
        public void NextEvent_ThreadSafe()
        {
            if (this.syncContext != null)
            {
                // Post queues the call asynchronously, so NextEvent runs later on the context's
                // thread and this method returns at once.
                this.syncContext.Post(delegate(object objState)
                                          {
                                              NextEvent();
                                          }, null);
            }
            else
            {
                NextEvent();
            }
        }
        // ******************************************************************
        public void NextEvent()
        {
            bool bForceImmediateContinueNext = false;
            int Duration = 0;
            do
            {
                // NextSound's marker is taken over only when it is ahead of the cursor, so the
                // cursor never moves backward and no step runs twice.
                if (this.NextEventIndex > this.EventIndex)
                {
                    this.EventIndex = this.NextEventIndex;
                }
                // Example: with waves at index 0 and 2, NextSound sets the marker to 0 when it
                // queues the second wave. The cursor becomes 1 here, and the step at index 1 runs
                // while the wave at 2 plays.
                this.EventIndex++;
                // A null entry or the end of the list ends this pass without arming the timer.
                if (this.EventQueue == null || this.EventIndex >= this.EventQueue.Count ||
                    this.EventQueue[this.EventIndex] == null)
                {
                    return;
                }
                // Silence entries belong to NextSound and are stepped over here.
                while (this.EventIndex < this.EventQueue.Count &&
                       this.EventQueue[this.EventIndex].GetType() == typeof (int))
                {
                    this.EventIndex++;
                }
                // Reaching a wave path ends the pass; the steps behind it wait until NextSound
                // queues that wave.
                if (this.EventIndex >= this.EventQueue.Count ||
                    this.EventQueue[this.EventIndex].GetType() == typeof (string))
                {
                    return;
                }
                if (this.EventQueue[this.EventIndex].GetType() == typeof(PointerEntry))
                {
                    PointerEntry Entry = (PointerEntry)this.EventQueue[this.EventIndex];
                    Duration = Entry.Duration;
                    // The pointer form is null after Stop, so a pointer step that arrives later
                    // through a posted call or a timer tick does nothing.
                    if (this.Pointer == null)
                    {
                        return;
                    }
                    if (Entry.Cmd == EsPointerCmd.PointerOn)
                    {
                        ShowPointer(Entry);
                    }
                    else
                    {
                        // Hiding needs no wait of its own, so the flag lets the loop move on at
                        // once when Duration is zero.
                        this.Pointer.Visible = false;
                        bForceImmediateContinueNext = true;
                    }
                }
                else if(this.EventQueue[this.EventIndex].GetType() == typeof(ExplanationImage))
                {
                    ExplanationImage Entry = (ExplanationImage)this.EventQueue[this.EventIndex];
                    Duration = Entry.Duration;
                    if (Entry.Cmd == EsImageCmd.ImageOn)
                    {
                        ShowImage(Entry);
                    }
                    else
                    {
                        HideImage();
                        bForceImmediateContinueNext = true;
                    }
                }
                else if(this.EventQueue[this.EventIndex].GetType() == typeof(ExplanationComboBox))
                {
                    ExplanationComboBox Entry = (ExplanationComboBox)this.EventQueue[this.EventIndex];
                    Duration = Entry.Duration;
                    // Opening only sets DroppedDown; a later close step with its fixed 100 ms
                    // delay is what closes the list again.
                    if(Entry.Cmd == EsComboBoxCmd.Open)
                        Entry.ComboBox.DroppedDown = true;
                    else
                    {
                        Entry.ComboBox.DroppedDown = false;
                        bForceImmediateContinueNext = true;
                    }
                }
                else if (this.EventQueue[this.EventIndex].GetType() == typeof(DelegateEvent))
                {
                    DelegateEvent de = (DelegateEvent)this.EventQueue[this.EventIndex];
                    Duration = de.Duration;
                    // The callback runs inside this pass, and its Duration then sets the wait
                    // before the next step.
                    de.Dlg();
                }
            } while (Duration == 0 && bForceImmediateContinueNext);
            // With zero Duration the timer stays disarmed, and the following steps wait for the
            // next NextEvent call from NextSound. Otherwise a period of 0 makes the timer fire
            // once after Duration milliseconds.
            if (Duration != 0 && this.NextEventTimer != null)
            {
                this.NextEventTimer.Change(Duration, 0);
            }
        }
        // ******************************************************************
        public void NextSound_ThreadSafe()
        {
            if (this.syncContext != null)
            {
                this.syncContext.Post(delegate(object objState)
                                          {
                                              NextSound();
                                          }, null);
            }
            else
            {
                NextSound();
            }
        }
        // ******************************************************************
        public void NextSound()
        {
            // Remembered so that NextEvent can start just after this sound entry when the next
            // wave is queued.
            int SaveSoundIndex = this.SoundIndex;
            this.SoundIndex++;
            // Visual steps are passed over here, because NextEvent runs them; the scan stops at
            // the next wave path, silence, null entry or the end.
            while (this.SoundIndex < this.EventQueue.Count &&
                   this.EventQueue[this.SoundIndex] != null &&
                   this.EventQueue[this.SoundIndex].GetType() != typeof (string) &&
                   this.EventQueue[this.SoundIndex].GetType() != typeof (int))
            {
                this.SoundIndex++;
            }
            // No further sound means the script is over, so playback is torn down and any end
            // delegate fires.
            if (this.SoundIndex >= this.EventQueue.Count || this.EventQueue[this.SoundIndex] == null)
            {
                Stop();
                return;
            }
            if (this.EventQueue[this.SoundIndex].GetType() == typeof (string))
            {
                CsSoundQueue.EnqueueWave((string) this.EventQueue[this.SoundIndex]);
                // The steps between the previous sound entry and this wave are run now, while the
                // wave plays.
                this.NextEventIndex = SaveSoundIndex;
                NextEvent_ThreadSafe();
            }
            else // else it must be a silence request
            {
                // A silence does not call NextEvent. When the following wave is queued, its steps
                // start after this silence's index.
                CsSoundQueue.EnqueueSilence((int) this.EventQueue[this.SoundIndex]);
            }
        }
        // ******************************************************************
        public void Stop()
        {
            if (this.NextEventTimer != null)
            {
                // The timer is disarmed before it is disposed. A tick already in flight finds
                // either the null field or an ObjectDisposedException in NextEventCallback and
                // stops there.
                this.NextEventTimer.Change(-1, 0);
                this.NextEventTimer.Dispose();
                this.NextEventTimer = null;
                CsSoundQueue.SetWavePlayedCallback(null, null);
                DestroyPointer();
                HideImage();
                CsSoundQueue.Stop();
            }
            // Runs even when no playback was active, so Clear or a second Stop still fires a
            // pending end delegate. It is cleared afterwards so a later Stop does not call it
            // again.
            if (this.endDelegate != null)
            {
                this.endDelegate();
                this.endDelegate = null;
            }
        }
        // ******************************************************************
        public void Start()
        {
            CsSoundQueue.Stop();
            TimerCallback tcb = NextEventCallback;
            // Created disarmed (dueTime -1); NextEvent arms it per step. The instance is passed as
            // the state because both callbacks are static.
            this.NextEventTimer = new System.Threading.Timer(tcb, this, -1, 0);
            SoundPlayedDelegate spd = SoundPlayedCallback;
            // Registers this instance with the sound queue; SoundPlayedCallback recovers it from
            // the state argument and advances to the next sound.
            CsSoundQueue.SetWavePlayedCallback(spd, this);
            // All cursors start before index 0, so the first NextSound looks at entry 0.
            this.NextEventIndex = -1;
            this.EventIndex = -1;
            this.SoundIndex = -1;
            // The pointer form is created up front at 5000,5000 and hidden; ShowPointer later
            // moves it and makes it visible, and its existence also makes Running return true.
            this.Pointer = new CsPointerForm(this.ParentForm, new Point(5000, 5000));
            this.Pointer.Visible = false;
            this.Pointer.Show();
            // Starts the chain: the first sound is queued, and that in turn runs the steps placed
            // before it.
            NextSound_ThreadSafe();
        }
        // ******************************************************************
        public void Clear()
        {
            // Stop runs first, so a pending end delegate still fires before the script is
            // discarded.
            Stop();
            this.EventQueue.Clear();
            this.endDelegate = null;
        }
        // ******************************************************************
        public void AddSilence(int Duration)
        {
            this.EventQueue.Add(Duration);
        }
        // ******************************************************************
        public void AddWave(string WaveFile)
        {
            this.EventQueue.Add(WaveFile);
        }
        // ******************************************************************
        public void AddSpeechEntry(string Id)
        {
            AddSpeechEntry(this.SpeechCol, Id);
        }
        // ******************************************************************
        public void AddSpeechEntry(CsSpeechCollection Col, string Id)
        {
            // An id without a wave (null) adds nothing, so the script simply has one sound fewer.
            string WavePath = Col.GetWave(Id);
            if (WavePath != null)
            {
                this.EventQueue.Add(WavePath);
            }
        }
        // ******************************************************************
        public void AddPointerOn(Point position, int duration = 0)
        {
            // The position is taken relative to ParentForm.
            AddPointerOn(this.ParentForm, position, duration);
        }
        // ******************************************************************
        public void AddPointerOn(Control Object, int duration = 0)
        {
            AddPointerOn(this.ParentForm, Object, duration);
        }
        // ******************************************************************
        public void AddPointerOn(Form form, Control Object, int duration)
        {
            // Position keeps its default; ShowPointer uses the control whenever Object is set.
            PointerEntry Entry = new PointerEntry();
            Entry.PointerForm = form;
            Entry.Duration = duration;
            Entry.Object = Object;
            Entry.Cmd = EsPointerCmd.PointerOn;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddPointerOn(Form form, Point position, int duration)
        {
            PointerEntry Entry = new PointerEntry();
            Entry.PointerForm = form;
            Entry.Position = position;
            Entry.Duration = duration;
            Entry.Cmd = EsPointerCmd.PointerOn;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddPointerOff(int duration = 0)
        {
            PointerEntry Entry = new PointerEntry();
            // PointerForm and Object stay null, since an off step only hides the pointer.
            Entry.Duration = duration;
            Entry.Cmd = EsPointerCmd.PointerOff;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddImageOn(string file, Point pos, int duration = 0)
        {
            ExplanationImage Entry = new ExplanationImage();
            Entry.Duration = duration;
            Entry.Pos = pos;
            Entry.Cmd = EsImageCmd.ImageOn;
            Entry.ImageFile = file;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddImageOff()
        {
            // Duration stays 0, so hiding an image continues straight to the next step in the same
            // pass.
            ExplanationImage Entry = new ExplanationImage();
            Entry.Cmd = EsImageCmd.ImageOff;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddComboBoxOpen(ComboBox comboBox, int duration)
        {
            ExplanationComboBox Entry = new ExplanationComboBox();
            Entry.ComboBox = comboBox;
            Entry.Cmd = EsComboBoxCmd.Open;
            Entry.Duration = duration;
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddComboBoxClose(ComboBox comboBox)
        {
            ExplanationComboBox Entry = new ExplanationComboBox();
            Entry.ComboBox = comboBox;
            Entry.Cmd = EsComboBoxCmd.Close;
            Entry.Duration = 100; // it seems as if the combobox needs a minimal time delay to close properly
            this.EventQueue.Add(Entry);
        }
        // ******************************************************************
        public void AddDelegate(ExplanationDelegate myDelegate, int duration)
        {
            // A null delegate is dropped rather than queued, because NextEvent calls Dlg without a
            // check.
            if (myDelegate == null)
            {
                return;
            }
            DelegateEvent de = new DelegateEvent();
            de.Dlg = new ExplanationDelegate(myDelegate);
            de.Duration = duration;
            this.EventQueue.Add(de);
        }
        // ******************************************************************
        public void AddEndDelegate(ExplanationDelegate myDelegate)
        {
            // Null leaves any existing end delegate in place; a non-null one replaces it.
            if (myDelegate == null)
            {
                return;
            }
            this.endDelegate = myDelegate;
        }
        // ******************************************************************
        static private void NextEventCallback(object state)
        {
            // The timer field is read once into a local because Stop may set it to null at the
            // same time on another thread.
            CsExplanation This = (CsExplanation)state;
            System.Threading.Timer timer = This.NextEventTimer;
            if (timer == null)
            {
                return;
            }
            try
            {
                // Disarming also reveals a timer that Stop has already disposed, through
                // ObjectDisposedException, and the callback then ends quietly.
                timer.Change(-1, 0);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            This.NextEvent_ThreadSafe();
        }
        // ******************************************************************
        static private void SoundPlayedCallback(object state)
        {
            CsExplanation This = (CsExplanation)state;
            // The work is marshalled to the captured context before the cursors or forms are
            // touched.
            This.NextSound_ThreadSafe();
        }
        // ******************************************************************
        private void DestroyPointer()
        {
            // Returns at once when no pointer exists, so Stop and repeated calls do nothing extra.
            if (this.Pointer == null)
            {
                return;
            }
            this.Pointer.Visible = false;
            this.Pointer.Close();
            this.Pointer = null;
        }
        // ******************************************************************
        private void ShowPointer(PointerEntry Entry)
        {
            Point Pos;
            if (Entry.Object != null)
            {
                // When a control is given, the position comes from CsPointerForm.GetFormPos for
                // that control on PointerForm, and Position is ignored.
                Pos = CsPointerForm.GetFormPos(Entry.PointerForm, Entry.Object);
            }
            else
            {
                Pos = Entry.Position;
            }
            // Moving happens before the form is made visible, so it appears at the new spot.
            this.Pointer.ChangePos(Entry.PointerForm, Pos);
            this.Pointer.Visible = true;
        }
        // ******************************************************************
        private void HideImage()
        {
            if (this.ImageDlg == null)
            {
                return;
            }
            this.ImageDlg.Visible = false;
            this.ImageDlg.Close();
            this.ImageDlg = null;
        }
        // ******************************************************************
        private void ShowImage(ExplanationImage Entry)
        {
            this.ImageDlg = new CsImageDlg(ParentForm);
            this.ImageDlg.ImageFile = Entry.ImageFile;
            // Point.Empty (0,0) selects centering, so an explicit position of exactly 0,0 cannot
            // be requested.
            if (Entry.Pos == Point.Empty)
            {
                // Example: a parent with Left 100 and Width 800 and a dialog with Width 200 give
                // 100 + (800 - 200)/2 = 400; Top is worked out the same way.
                int Left = this.ParentForm.Left + (this.ParentForm.Width - this.ImageDlg.Width)/2;
                int Top = this.ParentForm.Top + (this.ParentForm.Height - this.ImageDlg.Height)/2;
                this.ImageDlg.DesktopLocation = new Point(Left, Top);
            }
            else
            {
                // Other positions are client coordinates of ParentForm, converted to screen
                // coordinates.
                this.ImageDlg.DesktopLocation = this.ParentForm.PointToScreen(Entry.Pos);
            }
            this.ImageDlg.Show();
        }

        #region IDisposable Members
        // ******************************************************************
        ~CsExplanation()
        {
            // On the finalizer path managed objects may already be gone, so Dispose(false) only
            // marks the instance as disposed.
            Dispose(false);
        }

        // ******************************************************************
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The played callback is registered only between Start and Stop, which is
                    // exactly when the timer is non-null.
                    if (this.NextEventTimer != null)
                    {
                        CsSoundQueue.SetWavePlayedCallback(null, null);
                    }
                    Disposer.Dispose(this.Pointer);
                    Disposer.Dispose(this.NextEventTimer);
                    Disposer.Dispose(this.ImageDlg);
                }
            }
            // Set on both paths, so a second Dispose call skips the cleanup.
            disposed = true;
        }
        // ******************************************************************
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
