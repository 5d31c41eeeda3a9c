using System;

namespace Pantheon.Software.Networking
{
    /// <summary>
    ///     	Represents an event when the dowload of a file is completed.
    /// </summary>
    public class FileDownloadCompletedEventArgs: EventArgs
    {   
        /// <summary>
        ///     	Constructor
        /// </summary>
        internal FileDownloadCompletedEventArgs() 
        {            
        }
    }
}
