/*
 * Bit-flag password kinds. The single kinds are powers of two, so MasterAndUser (1+2=3) and All
 * (15) can be tested bitwise.
 */
using System;

namespace GallaRen.Security
{
    [Flags]
    public enum EsPasswordTypes
    {
        None = 0,

        Master = 1,

        User = 2,

        Superuser = 4,

        /// <summary>
        /// Aktueller Anwender
        /// </summary>
        CurrentUser = 8,

        MasterAndUser = Master + User,

        MasterAndCurrentUser = Master + CurrentUser,

        All = Master + User + Superuser + CurrentUser
    }
}
