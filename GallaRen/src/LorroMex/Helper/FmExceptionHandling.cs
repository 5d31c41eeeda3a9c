/*
 * Turns an exception into a multi-line report and appends it to the log through FmLogging.
 * CreateExceptionMessage gathers environment details in separate try blocks, so any section that
 * fails is simply left out: OS version, program version and user mode, process memory, an
 * alternative data path and usage counters. It then adds the exception source, the caller's text,
 * the throwing and catching methods, the message chain from GetAllMessages and a stack trace. If
 * building the report fails as a whole, it returns null and LogException writes nothing.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Security.Permissions;

using GallaRen;
using GallaRen.Controls;
using GallaRen.Data;
using GallaRen.Security;
using GallaRen.Version;

namespace LorroMex.Helper
{
    public class FmExceptionHandling
    {
        /// <summary>
        /// Formats the extra text with string.Format before delegating, so callers can pass
        /// placeholders such as "{0}" together with arguments.
        /// </summary>
        public static void LogException(Exception e, string format, params object[] outObjects)
        {
            string s = string.Format(format, outObjects);
            LogException(e, s);
        }

        public static void LogException(Exception e, string AdditionalInfo)
        {
            string message = CreateExceptionMessage(e, AdditionalInfo);

            if (message != null)
                FmLogging.WriteLine(message);
        }

        public static string CreateExceptionMessage(Exception e, string AdditionalInfo)
        {
            try
            {
                string message = "";
                ArrayList messages = GetAllMessages(e);

                try
                {
                    message += string.Format("\n{0}\n", FmOsVersion.GetVersionString());
                } 
                catch { }

                try
                {
                    VersionsInfo vinfo = VersionsInfoLocal.Read();
                    string ServerMode = FmClientServerMode.IsActive ? "MULTI USER" : "SingleUser"; 
                    string license = FmLicenseGlobal.Get();

                    if (string.IsNullOrEmpty(license) == false)
                        license = ", " + license;

                    message += string.Format("LorroMex - Version: {0}, {1}{2} | {3}\n",
                                                                      vinfo.VersionsText, ServerMode, license, CsComputerId.ID.SubstringSecure(5, 4));
                } 
                catch { }

                try
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
                    message += string.Format("AppPhysMem={0}, AppVirtMem={1}, AppMaxMem={2}\n",
                                            p.WorkingSet64.GetBytesString(),
                                            p.VirtualMemorySize64.GetBytesString(),
                                            p.PeakWorkingSet64.GetBytesString());
                }
                catch { }

                try
                {
                    if (FmInstPath.IsAlternativeUserDataRootPathSet)
                        message += string.Format("Alternativer Datenpfad: {0}\n", FmInstPath.AlternativeUserApplicationDataPath);
                } 
                catch { }

                // Play time is summed from a fixed early start up to now and shown in hours.
                // Running time is the minutes since the recorded app start. Both are shown with
                // one decimal.
                try
                {
                    if (CsApplicationData.IsApplicationDataLoaded)
                        message += string.Format("Count={0}, Time={1}h, Running={2}m\n\n",
                            CsApplicationData.Data.AppStartedCount,
                            (CsApplicationData.Data.AllPlayData.GetPlayTime(null, new DateTime(2000, 1, 1), DateTime.Now).TotalHours).ToString("F1"),
                            (DateTime.Now - CsApplicationData.Data.AppStartTime).TotalMinutes.ToString("F1"));
                } 
                catch { }

                message += "Exception in: " + e.Source + "\n\n"
                    + AdditionalInfo + "\n\n";

                // With an inner exception, the inner one's TargetSite is reported as the throwing
                // method and the outer one's as the catching method. Otherwise a single method
                // stands for both.
                if (e.InnerException != null)
                {
                    message += string.Format("Auslösende Funktion: {0} - {1}", e.InnerException.TargetSite?.Module,
                                                                                e.InnerException.TargetSite);
                    message += string.Format("\nAuffangende Funktion: {0} - {1}", e.TargetSite?.Module,
                                                                                 e.TargetSite);
                }
                else
                {
                    // TargetSite = The method that throws the current exception. Returns null if the 
                    // Exception has not been thrown so it has no stack frame
                    message += string.Format("\n\nAuslösende und auffangende Funktion:: {0} - {1}", e.TargetSite?.Module,
                                                                                                 e.TargetSite);
                }

                // The list runs from the innermost exception's message to the outermost.
                if (messages != null)
                {
                    message += "\n\nMessages:\n";
                    foreach (string msg in messages)
                    {
                        message += msg + "\n";
                    }
                }

                // Only the first inner exception's stack trace is used, not one from deeper in the
                // chain.
                if (e.InnerException != null) message += "\nStacktrace: \n" + e.InnerException.StackTrace;
                else message += "\nStacktrace: \n" + e.StackTrace;

                message += "\n\n";
                message = message.RemoveHtml();

                return message + "\n\n";
            }
            catch
            {
                // wenn es nicht klappt, machen wir weiter
                return null;
            }
        }

        /// <summary>
        /// Walks the InnerException chain down from e and inserts each Message at index 0, so an
        /// outer exception "A" wrapping "B" wrapping "C" gives the list C, B, A.
        /// </summary>
        private static ArrayList GetAllMessages(Exception e)
        {
            Exception innerE, lastE;
            string message;
            ArrayList messages = new ArrayList();

            innerE = e.InnerException;
            lastE = e;

            // The loop ends through the break once an exception without an inner one has been
            // added. The while condition stays true because lastE is only ever set to non-null
            // values.
            do
            {
                // aktuelle Fehlermeldung in die Liste einfügen
                message = lastE.Message;
                messages.Insert(0, message);

                if (innerE != null)
                {
                    // auf zum letzten Glied der Kette
                    lastE = innerE;
                    innerE = innerE.InnerException;
                }
                else
                    break;
            } while (lastE != null);

            return messages;
        }
    }
}
