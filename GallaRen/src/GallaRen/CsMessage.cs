/*
 * Pairs a message text with a message box under a fixed title, a log entry, a thrown plain
 * Exception, or a mix of these. The throwing variants always log or show the message before
 * throwing.
 */
using System;
using System.Windows.Forms;
using LorroMex.Helper;

namespace GallaRen
{
	//------------------------------------------------------------------CsMessage
	internal class CsMessage
	{
        //------------------------------------------------------------------ShowMessageAndThrowExeption
        public static void ShowMessageAndThrowExeption(string message)
        {
            MessageBox.Show(message, "LorroMex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // The thrown exception carries only the text the user has already seen in the dialog.
            throw new Exception(message);
        }

        //------------------------------------------------------------------LogAndShowMessage
        public static void LogAndShowMessage(string message)
        {
            ShowMessage(message);
            FmLogging.Write(message);
        }

        //------------------------------------------------------------------LogAndShowException
        public static void LogAndShowException(Exception e, string message)
        {
            FmExceptionHandling.LogException(e, message);
            ShowMessage(message);
        }

        //------------------------------------------------------------------ShowMessage
        public static void ShowMessage(string message)
        {
            MessageBox.Show(message, "LorroMex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        //------------------------------------------------------------------LogAndThrowException
        public static void LogAndThrowException(Exception e, string message)
        {
            FmExceptionHandling.LogException(e, message);           
            // The original exception goes only to the log. The thrown exception carries just the
            // message, with no inner exception, so callers cannot recover the original cause from
            // it.
            throw new Exception(message);
        }

        //------------------------------------------------------------------LogAndThrowException
        public static void LogAndThrowException(Exception e, string messageLogfile, string messageException)
        {
            // messageLogfile goes to the log together with the original exception, and
            // messageException becomes the text of the thrown exception.
            FmExceptionHandling.LogException(e, messageLogfile);
            throw new Exception(messageException);
        }
	}

}
