/*
 * Each test drives the shared library directly. User data goes through CsApplicationDataSingleUser
 * and must survive a damaged file. A speech collection written to a temp folder plays a generated
 * silent wave through CsSoundQueue. Einkäufe picks articles from a word list. Each test writes its
 * own files, and the first one puts back whatever data file was there before. WriteSilentWave
 * builds a wave of known length so that playback time can be measured against it.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.SpeechAndSound;
using Xunit;

namespace LorroMex.Tests
{
    /// <summary>
    /// Jobs of the shared library: user data saved and loaded, speech collections played, the shopping list.
    /// </summary>
    [Collection("Data")]
    public class LibraryTests
    {
        [Fact]
        public void UserDataSavedAndLoadedBackAndDamagedFileFallsBackToBackup()
        {
            // One added user is made current and given one Ballonjagd points result, so the loaded
            // copy can be checked for name, points and current user.
            CsApplicationData data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
            CsUser user = new CsUser { Name = "Test-Anna" };
            user.CreateId();
            data.UserCollection.Add(user);
            data.CurrentUserId = user.Id;
            CsPlayResultPoints result = new CsPlayResultPoints(user.Id) { Points = 42, Level = 3 };
            data.AllPlayData[EsGames.Ballonjagd].PlayResults.Add(result);

            string path = CsApplicationDataSingleUser.GetPath();
            // The existing data file is kept in memory so the finally block can write it back;
            // null means there was none, and then the file is deleted instead.
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                Assert.True(CsApplicationDataSingleUser.Save(data));
                // Saved twice before the file is damaged below; the later Load must still find the
                // user after the main file is broken, so a copy from these saves has to remain.
                Assert.True(CsApplicationDataSingleUser.Save(data));

                CsApplicationData loaded = CsApplicationDataSingleUser.Load(path);
                Assert.Equal("Test-Anna", loaded.GetUserObject(user.Id).Name);
                CsPlayResultPoints loadedResult = (CsPlayResultPoints)loaded.AllPlayData[EsGames.Ballonjagd].PlayResults[0];
                Assert.Equal(42, loadedResult.Points);
                Assert.Equal(user.Id, loaded.CurrentUserId);

                // Truncated XML makes the main file unreadable; Load must still report success and
                // return the user, which cannot come from this file.
                File.WriteAllText(path, "<CsApplicationData><kaputt");
                bool success;
                CsApplicationData fromBackup = CsApplicationDataSingleUser.Load(path, out success);
                Assert.True(success);
                Assert.Equal("Test-Anna", fromBackup.GetUserObject(user.Id).Name);
            }
            finally
            {
                // Restores the state found at the start, so other tests in the Data collection see
                // the same file.
                if (saved != null)
                    File.WriteAllText(path, saved);
                else
                    File.Delete(path);
            }
        }

        [Fact]
        public void SpeechCollectionEntryPlaysForTheLengthOfItsWave()
        {
            // A unique folder per run keeps repeated runs from sharing the wave and collection
            // files.
            string dir = Path.Combine(Path.GetTempPath(), "sclx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            WriteSilentWave(Path.Combine(dir, "hallo.wav"), 0.6);
            // The collection maps the category and text Hallo to hallo.wav and names the temp
            // folder as WaveDirectory, which the bare file name is taken relative to.
            File.WriteAllText(Path.Combine(dir, "Test.sclx"),
                "<?xml version=\"1.0\"?><CsSpeechCollection xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<WaveDirectory>" + dir + "</WaveDirectory><CategoryCollection><anyType xsi:type=\"CsCategory\"><Id>Hallo</Id>" +
                "<RestrictedSpechEntryCollection><anyType xsi:type=\"CsRestrictedSpeechEntry\"><SpeechEntry><Text>Hallo</Text>" +
                "<WaveFile>hallo.wav</WaveFile></SpeechEntry></anyType></RestrictedSpechEntryCollection></anyType>" +
                "</CategoryCollection></CsSpeechCollection>");

            CsSpeechCollection speech = CsSpeechCollection.FromFile(Path.Combine(dir, "Test.sclx"));
            Assert.NotNull(speech);
            // An unknown text gives null, not an exception.
            Assert.Null(speech.GetWave("Unbekannt"));

            DateTime start = DateTime.Now;
            // Playback is queued; IsPlaying must be true at once and still after 300 ms, which the
            // 0.6 s wave outlasts.
            speech.EnqueueWave("Hallo");
            Assert.True(CsSoundQueue.IsPlaying());
            Thread.Sleep(300);
            Assert.True(CsSoundQueue.IsPlaying());
            // Polls in 20 ms steps, capped at 5 seconds, so a stuck queue fails the next assertion
            // instead of hanging the run.
            while (CsSoundQueue.IsPlaying() && DateTime.Now - start < TimeSpan.FromSeconds(5))
                Thread.Sleep(20);
            Assert.False(CsSoundQueue.IsPlaying());
            // The lower bound 0.55 s sits just under the 0.6 s wave length; the upper bound allows
            // for start-up delay.
            Assert.InRange((DateTime.Now - start).TotalSeconds, 0.55, 3);
        }

        [Fact]
        public void ShoppingListGivesArticlesWithinTheLengthRule()
        {
            string dir = Path.Combine(Path.GetTempPath(), "einkauf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Ten plain entries, two with punctuation, an empty line and one more entry, written
            // in UTF-7.
            File.WriteAllText(Path.Combine(dir, "Lebensmittel.txt"),
                "Brot\nMilch, frisch\nKaese; Gouda\nEi\nApfel\nMehl\nZucker\nSchokolade\nButter\nReis\n\nSalz\n", Encoding.UTF7);

            Einkäufe einkäufe = new Einkäufe(dir);
            // For 4 articles each first element has at most five characters, and the HashSet count
            // proves all four differ.
            var articles = einkäufe.GetArticles(4);
            Assert.Equal(4, articles.Count);
            Assert.All(articles, a => Assert.True(a[0].Length <= 5));
            Assert.Equal(4, new System.Collections.Generic.HashSet<string>(articles.ConvertAll(a => a[0])).Count);

            // A request for 11 must be able to include Schokolade, ten letters long, which the
            // request for four excludes.
            Assert.Contains(einkäufe.GetArticles(11), a => a[0] == "Schokolade");
            // Assert.Throws matches the exact type, so a missing folder must raise
            // System.Exception itself, not a subclass.
            Assert.Throws<Exception>(() => new Einkäufe(Path.Combine(dir, "fehlt")));
        }

        /// <summary>
        /// Writes a 16-bit mono PCM wave at 8000 samples per second, all zeros; 0.6 s gives 4800
        /// samples, 9600 data bytes and a RIFF size of 36 + 9600 = 9636.
        /// </summary>
        internal static void WriteSilentWave(string path, double seconds)
        {
            int rate = 8000, samples = (int)(rate * seconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVE"));
                // Format chunk of 16 bytes, format code 1 for PCM, one channel.
                w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
                // Byte rate is rate * 2 = 16000 because each sample takes two bytes; block align
                // 2, 16 bits per sample.
                w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            }
        }
    }
}
