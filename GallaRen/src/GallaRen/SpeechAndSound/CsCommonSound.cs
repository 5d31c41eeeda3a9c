/*
 * Maps the fixed set of common sounds to wave files in the shared sound folder. The sounds play
 * either queued behind other sounds or at once.
 */
using System;
using System.IO;
using GallaRen.Controls;

namespace GallaRen.SpeechAndSound
{
  public class CsCommonSound
  {
    public static void Enqueue(EsSounds sound)
    {
      if (sound == EsSounds.None)
        return;

      CsSoundQueue.EnqueueWave(GetWaveFile(sound));
    }

    public static void PlayImmediate(EsSounds sound)
    {
      if (sound == EsSounds.None)
        return;

      // Stops CsSoundQueue before playing, rather than enqueuing the sound.
      CsSoundQueue.Stop();

      CsSound.Play(GetWaveFile(sound), EsSoundPlayMode.Async);
    }

    public static void PlayImmediate(CsSoundChannel channel, EsSounds sound)
    {
      if (sound == EsSounds.None)
        return;

      CsSound.Stop(channel);

      CsSound.Play(channel, GetWaveFile(sound), EsSoundPlayMode.Async);
    }

    static string GetWaveFile(EsSounds sound)
    {
      string fileName = null;

      switch (sound)
      {
        case EsSounds.Error:
          fileName = "Error.wav";
          break;
        case EsSounds.Ok:
          fileName = "Ok.wav";
          break;
        case EsSounds.Fertig:
          fileName = "Fertig.wav";
          break;
        case EsSounds.Hinweis:
          fileName = "Hinweis.wav";
          break;

        // The callers filter out EsSounds.None; any value without a case here throws.
        default: throw new Exception(string.Format("Kein Sound zu '{0}' gefunden", sound.ToString()));
      }

      return Path.Combine(FmGamePath.CommonSounds, fileName);
    }
  }
}
