using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorroMex.Helper
{
    /// <summary>
    /// Collects weighted distances of candidate words to one input. Entries are sorted so that the
    /// closest candidate comes first.
    /// </summary>
    public class LevenshteinDistanceCollection
    {
        public float MinDistance
        {
            // 1000 when empty, the same value RunWeighted uses for an empty string.
            get { return (Items.Count > 0 ? Items.Keys[0] : 1000f); }
        }

        public string FirstMinDistanceString
        {
            get { return (Items.Count > 0 ? Items.Values[0] : string.Empty); }
        }

        /// <summary>
        /// Creates a new LevenshteinDistanceCollection and adds the specified input and returns its minimum distance
        /// </summary>
        /// <param name="inputStr"></param>
        /// <param name="stringsToTest"></param>
        /// <param name="maxDistance"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static float GetMinDistance(string inputStr, string[] stringsToTest, int maxDistance, bool transform)
        {
            LevenshteinDistanceCollection ldc = new LevenshteinDistanceCollection();

            ldc.Add(inputStr, stringsToTest, maxDistance, transform);

            return ldc.MinDistance;
        }

        /// <summary>
        /// Die sortierte Ergebnisliste
        /// </summary>
        public System.Collections.Generic.SortedList<float, string> Items { get; } = new SortedList<float, string>(new DuplicateKeyComparer<float>());

        /// <summary>
        /// Löscht alle Einträge
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Fügt einen String zu der Auswertung hinzu
        /// </summary>
        /// <param name="originalValue">String, zu dem die Levenshtein-Distanz untersucht wird</param>
        /// <param name="stringsToTest">zu testende Wörter</param>
        /// <param name="maxDistance">Levenshtein-Distanz von stringToTest</param>
        /// <param name="transform">String vor dem Vergleich umwandeln? Dadurch können einige Portierungsunterschiede ausgelichen werden (z.B. PH -> F)</param>
        public void Add(string originalValue, string[] stringsToTest, int maxDistance, bool transform)
        {
            // The stored value is always the candidate's original spelling. Upper-casing and
            // transforming affect only the distance.
            originalValue = originalValue.ToUpper();
            if (transform)
                originalValue = LevenshteinDistance.PrepareToCompare(originalValue);

            // Durchsuche aller Strings
            foreach (string strToCheckUnchanged in stringsToTest)
            {
                string strToCheck = strToCheckUnchanged.ToUpper();
                if (transform)
                    strToCheck = LevenshteinDistance.PrepareToCompare(strToCheck);

                // Füge den String dem Vergleich hinzu
                Add(originalValue, strToCheck, strToCheckUnchanged, maxDistance);
            }
        }

        /// <summary>
        /// Fügt einen String zu der Auswertung hinzu
        /// </summary>
        /// <param name="originalValue">String, zu dem die Levenshtein-Distanz untersucht wird</param>
        /// <param name="stringToTest">zu testender String</param>
        /// <param name="maxDistance">Levenshtein-Distanz von stringToTest</param>
        /// <param name="transform">String vor dem Vergleich umwandeln? Dadurch können einige generelle Rechtschreibsunterschiede geglättet werden (z.B. PH -> F)</param>
        /// <returns></returns>
        public float Add(string originalValue, string stringToTest, int maxDistance, bool transform)
        {
            originalValue = originalValue.ToUpper();
            if (transform)
                originalValue = LevenshteinDistance.PrepareToCompare(originalValue);

            string strToTest = stringToTest.ToUpper();
            if (transform)
                strToTest = LevenshteinDistance.PrepareToCompare(strToTest);

            // Neuer Vergleich
            return Add(originalValue, strToTest, stringToTest, maxDistance);
        }

        public float Add(string originalValue, string stringToTest, string stringToTestUnchanged, int maxDistance)
        {
            // Run gets maxDistance+1, so a candidate one edit over the limit still gets a real
            // distance. Beyond that it is int.MaxValue, which as a float still sorts after every
            // real distance.
            float distance = LevenshteinDistance.Run(originalValue, stringToTest, maxDistance + 1);

            // Bei Strings die ungleich lang sind 0.1 draufaddieren
            distance += (Math.Abs(stringToTest.Length - originalValue.Length) * 0.1f);

            // Wenn die ersten oder letzten Buchstaben nicht übereinstimmen 0.1 draufaddieren
            if (Char.ToUpper(stringToTest.FirstOrDefault()) != Char.ToUpper(originalValue.FirstOrDefault()))
                distance += 0.1f;
            if (Char.ToUpper(stringToTest.LastOrDefault()) != Char.ToUpper(originalValue.LastOrDefault()))
                distance += 0.1f;

            // Als Sortierungsgrundlage die gewichtete Distanz verwenden
            Items.Add(distance, stringToTestUnchanged);

            // Example: input "HAUS" and candidate "Maus" without transform give 1 edit, equal
            // length, and a differing first letter: 1.1.
            return distance;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < Items.Count; i++)
            {
                sb.Append(string.Format("{0}: {1}\r\n", Items.Values[i], Items.Keys[i]));
            }

            return sb.ToString();
        }
    }


    /// <summary>
    /// Never reports equality, so SortedList accepts several candidates with the same distance. As
    /// a consequence, entries are reachable by index only, and key lookups never match.
    /// </summary>
    public class DuplicateKeyComparer<TKey>
            : IComparer<TKey> where TKey : IComparable
    {
        public int Compare(TKey x, TKey y)
        {
            int result = x.CompareTo(y);
            if (result == 0)
                return 1;   // Handle equality as beeing greater
            else
                return result;
        }
    }
}
