using System;
using System.IO;
using System.Linq;
using GallaRen;
using GallaRen.Data;

namespace LorroMex.Tests
{
    /// <summary>
    /// Base of the tests that play behind the licence check: the user data in a folder of their own,
    /// a configuration as loaded at program start (no automatic highscore dialog waits for a person),
    /// a current user "Tester", and FmLicenseManager.ValidInstallation set as the licence check sets it.
    /// </summary>
    public abstract class BehindLicenceCheck : IDisposable
    {
        protected readonly string dir;
        protected readonly string userId;
        private readonly CsApplicationConfig config;

        protected BehindLicenceCheck(string name)
        {
            dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            FmInstPath.AlternativeUserApplicationDataPath = dir;
            config = CsApplicationConfig.Data;
            CsApplicationConfig.Data = new CsApplicationConfig();
            CsApplicationConfig.Data.ShowAutomaticHighscore = false;
            CsApplicationData.Data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
            CsUser user = new CsUser { Name = "Tester" };
            userId = user.CreateId();
            CsApplicationData.Data.UserCollection.Add(user);
            CsApplicationData.Data.CurrentUserId = userId;
            FmLicenseManager.ValidInstallation = true;
        }

        public void Dispose()
        {
            FmLicenseManager.ValidInstallation = false;
            CsApplicationData.Data = null;
            CsApplicationConfig.Data = config;
            FmInstPath.AlternativeUserApplicationDataPath = null;
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// The results of a game as saved in the user's data file.
        /// </summary>
        protected CsPlayDataBase[] SavedResults(EsGames game)
        {
            CsApplicationData saved = CsApplicationDataSingleUser.Load(CsApplicationDataSingleUser.GetPath());
            return saved.AllPlayData[game].PlayResults.Cast<CsPlayDataBase>().Where(r => r.UserID == userId).ToArray();
        }
    }
}
