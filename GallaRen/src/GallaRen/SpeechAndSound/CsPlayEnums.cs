using System;
using GallaRen.Data;

namespace GallaRen.SpeechAndSound
{
        /// <summary>
        /// Enum zur Kennzeichnung einer Tonausgabe
        /// </summary>
    public enum EsSounds
    {
        Ok,
        Error,
        Fertig,
        Hinweis,
        None
    }   
    
    [Flags]
    public enum EsSoundPlayMode
    {
        /// <summary>
        /// Flag values combine, e.g. Async | Loop gives 9. Sync (0) is play without Async.
        /// </summary>
        Sync = 0,
        Async = 1,
        Loop = 8,
        /// <summary>
        /// Only for the sound queue: the wave is dropped (or stopped while playing) as soon as
        /// another wave or silence is enqueued.
        /// </summary>
        DumpOnEnqueue = 16
    }

    public delegate void SoundPlayedDelegate(object state);
}
