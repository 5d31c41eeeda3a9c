/*
 * Serializable enum naming when an action applies: at app start, after a game loads, or after it
 * finishes.
 */
using System;

namespace GallaRen
{
    [Serializable]
    public enum FmActionContext
    {
        AppStart,
        GameLoaded,
        GameFinished
    }
}
