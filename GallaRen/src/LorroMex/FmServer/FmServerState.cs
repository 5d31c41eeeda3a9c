/*
 * Serializable snapshot of license server figures: available and free licenses, used machine
 * licenses and running application instances.
 */
using System;
using GallaRen.Data;

namespace LorroMex.FmServer
{
    [Serializable]
    public class FmServerState
    {
        public int NumAvailableLicenses;
        public int NumFreeLicenses;
        public int NumUsedMachineLicenses;
        public int NumRunningApps;
    }
}
