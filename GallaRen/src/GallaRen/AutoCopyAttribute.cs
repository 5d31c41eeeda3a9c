using System;

namespace GallaRen
{
    /// <summary>
    /// Markiert Eigenschaften, die beim Kopieren von Anwenderdaten übernommen (true) oder ausgelassen (false) werden
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AutoCopyAttribute : Attribute
    {
        public bool Copy { get; private set; }

        public AutoCopyAttribute(bool copy)
        {
            Copy = copy;
        }
    }
}
