/*
 * Releases a serial number on the online service for a computer ID, and tests whether that service
 * can be reached. Each call has a variant that runs behind a progress hint form. Only serials that
 * parse and carry no time limit are sent. Missing or unparsable serials count as already released.
 */
using System;
using GallaRen.Controls;
using LorroMex.Helper;

namespace LorroMex.SerNum
{
    public class FmSerNumUninstall
    {
        private static readonly FmSynchronizer sync = new FmSynchronizer();

        public static bool UninstallWithGuiHint(string serNumString, string computerId, string msg = "Seriennummer freigeben...")
        {
            bool rc = false;
            CsActionHintForm.Run(1000, 1500, false, msg, () =>
            {
                rc = Uninstall(serNumString, computerId);
            });
            return rc;
        }

        public static bool Uninstall(string serNumString, string computerId)
        {
            // Empty, unparsable and time-limited serials report success without any network call.
            if (!IsUninstallNecessary(serNumString))
            {
                return true;
            }
            try
            {
                using (CheckSerNumClient client = new CheckSerNumClient())
                {
                    if (false == client.CanConnect)
                    {
                        // Unlike the online check, an unreachable service here counts as failure,
                        // because the release could not happen.
                        return false;
                    }
                    ReturnValueStruct ret = client.CheckSerNumUninstall(serNumString, computerId);
                    return ret.Ok;
                }
            }
            catch (Exception)
            {
            }
            // This point is only reached when an exception was thrown, so such errors also report
            // failure.
            return false;
        }

        public static bool CanConnectWithGuiHint()
        {
            bool rc = false;
            CsActionHintForm.Run(1000, 1500, true, "Internetverbindung prüfen...", () =>
            {
                rc = CanConnect();
            });
            return rc;
        }

        public static bool CanConnect()
        {
            try
            {
                using (CheckSerNumClient client = new CheckSerNumClient())
                {
                    // The client is created and disposed only to read its connection state.
                    return client.CanConnect;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private static bool IsUninstallNecessary(string serNumString)
        {
            if (string.IsNullOrEmpty(serNumString))
            {
                return false;
            }
            SerNum.FmSerNum serNumObject = null;
            try
            {
                serNumObject = SerNum.FmSerNumConverter.StringToObject(serNumString);
            }
            catch (Exception)
            {
                return false;
            }
            if (serNumObject.HasTimeLimit)
            {
                return false;
            }
            return true;
        }
    }
}
