using System;
using System.IO;
using System.Net;

namespace Pantheon.Software.Networking
{
    /// <summary>
    ///     	Represents hte basic download info of a file, and contains
    ///     	all the necessary information to download a file from the
    ///     	web.
    /// </summary>
    sealed class DownloadInfo: IDisposable
    {
        /// <summary>
        ///     	Represents the point in the download in which the
        ///     	file begins.
        /// </summary>
        public const long StartPoint = 0;

        /// <summary>
        ///     	The credentials used to login to a website.
        /// </summary>
        private ICredentials credentials;
        /// <summary>
        ///     	Used to detect redundant dispose calls.
        /// </summary>
        private bool disposed;
        /// <summary>
        ///     	Represents the file being downloaded from the web.
        /// </summary>
        private Stream stream;
        /// <summary>
        ///     	The length of a file in bytes.
        /// </summary>
        private long length;
        /// <summary>
        ///     	The Proxy server used to download the file.
        /// </summary>
        private IWebProxy proxy;
        /// <summary>
        ///     	Represents a response from a file from the web.
        /// </summary>
        private WebResponse response;

        #region Properties
        /// <summary>
        ///     	Gets or sets the credentials used to log into a website
        /// </summary>
        public ICredentials Credentials
        {
            // All public members check for disposal first and throw ObjectDisposedException after
            // Dispose or Close.
            get
            {
                CheckDisposed();
                return credentials;
            }
            set
            {
                CheckDisposed();
                credentials = value;
            }
        }

        /// <summary>
        ///     	 Returns whether or not the object has been disposed
        /// </summary>
        public bool Disposed
        {
            get
            {
                // Reads the flag under a lock on this instance.
                lock (this)
                {
                    return disposed;
                }
            }
        }

        /// <summary>
        ///     	Gets the stream containing the downloaded data
        /// </summary>
        public Stream DownloadStream
        {
            get
            {
                CheckDisposed();
                // if the length is zero, it's over before it has started - 
                // don't bother getting the response stream
                if (length == 0)
                {
                    // Zero-length content returns Stream.Null without touching the response.
                    return Stream.Null;
                }

                // If necessary, get the stream and cache it, otherwise,
                // return the cached one
                if (stream == null)
                {
                    // The response stream is fetched once and cached, so later reads continue
                    // where the last one stopped, and Dispose closes it.
                    stream = response.GetResponseStream();
                }

                return stream;
            }
        }

        /// <summary>
        ///     	Gets a value indicating whether it is possible to know
        ///     	the progress of the download before the response is complete.
        /// </summary>
        /// <value>
        ///     	<c>true</c> if progress is known; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgressKnown
        {
            get
            {
                CheckDisposed();
                // Length is -1 when the server sends no Content-Length, because
                // WebResponse.ContentLength reports -1 then. Only values of 0 or more count as
                // known.
                return (length > -1);
            }
        }

        /// <summary>
        ///     	Gets the length in bytes of the file.
        /// </summary>
        /// <value>The length.</value>
        public long Length
        {
            get
            {
                CheckDisposed();
                return length;
            }
        }

