/*
 * Plays sounds through the IrrKlang library. CsSoundEngine holds one engine, created on first use
 * and shared by every channel. Each CsSoundChannel keeps its latest sound, starts it through the
 * engine and attaches a CsSoundStopEventReceiver. That receiver forwards IrrKlang's stop callback
 * back to the channel, which clears its playing flag and raises SoundFinished.
 * CsStandardSoundChannel provides two shared channels, a default one and one for background music.
 */
using System;
using System.Windows.Forms;

namespace GallaRen.SpeechAndSound
{
  public class CsSoundChannel
  {
    public delegate void SoundFinishedDelegate();
    public event SoundFinishedDelegate SoundFinished = null;

    /// <summary>
    /// The latest sound started by Play; a new Play replaces the reference without stopping the
    /// earlier sound.
    /// </summary>
    IrrKlang.ISound sound = null;
    bool isPlaying = false;

    CsSoundStopEventReceiver soundStopEventReceiver = null;

    public CsSoundChannel()
    {
      soundStopEventReceiver = new CsSoundStopEventReceiver(this);
    }

    public void OnSoundStopped(IrrKlang.ISound sound, IrrKlang.StopEventCause reason, object userData)
    {
      isPlaying = false;
      OnSoundFinished();
    }

    public void Stop()
    {
      // Cleared even when no sound exists, so IsFinished reports true afterwards.
      isPlaying = false;

      if (sound != null)
      {
        sound.Paused = true;
        sound.Stop();
      }
    }

    string lastPlaySoundFile;

    public void Play(string fileName, EsSoundPlayMode mode)
    {
      lastPlaySoundFile = fileName;

      // Load starts the sound paused, so the stop receiver is attached before any audio plays;
      // unpausing below actually starts it.
      sound = CsSoundEngine.Load(fileName, mode);

      // If Load returns null, sound becomes null and IsFinished then reports true.
      if (sound != null)
      {
        sound.setSoundStopEventReceiver(soundStopEventReceiver);
        sound.Paused = false;
        isPlaying = true;

        if ((mode & EsSoundPlayMode.Loop) == EsSoundPlayMode.Loop)
          sound.Looped = true;
      }
    }

    public bool IsFinished()
    {
      if (sound == null)
        return true;

      // A sound counts as finished when nothing was loaded, when Stop or the stop callback cleared
      // isPlaying, or when the engine marks the sound finished.
      return (!isPlaying || sound.Finished);
    }

    bool shouldFreeAfterEachPlayback = false;
    public bool ShouldFreeAfterEachPlayback
    {
      get { return shouldFreeAfterEachPlayback; }
      set { shouldFreeAfterEachPlayback = value; }
    }
    #region Events

    public void OnSoundFinished()
    {
      if (SoundFinished != null)
        SoundFinished();
    }
    #endregion
  }

  class CsSoundStopEventReceiver : IrrKlang.ISoundStopEventReceiver
  {
    CsSoundChannel soundChannel;

    public CsSoundStopEventReceiver(CsSoundChannel soundChannel)
    {
      this.soundChannel = soundChannel;
    }

    public void OnSoundStopped(IrrKlang.ISound sound, IrrKlang.StopEventCause reason, object userData)
    {
      soundChannel.OnSoundStopped(sound, reason, userData);
    }
  }

  public class CsSoundEngine
  {
    /// <summary>
    /// Created on first access of Engine. If construction throws, the field stays null and the next
    /// access tries again.
    /// </summary>
    static IrrKlang.ISoundEngine int_engine = null;

    public static IrrKlang.ISoundEngine Engine
    {
      get
      {
        if (int_engine == null)
          int_engine = new IrrKlang.ISoundEngine();

        return int_engine;        
      }
    }

    public static void StopAllSounds()
    {
      Engine.StopAllSounds();
    }

    public static bool CheckSoundDevice()
    {
      IrrKlang.ISoundEngine engine;

      // Returns true only when the engine can be created. On failure the error is logged, and the
      // playback devices are listed and logged with their index, description and id. False is
      // returned in every failure branch, even when devices exist.
      try
      {
        engine = Engine;
      }
      catch (Exception e)
      {
        LorroMex.Helper.FmExceptionHandling.LogException(e, "Fehler bei der Initialisierung der Irrklang-Soundschnittstelle!");

        IrrKlang.ISoundDeviceList deviceList = null;
   
        try
        {
          deviceList = new IrrKlang.ISoundDeviceList(IrrKlang.SoundDeviceListType.PlaybackDevice);
        }        
        catch (Exception ex)
        {
          LorroMex.Helper.FmExceptionHandling.LogException(ex, "Exception in CheckSoundDevice aufgetreten!\nKeine weitere Prüfung möglich.");
          return false;
        }

        string clipInformation = string.Empty;

        if (deviceList == null || deviceList.DeviceCount == 0)
        {
          LorroMex.Helper.FmLogging.Write("CheckSoundDevice: keine Devices gefunden!");
          return false;
        }
        else
        {
          clipInformation += string.Format("\n{0} Sounddevice(s) gefunden:\n\n", deviceList.DeviceCount);

          for (int deviceNr = 0; deviceNr < deviceList.DeviceCount; deviceNr++)
          {
            clipInformation += string.Format(
              "SoundDevice {0}: {1}, Id='{2}'\n",
              deviceNr,
              deviceList.getDeviceDescription(deviceNr),
              deviceList.getDeviceID(deviceNr)
              );
          }

          LorroMex.Helper.FmLogging.Write(clipInformation);
        }

        return false;
      }

      return true;
    }

    internal static IrrKlang.ISound Load(string fileName, EsSoundPlayMode mode)
    {
      bool isLooped = ((mode & EsSoundPlayMode.Loop) == EsSoundPlayMode.Loop);

      // Passes the looped flag from mode, starts the sound paused, and streams from the file
      // instead of loading it whole.
      IrrKlang.ISound sound = Engine.Play2D(fileName, isLooped, true, IrrKlang.StreamMode.Streaming);

      return sound;
    }

    internal static bool IsPlaying(string soundName)
    {
      return Engine.IsCurrentlyPlaying(soundName);
    }

    public static void FreeAllSounds()
    {
      // Removes every sound source from the shared engine.
      Engine.RemoveAllSoundSources();
    }
  }

  public class CsStandardSoundChannel
  {
    /// <summary>
    /// Created when the class is first used; constructing a channel does not touch the engine.
    /// </summary>
    public static CsSoundChannel DefaultChannel = new CsSoundChannel();
    public static CsSoundChannel BackgroundMusicChannel = new CsSoundChannel();
  }
 
}
