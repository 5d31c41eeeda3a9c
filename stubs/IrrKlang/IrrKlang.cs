// Stand-in for the irrKlang sound engine (a commercial native library that can't be had here).
// It plays to no device, but a sound lasts as long as its WAV header says: it reports Finished
// after that time and calls its stop receiver at its end and on Stop(), so queues and spoken help
// go on as with the real engine. Only the members the project calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace IrrKlang
{
    public enum StopEventCause
    {
        SoundStoppedByUser,
        SoundStoppedBySourceRemoval,
        SoundFinishedPlaying
    }

    public enum SoundDeviceListType
    {
        PlaybackDevice,
        RecordingDevice
    }

    public enum StreamMode
    {
        AutoDetect,
        NoStreaming,
        Streaming
    }

    public interface ISoundStopEventReceiver
    {
        void OnSoundStopped(ISound sound, StopEventCause reason, object userData);
    }

    public class ISoundDeviceList
    {
        /// <summary>
        /// In this stub the list type is ignored and one dummy device is always listed, whereas
        /// irrKlang's class lists the actual playback or recording devices of the system.
        /// </summary>
        public ISoundDeviceList(SoundDeviceListType type)
        {
        }

        /// <summary>The stand-in has one device, which outputs nothing.</summary>
        public int DeviceCount => 1;

        public string getDeviceDescription(int index) => "Stand-in (no output)";

        public string getDeviceID(int index) => "null";
    }

    public class ISoundEngine
    {
        private readonly List<ISound> sounds = new List<ISound>();

        /// <summary>
        /// Returns null when the file can't be read as a WAV file, as the real engine does for a
        /// file it can't play.
        /// </summary>
        public ISound Play2D(string soundFileName, bool playLooped, bool startPaused, StreamMode streamMode)
        {
            TimeSpan length;
            // Only RIFF/WAVE files yield a sound in this stub, so formats irrKlang plays, such as
            // MP3 or Ogg Vorbis, give null here; streamMode is ignored.
            if (!TryReadWavLength(soundFileName, out length))
                return null;
            ISound sound = new ISound(this, soundFileName, length, playLooped);
            lock (sounds)
                sounds.Add(sound);
            if (!startPaused)
                sound.Paused = false;
            return sound;
        }

        public bool IsCurrentlyPlaying(string soundName)
        {
            lock (sounds)
                return sounds.Exists(s => !s.Finished && !s.Paused && string.Equals(s.FileName, soundName, StringComparison.OrdinalIgnoreCase));
        }

        public void StopAllSounds()
        {
            foreach (ISound sound in Snapshot())
                sound.Stop();
        }

        public void RemoveAllSoundSources()
        {
            foreach (ISound sound in Snapshot())
                sound.End(StopEventCause.SoundStoppedBySourceRemoval);
        }

        internal void Remove(ISound sound)
        {
            lock (sounds)
                sounds.Remove(sound);
        }

        private List<ISound> Snapshot()
        {
            lock (sounds)
                return new List<ISound>(sounds);
        }

        /// <summary>
        /// Length = size of the "data" chunk / bytes per second from the "fmt " chunk.
        /// </summary>
        internal static bool TryReadWavLength(string fileName, out TimeSpan length)
        {
            length = TimeSpan.Zero;
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
                {
                    if (new string(reader.ReadChars(4)) != "RIFF")
                        return false;
                    reader.ReadInt32();
                    if (new string(reader.ReadChars(4)) != "WAVE")
                        return false;
                    int byteRate = 0;
                    while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                    {
                        string chunk = new string(reader.ReadChars(4));
                        int size = reader.ReadInt32();
                        if (chunk == "fmt ")
                        {
                            reader.ReadInt16();
                            reader.ReadInt16();
                            reader.ReadInt32();
                            byteRate = reader.ReadInt32();
                            reader.BaseStream.Seek(size - 12, SeekOrigin.Current);
                        }
                        else if (chunk == "data")
                        {
                            if (byteRate <= 0)
                                return false;
                            length = TimeSpan.FromSeconds((double)size / byteRate);
                            return true;
                        }
                        else
                            reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    public class ISound
    {
        private readonly ISoundEngine engine;
        private readonly TimeSpan length;
        private readonly object sync = new object();
        private ISoundStopEventReceiver receiver;
        private Timer timer;
        private TimeSpan played = TimeSpan.Zero;
        private DateTime resumedAt;
        private bool paused = true;
        private bool finished;

        internal ISound(ISoundEngine engine, string fileName, TimeSpan length, bool looped)
        {
            this.engine = engine;
            this.length = length;
            FileName = fileName;
            Looped = looped;
        }

        internal string FileName { get; }

        public bool Looped { get; set; }

        public bool Finished
        {
            get { lock (sync) return finished; }
        }

        /// <summary>
        /// Pausing keeps the time played so far; going on plays the rest.
        /// </summary>
        public bool Paused
        {
            get { lock (sync) return paused; }
            set
            {
                lock (sync)
                {
                    if (finished || value == paused)
                        return;
                    paused = value;
                    if (paused)
                    {
                        played += DateTime.UtcNow - resumedAt;
                        timer?.Dispose();
                        timer = null;
                    }
                    else
                    {
                        resumedAt = DateTime.UtcNow;
                        TimeSpan rest = length - played;
                        timer = new Timer(_ => OnEndReached(), null, rest < TimeSpan.Zero ? TimeSpan.Zero : rest, Timeout.InfiniteTimeSpan);
                    }
                }
            }
        }

        public void setSoundStopEventReceiver(ISoundStopEventReceiver receiver)
        {
            this.receiver = receiver;
        }

        public void Stop()
        {
            End(StopEventCause.SoundStoppedByUser);
        }

        private void OnEndReached()
        {
            lock (sync)
            {
                if (finished || paused)
                    return;
                if (Looped)
                {
                    played = TimeSpan.Zero;
                    resumedAt = DateTime.UtcNow;
                    timer?.Change(length, Timeout.InfiniteTimeSpan);
                    return;
                }
            }
            End(StopEventCause.SoundFinishedPlaying);
        }

        internal void End(StopEventCause cause)
        {
            lock (sync)
            {
                if (finished)
                    return;
                finished = true;
                paused = false;
                timer?.Dispose();
                timer = null;
            }
            engine.Remove(this);
            receiver?.OnSoundStopped(this, cause, null);
        }
    }
}
