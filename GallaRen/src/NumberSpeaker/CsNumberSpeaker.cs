/*
 * Speaks numbers through a shared speech collection and hands out numbers from a range in random
 * order without repeats. InitNumbers fills a pool, clamped to 0..100, and GetNextNumber draws and
 * removes one entry at random, refilling from the stored bounds once the pool runs empty.
 */
using System;
using System.IO;
using System.Collections;

using GallaRen.SpeechAndSound;
using GallaRen.Controls;

namespace NumberSpeaker
{
    public class CsNumberSpeaker
    {
        private Random rnd = new Random((int) DateTime.Now.TimeOfDay.TotalMilliseconds);
        /// <summary>
        /// Static, so it is loaded by the first constructor call and shared by every instance.
        /// </summary>
        private static CsSpeechCollection SpeechCollection;
        private int MinNumber;
        private int MaxNumber = 100;
        private ArrayList Numbers = new ArrayList();

        public CsNumberSpeaker()
        {
            if (SpeechCollection == null)
            {
                SpeechCollection = CsSpeechCollection.FromFile(Path.Combine(FmGamePath.NationalSystemDataCommon, "Zahlen\\Numbers.sclx"));
            }
        }

        public void PlayImmediate(int Number)
        {
            SpeechCollection.PlayImmediate(Number.ToString());
        }

        public void EnqueueWave(int Number)
        {
            SpeechCollection.EnqueueWave(Number.ToString());
        }

        public void InitNumbers(int Min, int Max)
        {
            MinNumber = Min;
            MaxNumber = Max;

            // A single value is widened by one on each side, so 5..5 fills 4..6; MinNumber and
            // MaxNumber keep the unwidened bounds for later refills.
            if (Min == Max)
            {
                Max++;
                Min--;
            }
            if (Min < 0)
            {
                Min = 0;
            }
            if (Max > 100)
            {
                Max = 100;
            }

            Numbers.Clear();
            for (int i = Min; i <= Max; i++)
            {
                Numbers.Add(i);
                rnd.Next(10);
            }
        }

        public int GetNextNumber()
        {
            int zufallszahl = 0;

            if (Numbers.Count == 0)
            {
                InitNumbers(MinNumber, MaxNumber);
            }
            // Next(Count) returns 0..Count-1, always a valid index into the pool.
            zufallszahl = rnd.Next(Numbers.Count);
            int Ergeb = (int)Numbers[zufallszahl];
            Numbers.RemoveAt(zufallszahl);

            return Ergeb;
        }
    }
}
