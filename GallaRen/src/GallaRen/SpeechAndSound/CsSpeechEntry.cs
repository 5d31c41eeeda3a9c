/*
 * Holds one speech text with its wave file name, its flags and its voice settings. A static helper
 * derives the file name used for "Du" addressing.
 */
using System;
using System.IO;

namespace GallaRen.SpeechAndSound
{
    /// <summary>
    /// Summary description for SpeechEntry.
    /// </summary>
    [Serializable]
    public class CsSpeechEntry
    {
        public CsSpeechEntry()
        {
            Init();
        }
        public static string GetWafeFileForAnredeDu(string waveFile)
        {
            // Null or empty input gives an empty name.
            if (string.IsNullOrEmpty(waveFile))
                return "";

            // "hallo.wav" becomes "hallo_d.wav". Any directory part is dropped, so "sub\hallo.wav"
            // also gives "hallo_d.wav".
            string newFile = string.Format("{0}_d{1}", Path.GetFileNameWithoutExtension(waveFile), Path.GetExtension(waveFile));
            return newFile;
        }

        private void Init()
        {
            // A new entry defaults to text-to-speech, a male voice, speed 0 and not used.
            ByTTS = true;
            Used = false;
            maleVoice = true;
            voiceSpeed = 0;
        }

        #region Member

        private string text;
        private bool used;
        private string waveFile;
        private bool byTTS;
        private bool maleVoice;
        private int voiceSpeed;

        #endregion

		#region memberfunctions
        public string Text
        {
            get { return text;}
            set { text = value;}
        }

        public bool Used
        {
            get { return used; }
            set { used = value; }
        }

        public string WaveFile
        {
            get { return waveFile; }
            set { waveFile = value; }
        }

        public bool ByTTS
        {
            get { return byTTS; }
            set { byTTS = value; }
        }

        public bool MaleVoice
        {
            get { return maleVoice; }
            set { maleVoice = value; }
        }

        public int VoiceSpeed
        {
            get { return voiceSpeed; }
            set { voiceSpeed = value; }
        }
        #endregion
    }
}
