/*
 * Holds a wave directory and a list of categories, and turns a category id into a wave file path
 * that it hands to the static sound queue, either queued or played at once. GetWave matches the
 * category id without regard to case, asks that category for a wave file and joins it with the
 * wave directory. For users addressed with "Du" it prefers the "_d" variant of the file when that
 * file exists. Loading tries XML first and binary second. Both loaders then replace the stored
 * wave directory with the folder of the loaded file, so waves are found next to the collection
 * file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using LorroMex.Helper;
using GallaRen.Data;

namespace GallaRen.SpeechAndSound
{
    #region class SpeechCollection

    [Serializable]
    [XmlInclude(typeof(CsCategory))]
    public class CsSpeechCollection
    {
        #region Member
        
        private string waveDirectory;
        private ArrayList categoryCollection;

        #endregion

        #region Public access methods

        public string WaveDirectory
        {
            get { return waveDirectory; }
            set 
            {
                // Null or empty becomes the current directory, and trailing backslashes are cut,
                // so "C:\waves\" is stored as "C:\waves".
                if (string.IsNullOrEmpty(value)) value = ".";
                waveDirectory = value.TrimEnd(@"\".ToCharArray());
            }
        }

        public ArrayList CategoryCollection
        {
            get { return categoryCollection;  }
            set { categoryCollection = value;  }
        }

        #endregion

        #region Public methods

        public const string FileExt = ".sclx";
        
        public void EnqueueWave(string id)
        {
            string entryText = string.Empty;
            string wavePath  = GetWave(id, ref entryText);
            if (wavePath != null)
                CsSoundQueue.EnqueueWave(wavePath);
        }

        public bool EnqueueWave(string id, int wahrscheinlichkeit)
        {
            // Next(101) draws 0 to 100 inclusive. With wahrscheinlichkeit 50, the draws 0 to 50
            // pass, which is 51 of 101 values. With 100 or more, every draw passes.
            if (FmRandom.rnd.Next(101) <= wahrscheinlichkeit)
            {
                EnqueueWave(id);
                return true;
            }
            
            return false;
        }

        public void PlayImmediate(string id)
        {
            string entryText = string.Empty;
            string wavePath = GetWave(id, ref entryText);
            if (wavePath != null)
                CsSoundQueue.PlayImmediate(wavePath);
        }

        public void EnqueueSilence(int duration)
        {
            CsSoundQueue.EnqueueSilence(duration);
        }

        #endregion

        #region Memberfunctions

        public CsSpeechCollection()
        {
            // Sets the field directly, so the setter's trimming is not applied here.
            waveDirectory = ".";
            Init();
        }


        public CsSpeechCollection(string waveDir)
        {
            // Goes through the property, so the given directory is normalised.
            WaveDirectory = waveDir;
            Init();
        }

        private void Init()
        {
            CategoryCollection = new ArrayList();
        }
        
        /// <summary>
        /// Speichert das Objekt binär serialisiert im File
        /// </summary>
        public bool ToFile(string path)
        {
            return FmBinarySerializer.Serialize(path, this); 
        }

        /// <summary>
        /// Speichert das Objekt im XML-Format im File
        /// </summary>
        public bool ToXmlFile(string path)
        {
            return FmXmlSerializer.Serialize(path, this);
        }

        public static CsSpeechCollection FromFile(string path)
        {
            // zuerst als XML-File versuchen
            CsSpeechCollection speechCollection = (CsSpeechCollection)FmXmlSerializer.Deserialize(path, typeof(CsSpeechCollection));
            // Overrides any directory read from the file with the folder that holds the file.
            if (speechCollection != null)
                speechCollection.SetWaveDirectory(path);
            
            // wenn nicht mit XML, dann binär probieren        
            if (speechCollection == null)
            {
                // Reached only when XML deserialization returned null.
                speechCollection = (CsSpeechCollection)FmBinarySerializer.Deserialize(path);
                if (speechCollection != null)
                    speechCollection.SetWaveDirectory(path);
            }
            return speechCollection;
        }

        public static CsSpeechCollection FromXMLFile(string path)
        {
            // zuerst als XML-File versuchen
            CsSpeechCollection speechCollection = (CsSpeechCollection)FmXmlSerializer.Deserialize(path, typeof(CsSpeechCollection));
            if (speechCollection != null)
                speechCollection.SetWaveDirectory(path);
            return speechCollection;
        }

        private string GetWavePath(string waveFile, string directory, CsUser user)
        {
            // The "Du" form is used only if its file exists in the directory. Otherwise the plain
            // file name is used.
            if (user != null && user.AnredeMitDu)
            {
                // Prüfen, ob es die Anrede für Du gibt
                string duFile = CsSpeechEntry.GetWafeFileForAnredeDu(waveFile);
                string duPath = Path.Combine(directory, duFile);
                if (File.Exists(duPath))
                    return duPath;
            }
            return Path.Combine(directory, waveFile);
        }

        private void SetWaveDirectory(string filePath)
        {
            // GetFullPath resolves a relative path against the current directory before the folder
            // is taken.
            waveDirectory = Path.GetDirectoryName(Path.GetFullPath(filePath));
        }
        
        /// <summary>
        /// Sucht im SpeechCollection einen Kategorieeintrag (id) und ermittelt den SpeechText
        /// und bildet den Pfad zur Wave-Datei.
        /// </summary>
        public string GetWave(string id)
        {
            string entryText = string.Empty;
            return GetWave(id, ref entryText);
        }

        /// <summary>
        /// Sucht im SpeechCollection einen Kategorieeintrag (id) und ermittelt den SpeechText
        /// und bildet den Pfad zur Wave-Datei.
        /// </summary>
        private string GetWave(string id, ref string entryText)
        {
            foreach(CsCategory category in CategoryCollection)
            {
                // The first category whose id matches wins. A null id or a null category Id throws
                // here.
                if (category.Id.ToUpper() == id.ToUpper())
                {
                    string waveFile = category.GetWaveFile(ref entryText);
                    // A null from the category means it has no wave, and the Enqueue and Play
                    // methods then play nothing.
                    if (waveFile == null)
                        return null;
                    string path = GetWavePath(waveFile, WaveDirectory, CsUser.CurrentUser);
                    return path;
                }
            }
            return null;
        }
        
        public ArrayList GetAllSpeechEntries()
        {
            ArrayList entries = new ArrayList();
            // Each category adds its entries into the one shared list.
            foreach (CsCategory category in CategoryCollection)
                category.GetAllSpeechEntries(entries);
            return entries;
        }

        public void VerifySpeechEntries()
        {
            ArrayList entries = GetAllSpeechEntries();
            foreach (CsSpeechEntry entry in entries)
            {
                // Checks only the plain wave name, never the "_d" variant, and shows one message
                // box per missing file.
                string path = Path.Combine(WaveDirectory, entry.WaveFile);
                if (!File.Exists(path))
                {
                    MessageBox.Show("Fehlende Wave-Datei: \n\n" + entry.Text + "\n\n'" + path + "'\n\n");
                }
            }
        }
        #endregion
    }
    #endregion
}
