using System;
using System.IO;

namespace Pantheon.Software.Networking
{
    /// <summary>
    ///     	Downloads a file from the web synchronously into a folder,
    ///     	reporting status, progress and completion through events.
    /// </summary>
    public class FileDownloader
    {
        /// <summary>
        ///     	The size of the blocks read from the download stream.
        /// </summary>
        private const int BlockSize = 4096;
        /// <summary>
        ///     	Set by Cancel; the download stops at the next block.
        /// </summary>
        private volatile bool canceled;

        public event EventHandler<FileDownloadStatusChangedEventArgs> StatusChanged;
        public event EventHandler<FileDownloadProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<FileDownloadCompletedEventArgs> DownloadCompleted;

        /// <summary>
        ///     	Constructor
        /// </summary>
        public FileDownloader()
        {
        }

        /// <summary>
        ///     	Stops a running download; Download then throws and deletes the partial file.
        /// </summary>
        public void Cancel()
        {
            canceled = true;
        }

        /// <summary>
        ///     	Downloads the file at url into destFolder. The file keeps the name of the
        ///     	final address (after any redirect) and replaces a file of that name.
        /// </summary>
        /// <param name="url">The URL of the file to download.</param>
        /// <param name="destFolder">Destination folder for the downloaded file</param>
        public void Download(string url, string destFolder)
        {
            canceled = false;
            OnStatusChanged(String.Format("Verbinde mit {0}...", url));
            using (DownloadInfo info = new DownloadInfo())
            {
                info.Initialize(new Uri(url), destFolder);
                string filePath = Path.Combine(destFolder, Path.GetFileName(info.Response.ResponseUri.ToString()));

                OnStatusChanged("Datei wird heruntergeladen...");
                bool completed = false;
                try
                {
                    using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        Stream stream = info.DownloadStream;
                        byte[] buffer = new byte[BlockSize];
                        long received = 0;
                        int read;
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (canceled)
                            {
                                throw new OperationCanceledException("Download abgebrochen");
                            }
                            file.Write(buffer, 0, read);
                            received += read;
                            if (info.IsProgressKnown && info.Length > 0)
                            {
                                OnProgressChanged(new FileDownloadProgressChangedEventArgs(received, info.Length));
                            }
                        }
                        if (info.IsProgressKnown && received != info.Length)
                        {
                            throw new IOException(String.Format("Download von {0} unvollständig: {1} von {2} Bytes", url, received, info.Length));
                        }
                    }
                    completed = true;
                }
                finally
                {
                    // # Eine unvollständige Datei nicht liegen lassen
                    if (!completed && File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            OnStatusChanged("Download abgeschlossen");
            if (DownloadCompleted != null)
            {
                DownloadCompleted(this, new FileDownloadCompletedEventArgs());
            }
        }

        private void OnStatusChanged(string message)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, new FileDownloadStatusChangedEventArgs(message));
            }
        }

        private void OnProgressChanged(FileDownloadProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }
    }
}
