using System;

namespace LorroMex.Helper
{
    /// <summary>
    /// Die drei Zeitstempel einer Datei (siehe FileIO.GetFileTimes / SetFileTimes)
    /// </summary>
    public class CsFileTimes
    {
        public DateTime CreationTime { get; set; }
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
