using System;
using System.Collections;
using System.IO;
using System.Threading;
using LorroMex.Helper;
using Timer = System.Threading.Timer;

namespace GallaRen.SpeechAndSound
{
    
    public class CsSoundQueue
    {
        private static SoundPlayedDelegate onSoundPlayed = null;
        private static bool debug = false;

        private static CsSoundChannel soundQueueChannel = new CsSoundChannel();
        private static Timer silenceTimer = null;

        private static object delegateParam = null;

        
        
        private static bool errorFlag = false;

        
        
        private static bool isStopRequested = false;

        private static bool isPlaying = false;

        /// <summary>
        /// Mode of the wave the channel is playing now.
        /// </summary>
        private static EsSoundPlayMode currentMode = EsSoundPlayMode.Async;

        
        
        private static Queue soundQueue;

        
        
        private static Queue syncSoundQueue;
        private static System.Threading.SynchronizationContext syncContext;

        
        
        internal class CsSilence
        {
            public CsSilence(int time)
            {
                this.Time = time;
            }
            /// <summary>
            /// Duration in milli seconds
            /// </summary>
            public int Time;
        }

        internal class CsWave
        {
            public CsWave(string path, EsSoundPlayMode mode)
            {
                Path = path;
                Mode = mode;
            }
            public string Path;
            public EsSoundPlayMode Mode;
        }

        
        
        /// <summary>
        /// Liefert True g.d.w. etwas in der Warteschlange ist bzw.
        /// das aktuelle Wave noch nicht zu Ende gespielt ist.
        /// </summary>
        public static bool IsPlaying()
        {
            return (isPlaying || CsSound.IsPlaying(soundQueueChannel));
        }

        /// <summary>
        /// Liefert eine Callback-Funktion an den Aufrufer, die immer dann aufgerufen wird,
        /// wenn durch SoundQueue.Stop() die restlichen Laufenden Wave-Dateien noch korrekt beendet werden bzw. 
        /// wenn das letzte Sound eines Puffers beendet ist.
        /// </summary>
        public static void SetWavePlayedCallback(SoundPlayedDelegate callback, object state)
        {
            onSoundPlayed = callback;
            delegateParam = state;
        }

        /// <summary>
        /// Mit Hilfe von EnqueueWave können mehrere Wave-Dateien hintereinander wiedergegeben werden.
        /// </summary>
        public static void EnqueueWave(string wave)
        {
            EnqueueWave(wave, EsSoundPlayMode.Async);
        }

        /// <summary>
        /// Mit Hilfe von EnqueueWave können mehrere Wave-Dateien hintereinander wiedergegeben werden.
        /// </summary>
        public static void EnqueueWave(string wave, EsSoundPlayMode mode)
        {
            if (CreateQueue() == false|| errorFlag)
                return;

            if (File.Exists(wave) == false)
                return;

            DumpWaves();
            syncSoundQueue.Enqueue(new CsWave(wave,mode));
            StartPlaying();
        }

        /// <summary>
        /// Spielt das angegebene sofort ab (ohne Warteschlange).
        /// </summary>
        public static void PlayImmediate(string wave)
        {
            PlayImmediate(wave, EsSoundPlayMode.Async);
        }


        /// <summary>
        /// Spielt das angegebene sofort ab (ohne Warteschlange).
        /// </summary>
        public static void PlayImmediate(string wave, EsSoundPlayMode mode)
        {
            if (CreateQueue() == false || errorFlag)
                return;

            if (File.Exists(wave) == false)
                return;

            Stop();

            syncSoundQueue.Enqueue(new CsWave(wave, mode));
            StartPlaying();
        }


        /// <summary>
        /// Fügt eine Sprechpause in den Sound-Queue ein.
        /// Mit SilenceTime kann die Pausenlänge in Millisekunden angegeben werden.
        /// </summary>
        public static void EnqueueSilence(int silenceTime)
        {
            if (CreateQueue() == false || errorFlag)
                return;

            DumpWaves();
            syncSoundQueue.Enqueue(new CsSilence(silenceTime));
            StartPlaying();
        }

        /// <summary>
        /// Stoppt die Wiedergabe und löscht den Sound-Queue.
        /// </summary>
        public static void Stop()
        {
            if (CreateQueue() == false || errorFlag)
                return;

            syncSoundQueue.Clear();
            StopInternal();
        }
         
        /// <summary>
        /// befindet sich ein Sound in der warteschlange oder ist das letzte noch nicht zu ende
        /// gespielt, wird das flag auf true gesetzt
        /// </summary>
        private static void StopInternal()
        {
            if (((!soundQueueChannel.IsFinished()) || isPlaying) && (silenceTimer == null))
                isStopRequested = true;

            StopSilenceTimer();
            
            CsSound.Stop(soundQueueChannel);
            isPlaying = false;
            
            Thread.Sleep(1);

            if (isStopRequested)
                CallOnSoundPlayed();
        }

