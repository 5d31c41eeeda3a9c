/*
 * Deep-copies an object by serializing it with BinaryFormatter into memory and reading it back.
 * The whole object graph must be serializable; otherwise the failure is logged and rethrown with
 * its stack trace intact.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorroMex.Helper
{
    public static class ObjectExtensions
    {
        public static T DeepClone<T>(this T a)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(stream, a);
                    // Rewinds the stream so that deserialization reads from the start.
                    stream.Position = 0;
                    return (T)formatter.Deserialize(stream);
                }
            }
            catch (Exception)
            {
                FmLogging.WriteLine("Objekt kann nicht geklont werden.");
                throw;
            }
        }
    }
}
