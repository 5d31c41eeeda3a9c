/*
 * Reads the client computer name of the current Terminal Services session through the WTS API. It
 * returns null when the query fails, throws or yields an empty name, so callers fall back to other
 * names.
 */
using System;
using System.Runtime.InteropServices;

namespace LorroMex.FmServer
{
    internal class FmTerminalServerClient
    {
        internal static string GetClientName()
        {
            try
            {
                IntPtr ptrClientName = IntPtr.Zero;
                string clientName = null;
                int nBytes;

                bool success = NativeMethods.WTSQuerySessionInformation(
                           NativeMethods.WTS_CURRENT_SERVER_HANDLE,
                           NativeMethods.WTS_CURRENT_SESSION,
                           NativeMethods.WTS_INFO_CLASS.WTSClientName,
                           out ptrClientName, out nBytes);

                if (success)
                {
                    // WTS... returns unicode strings, so the byte count /2 is 
                    // used as the character count.
                    clientName = Marshal.PtrToStringUni(ptrClientName, nBytes / 2);

                    // The WTS API allocates this buffer, and it must be released with
                    // WTSFreeMemory; that happens only when the query succeeded.
                    NativeMethods.WTSFreeMemory(ptrClientName);
                }

                // An empty client name arrives as 2 bytes, which becomes one character that is
                // just the terminating null. That case is mapped to null.
                if (clientName == "\0")
                    clientName = null;

                return clientName;
            }
            catch (Exception)
            {
                // do nothing
                return null;
            }
        }
    }
}
