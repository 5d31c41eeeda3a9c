/*
 * Holds process-wide availability flags that Connect reads before accepting any client; setup and
 * licence checks switch them to an error state with an optional message for clients.
 */
using System;

namespace LorroMex.FmServer
{
    class ServerState
    {
        public static string ClientErrorMsg { get; set; } = string.Empty;

        public static bool IsAvailable { get; set; } = true;

        /// <summary>
        /// Leaves ClientErrorMsg as it is.
        /// </summary>
        public static void SetOK()
        {
            IsAvailable = true;
        }

        public static void SetError()
        {
            IsAvailable = false;
            // Console.Beep takes a frequency and a duration, so every error state is also
            // signalled by a tone.
            Console.Beep(300, 400);
        }

        public static void SetError(string msg)
        {
            ClientErrorMsg = msg;
            SetError();
        }
    }
}
