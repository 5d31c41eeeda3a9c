/*
 * Uploads a file over HTTP through a WebClient subclass, either blocking or in the background.
 * Both entry points first run PrepareUpload, which checks that the file exists and sets
 * credentials and encoding on the shared client. The events exposed here pass subscriptions
 * straight to that client, so callers receive progress and completion of the background upload.
 * This object owns the client and disposes it.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

using LorroMex.Helper;

namespace TalraDor.Upload
{
    public class FileUploader : IDisposable
    {
    	/// <summary>
    	/// Handlers are attached to the inner client rather than stored here.
    	/// </summary>
    	public event UploadFileCompletedEventHandler UploadFileCompleted 
		{
 			add { uploader.UploadFileCompleted += value; }
 			remove { uploader.UploadFileCompleted -= value; }
		}
 		
		public event UploadProgressChangedEventHandler UploadProgressChanged 
		{
 			add { uploader.UploadProgressChanged += value; }
 			remove { uploader.UploadProgressChanged -= value; }
		}
		
    	private bool disposed;
 		private readonly BigWebClient uploader = new BigWebClient();

 		public FileUploader()
		{
		    // Sets the process-wide idle time for pooled connections to 7,200,000 ms (two hours),
		    // the same as the request timeout in BigWebClient.
		    ServicePointManager.MaxServicePointIdleTime = 7200000;
		}
 
        /// <summary>
        /// Returns false without touching the client when the file is missing, so callers stop
        /// before any network call.
        /// </summary>
        private bool PrepareUpload(string fileName)
        {
            if (!File.Exists(fileName))
            {
            	FmLogging.Write("SendFile: Datei existiert nicht: \n" + fileName);
            	return false;
            }
            
            uploader.Credentials = new NetworkCredential("<upload-user>", "<upload-password>");
    	    uploader.Encoding = Encoding.Default;
    	    
    	    return true;
        }

		/// <summary>
		/// Blocks until the server replies and logs the reply bytes as ASCII text. A missing file
		/// or any exception is logged and gives false.
		/// </summary>
		public bool UploadFile(string fileName)
		{
			try
			{
			    if (!PrepareUpload(fileName))
                    return false;
			    
				FmLogging.Write("Start synchroner Dateiversand: " + fileName);
				
				byte[] readBytes = uploader.UploadFile("http://uploads.example/reports/uploadOnly.php", fileName);
                FmLogging.Write("Dateiversand: abgeschlossen: " + Encoding.ASCII.GetString(readBytes));
                return true;
			}
			catch (Exception ex)
			{
				FmLogging.Write(string.Format("Datei: {0}, Fehler: {1}", fileName, ex.Message));
                return false;
			}
		}

        /// <summary>
        /// Returns true once the upload has started, not when it finishes; the outcome arrives
        /// through UploadFileCompleted. The preceding blocking string post may fail without
        /// stopping the file upload. Exceptions thrown while starting the file upload reach the
        /// caller.
        /// </summary>
        public bool UploadFileAsync(string fileName)
        {
            if (!PrepareUpload(fileName))
                return false;
            
			FmLogging.Write("Start asynchroner Dateiversand: " + fileName);

            uploader.UploadFileCompleted += Uploader_UploadFileCompleted;
           
            try
            {
                uploader.UploadString("http://uploads.example/reports/Empty.php", "Testdata");
            }
            catch
            {
            }
            uploader.UploadFileAsync(new Uri("http://uploads.example/reports/uploadOnly.php"), fileName);
            return true;
		}

        public void CancelAsync()
        {
            try
            {
                uploader.CancelAsync();
            }
            catch { }
        }
     
	 	/// <summary>
	 	/// Logs one of three outcomes: cancelled, failed with e.Error, or finished, in which case
	 	/// e.Result holds the server reply.
	 	/// </summary>
	 	private void Uploader_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
 		{
 			if (e.Cancelled)
            {
 				FmLogging.Write("Dateiversand wurde unterbrochen!");
		    	return;
	 		}
    		
    		if (e.Error != null)
    		{
             	FmExceptionHandling.LogException(e.Error,
                                                             string.Format("Exception beim Dateiversand: {0}",
                                                                               e.Error.Message));
            	return;
    		}

			FmLogging.Write("Dateiversand: abgeschlossen: " + Encoding.ASCII.GetString(e.Result));
		}

		
		~FileUploader()
        {
            Dispose(false);
        }

        /// <summary>
        /// The disposed flag makes repeated calls harmless. The finalizer passes false and so never
        /// touches the managed client.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    try
                    {
                        if (uploader != null)
                        {
                        	uploader.Dispose();
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Adjusts every request the client creates: HTTP requests get the CsProxy.Proxy proxy, no
    /// keep-alive and a 10 s read/write timeout.
    /// </summary>
    class BigWebClient : WebClient
    {
		protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);

            HttpWebRequest httpWebRequest = request as HttpWebRequest;
            if (httpWebRequest != null)
            {
            	httpWebRequest.Proxy = CsProxy.Proxy;
            	httpWebRequest.KeepAlive = false;
            	httpWebRequest.ReadWriteTimeout = 10000;
            }
            // Set for every request type; 7,200,000 ms lets a large upload run for up to two
            // hours.
            request.Timeout = 7200000;
            return request;
        }

		protected override void OnUploadFileCompleted(UploadFileCompletedEventArgs e)
        {
	        base.OnUploadFileCompleted(e);
        }
    };
}
