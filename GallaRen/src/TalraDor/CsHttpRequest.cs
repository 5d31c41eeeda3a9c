/*
 * Wraps one HttpWebRequest and its HttpWebResponse behind chained calls. CreateRequest builds and
 * configures the request, an optional PostData overload writes a url-encoded or multipart body,
 * CreateResponse fetches the response, and the read, header and Check methods inspect it. Calls
 * must come in that order, and PostData and the read methods throw when their earlier step is
 * missing. Progress goes out through TransferProgressChanged and text through StatusChanged. A
 * handler that cancels makes the Canceled setter throw CsHttpCanceledException, and the Check
 * methods turn a bad status or the server headers Error, OK and UserError into exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TalraDor
{
    public class CsHttpRequest : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) so that the response is closed at most once.
        /// </summary>
        private bool disposed = false;
        //========================================================
        #region Public Properties

        public int ReadWriteTimeout { get; set; } = 10000;
        public int Timeout { get; set; } = 7200000; // entspricht 2 Stunden
        /// <summary>
        /// Copied to each new request only when set; CsFileUploadData.SetupRequest reads it back
        /// from the request to find a Basic credential.
        /// </summary>
        public ICredentials Credentials { get; set; }
        public IWebProxy Proxy { get; set; }
        public bool KeepAlive { get; set; }
        /// <summary>
        /// Replaced by every CreateRequest call.
        /// </summary>
        public HttpWebRequest Request { get; set; }
        public HttpWebResponse Response { get; set; }
        private bool canceled = false;

        /// <summary>
        /// Setting true stores the flag and then throws CsHttpCanceledException, so every cancel
        /// path unwinds as that exception. Setting false only resets the flag.
        /// </summary>
        public bool Canceled
        {
            get
            {
                return canceled;
            }
            set
            {
                canceled = value;
                if (canceled)
                {
                    throw new CsHttpCanceledException("Datenübertragung abgebrochen!");
                }
            }
        }


        #endregion
        //========================================================
        #region Events

        public delegate void TransferCompletedEventDelegate(object sender);
        public event TransferCompletedEventDelegate TransferCompleted;
        /// <summary>
        /// Raised only by ReadFileResponse, after a download has passed its size check.
        /// </summary>
        public virtual void OnTransferCompleted(object sender)
        {
            if (TransferCompleted != null)
            {
                TransferCompleted(sender);
            }
        }



        public delegate void TransferProgressChangedDelegate(object sender, CsDataTransferProgressChangedEventArgs e);
        public event TransferProgressChangedDelegate TransferProgressChanged;
        /// <summary>
        /// Returns true, meaning continue, when nobody listens. Otherwise each call builds fresh
        /// args, runs the handlers, and returns false if Canceled is set on the args afterwards.
        /// </summary>
        public virtual bool OnTransferProgressChanged(object sender, long bytesToTransfer, long bytesTransfered)
        {
            if (TransferProgressChanged != null)
            {
                var args = new CsDataTransferProgressChangedEventArgs() { BytesToTransfer = bytesToTransfer, BytesTransfered = bytesTransfered };
                TransferProgressChanged(sender, args);
                return !args.Canceled;
            }
            return true;
        }


        #endregion
        //========================================================
        #region Destructors

        ~CsHttpRequest()
        {
            Dispose(false);
        }

        /// <summary>
        /// Closing the response happens only on the explicit Dispose path. The finalizer path
        /// touches no other objects and only marks this one disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (Response != null)
                    {
                        Response.Close();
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

        #endregion
        //========================================================
        #region Public Methods

        public CsHttpRequest CreateRequest(string url)
        {
            // A relative or malformed string makes the Uri constructor throw before any request is
            // created.
            CreateRequest(new Uri(url));
            return this;
        }

        public CsHttpRequest CreateRequest(Uri url)
        {
            // Kept for the messages of CreateResponse and the Check methods.
            this.lastUsedUrl = url.ToString();
            //----------------------------------------------------
            Request = WebRequest.Create(url) as HttpWebRequest;
            Request.KeepAlive = KeepAlive;
            Request.ReadWriteTimeout = ReadWriteTimeout;
            Request.Timeout = Timeout;
            // Redirects are not followed, so a 3xx response reaches CreateResponse as it is.
            Request.AllowAutoRedirect = false;
            // Cleared first, so that without an explicit Proxy no proxy is used at all, not even
            // the system default.
            Request.Proxy = null;
            //----------------------------------------------------
            if (Proxy != null)
            {
                Request.Proxy = Proxy;
            }
            if (Credentials != null)
            {
                Request.Credentials = this.Credentials;
            }
            return this;
        }
        public CsHttpRequest PostData(Dictionary<string, string> parameters)
        {
            // Example: {a: "x y"} becomes a=x%20y, which is sent as UTF-8.
            return PostData(CsPostParameter.ConvertToParameterString(parameters));
        }
        public CsHttpRequest PostData(string postString)
        {
            return PostData(Encoding.UTF8.GetBytes(postString));
        }

        public CsHttpRequest PostData(byte[] postData)
        {
            if (Request == null)
            {
                throw new Exception("Der Request wurde noch nicht initialisiert!");
            }
            Request.Method = "POST";
            Request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            // ContentLength has to be set before GetRequestStream and must equal the number of
            // bytes written.
            Request.ContentLength = postData.Length;
            //----------------------------------------------------
            OnStatusChanged("Daten zum Server senden");
            using (Stream writeStream = Request.GetRequestStream())
            {
                writeStream.Write(postData, 0, postData.Length);
                OnStatusChanged("Daten sind versendet");
                writeStream.Flush();
            }
            return this;
        }

        public CsHttpRequest PostData(CsFileUploadData fileUploadPostData)
        {
            if (Request == null)
            {
                throw new Exception("Der Request wurde noch nicht initialisiert!");
            }
            //----------------------------------------------------
            fileUploadPostData.SetupRequest(Request);
            //----------------------------------------------------
            OnStatusChanged("Datei zum Server senden");
            //----------------------------------------------------
            long bytesToTransfer = fileUploadPostData.GetNumBytesToTransfer();
            long bytesTransfered = 0;
            //----------------------------------------------------
            using (Stream writeStream = Request.GetRequestStream())
            {
                // Chunks are written in yield order. bytesTransfered sums them, so progress ends
                // at bytesToTransfer if the file size did not change.
                foreach (byte[] fileContentBytes in fileUploadPostData.GetBytesToTransfer())
                {
                    bytesTransfered += fileContentBytes.Length;
                    writeStream.Write(fileContentBytes, 0, fileContentBytes.Length);
                    if (!OnTransferProgressChanged(this, bytesToTransfer, bytesTransfered))
                    {
                        OnStatusChanged("Dateiübertragung wurde abgebrochen");
                        // The setter throws CsHttpCanceledException here, and the using block
                        // still disposes the request stream.
                        Canceled = true;
                        return this;
                    }
                }
                OnStatusChanged("Dateiversand abgeschlossen");
                writeStream.Flush();
            }
            return this;
        }

        public CsHttpRequest CreateResponse()
        {
            // A 404 status is turned into an exception that carries the status text and the URL.
            Response = Request.GetResponse() as HttpWebResponse;
            if (Response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new Exception(Response.StatusDescription + "\n" + this.lastUsedUrl);
            }
            return this;
        }


        public string ReadStringResponseSuppressException()
        {
            // Returns an empty string instead of throwing. The Check methods append the body to
            // their messages, and a failing read must not replace their own exception.
            string errorContent = string.Empty;
            try
            {
                errorContent = ReadStringResponse();
            }
            catch { }
            return errorContent;
        }

        public string ReadStringResponse()
        {
            if (Response == null)
            {
                throw new Exception("Der Response wurde noch nicht initialisiert!");
            }
            using (Stream readStream = Response.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(readStream, Encoding.UTF8))
                {
                    // The body is always decoded as UTF-8, whatever charset the response declares.
                    return sr.ReadToEnd();
                }
            }
        }

        public void ReadFileResponse(string destFilePath)
        {
            // Stays true until the download passes its size check. The finally block therefore
            // treats any exception, including cancellation, as a failure and deletes the partial
            // file.
            bool errorOccured = true;
            //----------------------------------------------------
            if (Response == null)
            {
                throw new Exception("Der Response wurde noch nicht initialisiert!");
            }
            //----------------------------------------------------
            string destDir = Path.GetDirectoryName(Path.GetFullPath(destFilePath));
            if (!Directory.Exists(destDir))
            {
                throw new Exception(String.Format("Das Zielverzeichnis '{0}' existiert nicht! Die Datei kann nicht heruntergeladen werden.", destDir));
            }
            //----------------------------------------------------
            try
            {

                OnStatusChanged("Datei vom Server enpfangen");
                //----------------------------------------------------
                using (Stream readStream = Response.GetResponseStream())
                {
                    // FileMode.Create overwrites an existing file of the same name.
                    using (FileStream fileStream = File.Open(destFilePath, System.IO.FileMode.Create, FileAccess.Write))
                    {
                        long expectedSize = Response.ContentLength;
                        long bytesTransfered = CopyStream(readStream, fileStream, 1024, expectedSize);
                        // ContentLength is -1 when the server sent none, and then the size check
                        // is skipped. Example: 2048 bytes expected but 1500 read throws, and the
                        // finally block deletes the file.
                        if (expectedSize > 0 && expectedSize != bytesTransfered)
                        {
                            throw new Exception(String.Format("Übertragungsfehler bei der Datei '{0}':\nErwartete Bytes: {1}\nGelesene Bytes: {2}", destFilePath, expectedSize, bytesTransfered));
                        }
                        errorOccured = false;
                        OnTransferCompleted(this);
                        OnStatusChanged("Dateiübertragung abgeschlossen");
                        return;
                    }
                }
            }
            finally
            {
                // Deletion errors are swallowed so that they do not hide the exception already
                // unwinding.
                if (Canceled || errorOccured)
                {
                    // # Bevor wir einen Fehler auslösen, löschen wir wieder die evtl. schon fertig
                    // # eingelesenen Daten
                    try
                    {
                        if (File.Exists(destFilePath))
                        {
                            File.Delete(destFilePath);
                        }
                    }
                    catch { }
                }
            }
        }

        private long CopyStream(Stream sourceStream, Stream destStream, int blockSize, long bytesToTransfer)
        {
            int readBytes = 0;
            byte[] buf = new byte[blockSize];
            long bytesTransfered = 0;
            // Reads up to blockSize bytes at a time until the source is exhausted or Canceled is
            // set. The returned count is compared with ContentLength by ReadFileResponse.
            while (!Canceled && (readBytes = sourceStream.Read(buf, 0, blockSize)) > 0)
            {
                bytesTransfered += readBytes;
                destStream.Write(buf, 0, readBytes);
                if (!OnTransferProgressChanged(this, bytesToTransfer, bytesTransfered))
                {
                    OnStatusChanged("Dateiübertragung wurde abgebrochen");
                    Canceled = true;
                    return bytesTransfered;
                }
            }
            return bytesTransfered;
        }


        public string GetResponseStatusString()
        {
            // Example: "404 - Not Found".
            return String.Format("{0} - {1}", (int)Response.StatusCode, Response.StatusDescription);
        }


        public string GetHeader(string headerKey)
        {
            string resultValue = Response.Headers.Get(headerKey);
            if (resultValue != null)
            {
                // Each "$x$" in a header value becomes a line break; a null result means the
                // header is absent.
                resultValue = resultValue.Replace("$x$", "\n");
            }
            return resultValue;
        }

        public Dictionary<string, string> GetAllHeaders()
        {
            Dictionary<string, string> allHeaders = new Dictionary<string, string>();
            // Values here are raw, without the "$x$" replacement that GetHeader does.
            foreach (string key in Response.Headers.AllKeys)
            {
                allHeaders.Add(key, Response.Headers.Get(key));
            }
            return allHeaders;
        }


        public string GetOkHeader()
        {
            return GetHeader("OK");
        }
        public string GetErrorHeader()
        {
            return GetHeader("Error");
        }
        public string GetUserErrorHeader()
        {
            return GetHeader("UserError");
        }
        public bool HasUserError()
        {
            // True when the response carries a UserError header, whatever its value.
            return (GetUserErrorHeader() != null);
        }


        public void CheckResponseStatusErrorHeaderAndOkHeader(string formatString, params object[] parameter)
        {
            // The checks run in the order status, Error header, OK header, and the first failure
            // throws.
            CheckResponseStatus(formatString, parameter);
            CheckErrorHeader(formatString, parameter);
            CheckOkHeader(formatString, parameter);
        }


        public void CheckResponseStatusAndErrorHeader(string formatString, params object[] parameter)
        {
            CheckResponseStatus(formatString, parameter);
            CheckErrorHeader(formatString, parameter);
        }


        public void CheckResponseStatus(string formatString, params object[] parameter)
        {

            // Any status other than 200 fails. That includes other 2xx codes and, because
            // redirects are not followed, 3xx.
            if (Response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception(
                    String.Format("{0}\n{1}\n{2}",
                            GetFormatedString(formatString, parameter),
                            GetResponseStatusString(),
                            this.lastUsedUrl
                    )
                );
            }
        }

        public void CheckErrorHeader(string formatString, params object[] parameter)
        {
            // A present Error header fails even with status 200. The message holds the caller
            // text, the header, the status, the URL and the body.
            string errorDescription = GetErrorHeader();
            if (errorDescription != null)
            {
                throw new Exception(
                String.Format("{0}\n{1}\n{2}\n{3}\n\n{4}",
                        GetFormatedString(formatString, parameter),
                        errorDescription,
                        GetResponseStatusString(),
                        this.lastUsedUrl,
                        ReadStringResponseSuppressException()
                            )
                );
            }
        }
        public void CheckOkHeader(string formatString, params object[] parameter)
        {
            if (GetOkHeader() == null)
            {
                throw new Exception(
                String.Format("Server liefert kein 'OK' zurück\n{0}\n{1}\n{2}\n\n{3}",
                                GetFormatedString(formatString, parameter),
                                GetResponseStatusString(),
                                this.lastUsedUrl,
                                ReadStringResponseSuppressException()
                            )
                );
            }
        }

        /// <summary>
        /// Throws CsHttpUserErrorException with the caller's text, a newline, then the header
        /// value; with no formatString the text and the newline are left out. Returns this for
        /// chaining when there is no UserError header.
        /// </summary>
        public CsHttpRequest CheckUserError(string formatString, params object[] parameter)
        {
            //-----------------------------------------------------------------
            string userErrorCode = GetUserErrorHeader();
            //-----------------------------------------------------------------

            if (userErrorCode != null)
            {
                string formatted = GetFormatedString(formatString, parameter);
                if (formatted != string.Empty)
                {
                    formatted += "\n";
                }
                throw new CsHttpUserErrorException(String.Format("{0}{1}", formatted, userErrorCode));
            }
            return this;
        }


        /// <summary>
        /// Returns the header value with "$x$" replaced. When the server did not send the header,
        /// throws with the status, the URL and the body.
        /// </summary>
        public string GetRequestedHeader(string headerKey, string formatString, params object[] parameter)
        {
            string resultValue = GetHeader(headerKey);
            if (resultValue == null)
            {
                throw new Exception(
                String.Format("{0}:\n\n Server liefert kein '{1}' zurück\n{2}\n{3}\n\n{4}",
                                    GetFormatedString(formatString, parameter),
                                    headerKey,
                                    GetResponseStatusString(),
                                    this.lastUsedUrl,
                                    ReadStringResponseSuppressException()
                    )
                );
            }
            return resultValue;
        }

        /// <summary>
        /// Example: user a and password b give a:b, which is YTpi in Base64, so the result is Basic
        /// YTpi.
        /// </summary>
        public static string GetAuthorizationHeaderText(string user, string pwd)
        {
            string userNameAndPassword = String.Format("{0}:{1}", user, pwd);
            byte[] toEncodeUserPw = Encoding.UTF8.GetBytes(userNameAndPassword.ToCharArray());
            return string.Format("Basic {0}", Convert.ToBase64String(toEncodeUserPw));
        }

        #endregion
        //========================================================
        #region Private Methods

        private string lastUsedUrl = string.Empty;

        private string GetFormatedString(string formatString, params object[] parameter)
        {
            // A null format yields an empty string, which CheckUserError uses to drop its leading
            // line.
            if (formatString == null)
            {
                return string.Empty;
            }
            return String.Format(formatString, parameter);
        }
        #endregion
        //========================================================
        #region Status Change


        public delegate void StatusChangedDelegate(string statusMessage);
        public event StatusChangedDelegate StatusChanged;

        public virtual void OnStatusChanged(string format, params object[] parameters)
        {
            // The message is formatted even when nobody listens. The status texts passed in this
            // class contain no braces, so formatting them without parameters leaves them
            // unchanged.
            string statusMessage = string.Format(format, parameters);
            if (StatusChanged != null)
            {
                StatusChanged(statusMessage);
            }
        }
        #endregion
    }
}
