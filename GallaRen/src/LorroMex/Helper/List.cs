using System.Collections.Generic;

namespace LorroMex.Helper
{
    public static class List
    {
        /// <summary>
        /// count verschiedene, zufällig gewählte Einträge der Liste (weniger, wenn die Liste kürzer ist)
        /// </summary>
        public static List<T> GetRandom<T>(List<T> list, int count)
        {
            List<T> rest = new List<T>(list);
            List<T> result = new List<T>();
            while (result.Count < count && rest.Count > 0)
            {
                int index = FmRandom.Next(rest.Count);
                result.Add(rest[index]);
                rest.RemoveAt(index);
            }
            return result;
        }
    }
}
