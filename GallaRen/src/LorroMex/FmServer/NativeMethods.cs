/*
 * P/Invoke declarations for the Windows Terminal Services API. WTSQuerySessionInformation returns
 * a buffer through ppBuffer, and that buffer must be released with WTSFreeMemory.
 */
using System;
using System.Runtime.InteropServices;
namespace LorroMex.FmServer
{

    /// <summary>
    /// Enthält den blanken Aufruf für WTSQuerySessionInformation.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Win32 treats -1 as the session of the calling process.
        /// </summary>
        public const int WTS_CURRENT_SESSION = -1;
        /// <summary>
        /// CharSet.Unicode binds the wide-character variant, so a string result is UTF-16.
        /// </summary>
        [DllImport("wtsapi32.dll", CharSet = CharSet.Unicode)]
        public static extern bool WTSQuerySessionInformation(
            System.IntPtr hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out System.IntPtr ppBuffer,
            out int pBytesReturned);
        [DllImport("wtsapi32.dll", ExactSpelling = true)]
        public static extern void WTSFreeMemory(System.IntPtr memory);

        /// <summary>
        /// Never assigned, so it stays IntPtr.Zero, which the API reads as the local server.
        /// </summary>
        public static readonly System.IntPtr WTS_CURRENT_SERVER_HANDLE;
        public enum WTS_INFO_CLASS
        {
            /// <summary>
            /// 10 is the Win32 WTS_INFO_CLASS value for the client name.
            /// </summary>
            WTSClientName = 10,
        }
    }
}