        /// <summary>
        ///     	Gets or sets the proxy used to download the file.
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                CheckDisposed();
                return proxy;
            }
            set
            {
                CheckDisposed();
                proxy = value;
            }
        }

        /// <summary>
        ///     	Gets the response.
        /// </summary>
        /// <value>The response.</value>
        public WebResponse Response
        {
            get
            {
                CheckDisposed();
                return response;
            }
        }
        #endregion

        /// <summary>
        ///            Initializes a new instance of the <see cref="DownloadInfo"/> class.
        /// </summary>
        public DownloadInfo()
        {
            // Taken from the stored proxy settings at construction. It is null when no proxy is
            // configured and can be replaced through Proxy before Initialize.
            proxy = TalraDor.CsProxy.Proxy;
        }

        /// <summary>
        ///     	Dispose is called to cleanup the object
        /// </summary>
        /// <param name="disposing">
        ///     	Whether or not the object is being disposed or
        ///     	is it being finalized.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Resources are closed only on the first call with disposing true. The flag is set on
            // every call, so repeated calls do nothing more.
            if (!disposed)
            {
                if (disposing)
                {
                    if (stream != null && stream != Stream.Null)
                    {
                        stream.Close();
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }
            disposed = true;
        }

        /// <summary>
        ///     	Disposes the object - cleans up the resources held
        ///      and releases the stream.
        /// </summary>
        public void Dispose()
        {
            // Dispose and Close share one path, so a using block and an explicit Close behave the
            // same.
            Close();
        }

        /// <summary>
        ///     	Method called to check whether or not the object has been
        ///     	disposed.
        /// </summary>
        private void CheckDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        
        /// <summary>
        ///     	Initializes the DownloadInfo object by connecting to the
        ///     	Web and determining if the file is valid.
        /// </summary>
        /// <param name="url">The URL of the file to download.</param>
        /// <param name="destintationFolder">Destination folder for the downloaded file</param>
        public void Initialize( Uri url, string destintationFolder)
        {
            CheckDisposed();        
            // The size comes from its own request, whose response is closed right away. The
            // request below supplies the body.
            length = GetFileSize(url);            

            // Get the response, and find the filename of the response
            // - that's the real file if there is a redirect            
            WebRequest req = GetRequest(url);                        
            // The response stays open in the field until Dispose closes it.
            response = req.GetResponse();            
            ValidateResponse(response, url);
            // ResponseUri is the address after any redirect, so the file name comes from the final
            // location rather than from url.
            string filename = Path.GetFileName( response.ResponseUri.ToString() ); // hier der finale Dateiname bei Redirect
            string destinationFilePath = Path.Combine( destintationFolder, filename );            
            // An existing file with that name in the destination folder is deleted; Initialize
            // itself writes no file.
            if (File.Exists(destinationFilePath))
            {
                File.Delete(destinationFilePath);
            }
        }

        /// <summary>
        ///     	Closes the object.
        /// </summary>
        public void Close()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        
        /// <summary>
        ///     	Gets the file size of the requested file.
        /// </summary>
        /// <param name="url">The URL of the file to download.</param>
        private long GetFileSize(Uri url)
        {
            // -1 survives only if ContentLength reports no length; a failed request throws
            // instead.
            long retval = -1;
            using (WebResponse resp = GetRequest(url).GetResponse())
            {
                retval = resp.ContentLength;
            }
            return retval;
        }

        /// <summary>
        ///     	Obtains the download request.
        /// </summary>
        /// <param name="url">The URL of the file to download.</param>
        private WebRequest GetRequest(Uri url)
        {
            WebRequest retval = WebRequest.Create(url);
            // if we are using an http request, see if we need to use credentials,
            // and set the proxy server to use if one exists
            if (retval is HttpWebRequest)
            {                
                retval.Credentials = Credentials;
            }
            
            retval.Proxy = Proxy;
            return retval;
        }

        /// <summary>
        ///     	Validates the response.
        /// </summary>
        /// <param name="response">
        ///     	The response.
        /// </param>
        /// <param name="url">
        ///     	The URL.
        /// </param>
        private static void ValidateResponse(WebResponse response, Uri url)
        {
            // Exact type comparison: only an HttpWebResponse itself is checked, and any other
            // response type passes unchecked.
            if (response.GetType() == typeof(HttpWebResponse))
            {
                HttpWebResponse webResponse = response as HttpWebResponse;
                // An HTML content type is taken to mean the server sent a page instead of the
                // requested file.
                if (webResponse.ContentType.IndexOf("text/html") >= 0 ||
                    webResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new ArgumentException(String.Format("Kann {0} nicht laden - der Server hat eine Webseite zurückgegeben.", url));
                }
            }
        }
    }
}
