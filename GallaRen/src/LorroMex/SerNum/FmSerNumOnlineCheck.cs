/*
 * Checks a serial number against an online service, at most once per day unless forced or checking
 * a server install. Check decides through IsOnlineCheckNecessary whether to call the service. It
 * then clears the stored last-check date, releases the serial for a changed computer ID, and
 * stores today's date only after the service confirms the serial. Connection failures and
 * exceptions count as success, so only an explicit rejection from the service fails. The wrappers
 * run the check in the background with an error callback, or behind a progress hint form.
 */
using System;
using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;
using LorroMex.Helper;

namespace LorroMex.SerNum
{
    public class FmSerNumOnlineCheck
    {
        /// <summary>
        /// Used to move writes to the application data and error callbacks onto the GUI thread.
        /// </summary>
        private static readonly FmSynchronizer sync = new FmSynchronizer();

        /// <summary>
        /// When set, the check no longer skips a serial that was already verified today.
        /// </summary>
        public static bool ForceOnlineTest { get; set; } = false;

        public delegate void WrongSerNumFoundDelegate(string serNumString, string errorText);

        public static void AsyncCheck(string serNumString, bool checkServer, WrongSerNumFoundDelegate errorHandler)
        {
            FmMultithreading.RunInBackground(
                () => { Check(serNumString, checkServer, errorHandler); },
                "SerNum-Lizenzprüfung");
        }

        public static bool CheckWithGuiHint(string serNumString, bool checkServer, ref string errorText)
        {
            string errorTextInternal = null;
            bool rc = true;
            // Lambdas cannot capture ref parameters, so the text goes through a local and is
            // copied out afterwards.
            CsActionHintForm.Run(500, 1500, false, "Seriennummer überprüfen ...", () => { rc = Check(serNumString, checkServer, ref errorTextInternal); });
            errorText = errorTextInternal;
            return rc;
        }
        public static void Check(string serNumString, bool checkServer, WrongSerNumFoundDelegate errorHandler)
        {
            if (errorHandler == null)
                throw new ArgumentException("'errorHandler' wurde nicht definiert");

            string errorText = null;
            if (!Check(serNumString, checkServer, ref errorText))
            {
                // The handler runs on the GUI thread asynchronously and only on failure. A passing
                // check gives no callback.
                sync.AsyncCallInGuiThread(new Callback(() => { errorHandler(serNumString, errorText); }));
            }
        }
        private static void SaveLastCheckDate()
        {
            try
            {
                sync.SyncCallInGuiThread(
                    () => { CsApplicationData.Data.LastSerNumCheck = System.DateTime.Today; }
                );
            }
            catch { }
        }
        private static void ResetLastCheckDate()
        {
            try
            {
                sync.SyncCallInGuiThread(
                   () => { CsApplicationData.Data.LastSerNumCheck = System.DateTime.MinValue; }
               );
            }
            catch { }
        }
        private static bool Check(string serNumString, bool checkServer, ref string errorText)
        {
            return Check(serNumString, CsComputerId.ID, checkServer, ref errorText);
        }
        public static bool Check(string serNumString, string computerId, bool checkServer, ref string errorText)
        {
            errorText = null;
            if (!IsOnlineCheckNecessary(serNumString, checkServer))
            {
                return true;
            }
            // The date is cleared before contacting the service, so only a confirmed check below
            // records today again.
            ResetLastCheckDate();

            // If the computer ID has changed, the serial is first released for the old ID on the
            // server before the new one is checked.
            string oldComputerId = CsComputerId.SaveChangedId();
            if (oldComputerId != null)
            {
                FmSerNumUninstall.Uninstall(serNumString, oldComputerId);
            }
            try
            {
                using (CheckSerNumClient client = new CheckSerNumClient())
                {
                    if (false == client.CanConnect)
                    {
                        // Being offline is treated as passing.
                        return true;
                    }
                    ReturnValueStruct ret = client.CheckSerNumCheck(serNumString, computerId);
                    if (ret.Ok)
                    {
                        SaveLastCheckDate();
                        return true;
                    }
                    errorText = ret.ErrorText;
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception, including from the client, is also treated as passing.
                return true;
            }
        }
        private static bool IsOnlineCheckNecessary(string serNumString, bool checkServer = false)
        {
            // A check already done today is skipped, unless it is forced or a server check is
            // requested.
            if (false == ForceOnlineTest && false == checkServer && CsApplicationData.Data.LastSerNumCheck == System.DateTime.Today)
            {
                return false;
            }
            if (string.IsNullOrEmpty(serNumString))
            {
                return false;
            }
            SerNum.FmSerNum serNumObject = null;
            try
            {
                serNumObject = SerNum.FmSerNumConverter.StringToObject(serNumString);
            }
            catch
            {
                // A serial that cannot be parsed is sent to the service so the service can judge
                // it.
                return true;
            }
            // Time-limited serials are never checked online.
            if (serNumObject.HasTimeLimit)
            {
                return false;
            }
            // Server serials are only checked online when the caller explicitly asks for it.
            if (serNumObject.InstallationType == 2 && false == checkServer)
            {
                return false;
            }
            return true;
        }
    }
}
