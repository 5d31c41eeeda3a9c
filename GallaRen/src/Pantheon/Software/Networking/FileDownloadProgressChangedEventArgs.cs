using System;

namespace Pantheon.Software.Networking
{
    /// <summary>
    ///     	Represents an Event when the download of a file is in progress
    /// </summary>
    public class FileDownloadProgressChangedEventArgs: EventArgs
    {
        /// <summary>
        ///     Contains the number of bytes downloaded.
        /// </summary>
        private long bytesReceived;
        /// <summary>
        ///     	Contains the total bytes to be downloaded
        /// </summary>
        private long totalBytesToReceive;
        /// <summary>
        ///     	Contains the progress percentage
        /// </summary>
        private int progressPercentage;
        
        /// <summary>
        ///     	Returns the number of bytes downloaded.
        /// </summary>
        public long BytesReceived
        {
            get
            {
                return this.bytesReceived;
            }
        }

        /// <summary>
        ///     	Returns the total bytes to be downloaded.
        /// </summary>
        public long TotalBytesToReceive
        {
            get
            {   
                return this.totalBytesToReceive;
            }
        }
        
        /// <summary>
        ///     	Returns the progress percentage.
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return this.progressPercentage;
            }
        }
        
        /// <summary>
        ///     	The Constructor.
        /// </summary>
        /// <param name="bytesReceived">The number of bytes received.</param>
        /// <param name="totalBytesToReceive">The total number of bytes to receive.</param>
        internal FileDownloadProgressChangedEventArgs(long bytesReceived,
            long totalBytesToReceive) 
        {
            // Values are fixed at construction, and the constructor is internal, so only this
            // assembly creates these arguments.
            this.bytesReceived = bytesReceived;
            this.totalBytesToReceive = totalBytesToReceive;
            // Computed in double and truncated by the int cast. For example, 999 of 1000 bytes
            // gives 99, and 100 is reached only when all bytes have arrived.
            this.progressPercentage = (int)((double)bytesReceived / (double)totalBytesToReceive * 100); 
        }
    }
}
