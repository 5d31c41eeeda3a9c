using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using GallaRen;
using GallaRen.Controls;

namespace LorroMex.Helper
{
    /// <summary>
    /// Appends time-stamped lines to a log file; writers are serialised by one lock.
    /// </summary>
    public class FmLogging
    {
        /// <summary>
        ///        Please set LogfilePath to define the Path to the logfile
        /// </summary>
        public static string LogfilePath = null;

        private static object synchronisationObject = new object();

        public static void WriteLine(string format, params object[] outObjects)
        {
            // The newline is added before formatting, so braces in the format still need escaping.
            Write(string.Format(format + "\n", outObjects));
		}

        public static void Write(string format, params object[] outObjects)
        {
            Write(string.Format(format, outObjects));
        }

        public static void WriteLine(string message)
        {
            Write(message + "\n");
        }

        /// <summary>
        /// Format:  [15.01.2008-09:53:33]log text
        /// </summary>

        public static void Write(string message)
        {
            if (message == null || message.Length == 0)
                return;

            // bis zu drei Sekunden auf die Sperre warten, sonst wird die Meldung verworfen
            if (Monitor.TryEnter(synchronisationObject, 3000) == false)
            {
                return;
            }
            
            try
            {
                StreamWriter Writer = null;

                try
                {
                    // The file is reopened and closed for each message, so other processes can
                    // read or truncate it between writes.
                    FileIO.RepeatOnIoException(delegate { Writer = new StreamWriter(GetLogfilePath(),
                                              true, System.Text.Encoding.Default); });
                    // Converts "\n" to the writer's newline, so multi-line messages get consistent
                    // line breaks.
                    message = message.Replace("\n", Writer.NewLine);

                    // use current time for time-stamp
                    Writer.WriteLine("[" + System.DateTime.Now.ToString("dd.MM.yyy-HH:mm:ss") + "]" + message);

                    Writer.Close();
                }
                catch
                {
                    // wenn es nicht klappt, machen wir weiter
                    return;
                }
            }
            finally 
            {
                // Unbedingt! unlock aufrufen, auch wenn eine Exception geworfen wurde.
                Monitor.Exit(synchronisationObject);
            }
        }
        #region Methoden


        public static string GetLogfilePath()
        {
            // Falls back to FmGamePath.LogFile only on first use; a path set earlier is kept.
            if (LogfilePath == null)
                LogfilePath = FmGamePath.LogFile;
            
            return LogfilePath;
        }

        /// <summary>
        /// Once the log passes 256000 bytes it is cut to its last 200 KiB (204800 bytes).
        /// </summary>
        public static void TruncateLogFile()
        {
            long maxLength = 256000;
            long cutLength = 200 * 1024;
            
            // Kürze die Logdatei
            try
            {
                FmTruncateTextFile.Run(GetLogfilePath(), maxLength, cutLength);
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann die Logdatei nicht kürzen!");
            }
        }

        #endregion
    }
}
