/*
 * Caches one XmlSerializer per type, keyed by the type's ToString text, so each serializer is
 * built once and then reused. A null result from the cache means it has not been built yet.
 */
using System;
using GallaRen.Caching;
using System.Xml.Serialization;

namespace LorroMex.Helper
{
    public class XmlSerializerCache
    {
        private static FmCache<XmlSerializer, string> cache = new FmCache<XmlSerializer, string>();

        public static XmlSerializer Get(Type type)
        {
            XmlSerializer result = cache.GetValue(type.ToString());
            if (result == null)
            {
                result = new XmlSerializer(type);
                cache.SetValue(type.ToString(), result);
            }
            return result;
        }
    }
}
