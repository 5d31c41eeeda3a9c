/*
 * A static layer over sound channels. The Play overloads fill in the default channel,
 * Multithreaded false and stopPreviousSound true, then stop the channel and play the file if it
 * exists. Stop, IsPlaying and WaitForSilence likewise default to the standard channels.
 */
namespace GallaRen.SpeechAndSound
{
    using System;
    using System.IO;
    using System.Threading;

    using GallaRen.Controls;


    // ******************************************************************
    public class CsSound
    {
        // ******************************************************************
        public static void Play(string soundFile, EsSoundPlayMode mode)
        {
            Play(CsStandardSoundChannel.DefaultChannel, soundFile, mode);
        }
        // ******************************************************************
        public static void Play(CsSoundChannel channel, string soundFile, EsSoundPlayMode mode)
        {
            Play(channel, soundFile, mode, false);
        }
        // ******************************************************************
        public static void Play(string soundFile, EsSoundPlayMode mode, bool Multithreaded)
        {
            Play(CsStandardSoundChannel.DefaultChannel, soundFile, mode, Multithreaded);
        }
        // ******************************************************************
        public static void Play(CsSoundChannel channel, string soundFile, EsSoundPlayMode mode, bool Multithreaded)
        {
            Play(channel, soundFile, mode, Multithreaded, true);
        }
        // ******************************************************************
        public static void Play(CsSoundChannel channel, string soundFile, EsSoundPlayMode mode, bool Multithreaded, bool stopPreviousSound)
        {
            // The channel is stopped before the existence check, so asking for a missing file
            // still silences whatever was playing.
            if (stopPreviousSound)
            {
                channel.Stop();
            }
            // A missing file is ignored without an error.
            if (!File.Exists(soundFile))
            {
                return;
            }
            channel.Play(soundFile, mode);
        }
        // ******************************************************************
        public static void Stop()
        {
            // Covers only the default and the background music channels; StopAllSounds goes
            // through the engine instead.
            Stop(CsStandardSoundChannel.DefaultChannel);
            Stop(CsStandardSoundChannel.BackgroundMusicChannel);
        }
        // ******************************************************************
        public static void StopAllSounds()
        {
            CsSoundEngine.StopAllSounds();
        }
        // ******************************************************************
        public static void Stop(CsSoundChannel channel)
        {
            channel.Stop();
        }
        // ******************************************************************
        public static bool IsPlaying()
        {
            return IsPlaying(CsStandardSoundChannel.DefaultChannel);
        }
        // ******************************************************************
        public static bool IsPlaying(CsSoundChannel channel)
        {
            // Playing means the channel reports that it has not finished.
            return !channel.IsFinished();
        }
        // ******************************************************************
        static public void WaitForSilence()
        {
            WaitForSilence(CsStandardSoundChannel.DefaultChannel);
        }
        // ******************************************************************
        static public void WaitForSilence(CsSoundChannel channel)
        {
            // Blocks the calling thread, polling every 50 ms, and gives up after 5 seconds even if
            // the sound continues. Example: with a 12-second sound it returns after about 5
            // seconds while the sound still plays.
            DateTime StartRecording = DateTime.Now;
            while (IsPlaying(channel))
            {
                TimeSpan Diff = DateTime.Now - StartRecording;
                if (Diff.TotalSeconds >= 5)
                {
                    break;
                }
                Thread.Sleep(50);
            }
        }
        // ******************************************************************
        public static void PlayDebugIndicator()
        {
            // Plays asynchronously on the default channel, stopping whatever that channel was
            // playing first.
            Play(FmGamePath.DebugIndicator, EsSoundPlayMode.Async);
        }
    }
}
