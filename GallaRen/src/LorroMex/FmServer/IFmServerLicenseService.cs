using System.Collections.Generic;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Administrative side of the server. It lists computer licences, reports server state and
    /// frees a licence held by a computer.
    /// </summary>
    public interface IFmServerLicenseService
    {
        List<ComputerLicenseData> GetComputerLicencenses();
        FmServerState GetServerState();

        /// <summary>
        /// Releases an an license
        /// </summary>
        /// <param name="computerId">The computerId of the disconnected client</param>
        /// <returns>true if the computer has been known, otherwise false if computerId was indefinite</returns>
        bool FreeComputerMachineLicense(string computerId);

        void AliveCheck();
    }

}
