/*
 * Builds a key by joining each argument's ToString() with no separator, so ("a1", 2) and ("a", 12)
 * both give "a12".
 */
using System.Text;

namespace GallaRen.Caching
{
    public class FmStringKeyCreator
    {
        public static string CreateKey(params object[] keyValues)
        {
            StringBuilder keyBuilder = new StringBuilder();
            foreach (object value in keyValues)
            {
                keyBuilder.Append(value.ToString());
            }
            return keyBuilder.ToString();
        }
    }
}