        /// <summary>
        /// Darf nur aufgerufen werden, wenn das Flag auf true gesetzt wurde 
        /// beim Zeitpunkt der Anfrage und wenn das letzte Sound der Warteschlange
        /// beendet ist.
        /// </summary>
        private static void CallOnSoundPlayed()
        {
            if (onSoundPlayed == null)
                return;

            if (syncContext != null)
            {
                syncContext.Post(onSoundPlayed.Invoke, delegateParam);
                return;
            }
            
            onSoundPlayed(delegateParam);
        }

        /// <summary>
        /// generiert einen Warteschlange falls dieser nicht exist.
        /// erstellt ein objekt SoundQueueChannel und einen Event(SoundFinishedDelegate)
        /// an den in der Funktion SoundQueueChannel_SoundFinished angehängt wird.
        /// </summary>
        protected static bool CreateQueue()
        {
            if (syncContext == null)
                syncContext = System.Threading.SynchronizationContext.Current;

            if (syncSoundQueue == null)
            {
                try
                {   
                    soundQueue = new Queue();
                    syncSoundQueue = Queue.Synchronized(soundQueue); 
                }
                catch(Exception ex)
                {
                    FmExceptionHandling.LogException(ex, "Kann die Soundqueue nicht anlegen!");
                    errorFlag = true;
                    return false;
                }
                soundQueueChannel.SoundFinished += SoundQueueChannelSoundFinished;
            }
            return true;
        }

        private static void SoundQueueChannelSoundFinished()
        {
            if (!isStopRequested)
            {
                StopSilenceTimer();
                CallOnSoundPlayed();
                PlayNextSound();
            }

            isStopRequested = false;
        }

        /// <summary>
        /// Startet die Wiedergabe des nächsten Elements der Warteschlange, falls gerade nichts läuft.
        /// </summary>
        protected static void StartPlaying()
        {
            if (isPlaying || !soundQueueChannel.IsFinished())   // Warten, bis letztes Element fertig gespielt ist
                return;

            PlayNextSound();
        }

        /// <summary>
        /// Korrekte abhandlung an falsche Zugriffe in SC_Queue falls dieser nicht existiert.
        /// - Mit arbeit bzw. setzen und löschen vom aktuellen Wave in SC_Queue.
        /// - liefert zeit des Wave an CSound.Play (Irrklang).
        /// </summary>
        private static void PlayNextSound()
        {
            try
            {
                if (syncSoundQueue.Count == 0)
                {
                    isPlaying = false;
                    return;
                }

                object o;
                try
                {
                    o = syncSoundQueue.Dequeue();
                }
                catch
                {
                    isPlaying = false;
                    return;
                }

                currentMode = EsSoundPlayMode.Async;
                if (o.GetType() == typeof(CsSilence))
                    StartSilenceTimer(((CsSilence)o).Time);
                else
                {
                    currentMode = ((CsWave)o).Mode;
                    CsSound.Play(soundQueueChannel, ((CsWave)o).Path, EsSoundPlayMode.Async);

                    // Ein gelöschtes oder nicht ladbares Wave meldet kein Ende: gleich das nächste Element spielen
                    if (soundQueueChannel.IsFinished())
                    {
                        PlayNextSound();
                        return;
                    }
                }

                // Es wird auch im SilenceMode isPlaying gesetzt, damit bei einem eventuellen
                // Aufruf von Stop die gesamte SoundQueue gestoppt wird.
                isPlaying = true;
            }
            catch (Exception exc)
            {
                FmExceptionHandling.LogException(exc, "Exception in PlayNextSound!");
            }
        }

        /// <summary>
        /// Entfernt die Waves mit EsSoundPlayMode.DumpOnEnqueue aus der Warteschlange und beendet
        /// ein solches, wenn es gerade gespielt wird; das Ende startet das nächste Element.
        /// </summary>
        private static void DumpWaves()
        {
            lock (syncSoundQueue.SyncRoot)
            {
                object[] entries = syncSoundQueue.ToArray();
                syncSoundQueue.Clear();
                foreach (object o in entries)
                    if (!(o is CsWave) || (((CsWave)o).Mode & EsSoundPlayMode.DumpOnEnqueue) == 0)
                        syncSoundQueue.Enqueue(o);
            }

            if ((currentMode & EsSoundPlayMode.DumpOnEnqueue) != 0 && !soundQueueChannel.IsFinished())
            {
                currentMode = EsSoundPlayMode.Async;
                CsSound.Stop(soundQueueChannel);
            }
        }

        /// <summary>
        /// Simuliert das SoundFinished des SoundChannels nach der eingegebenen Zeit (ms)
        /// </summary>
        private static void StartSilenceTimer(int interval)
        {
            StopSilenceTimer();
            silenceTimer = new Timer(x => SoundQueueChannelSoundFinished());
            silenceTimer.Change(interval, Timeout.Infinite);
        }

        private static void StopSilenceTimer()
        {
            if (silenceTimer != null)
            {
                silenceTimer.Dispose();
                silenceTimer = null;
            }
        }
        

    }
}
