using System;

namespace Pantheon.Software.Networking
{
    /// <summary>
    ///     	Represents an event when the download status is changed
    ///     	on a download object.
    /// </summary>
    public class FileDownloadStatusChangedEventArgs: EventArgs
    {
        /// <summary>
        ///     	The Current message - indicates the current status
        /// </summary>
        private string message;

        /// <summary>
        ///     	Returns the message associated with the current status.
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }                          
        }
        
        /// <summary>
        ///     	The Constructor
        /// </summary>
        /// <param name="message">The Current message.</param>
        internal FileDownloadStatusChangedEventArgs(string message) 
        {
            // Stored as given with no null check; Message returns exactly this value.
            this.message = message;
        }
    }
}
