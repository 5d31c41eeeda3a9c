/*
 * Builds a multipart/form-data body that carries string form fields followed by one file, and
 * prepares an HttpWebRequest to send it. The constructor encodes the field parts, the file part
 * header and the closing boundary to UTF-8 bytes once. The file itself is read later, in chunks,
 * and only while GetBytesToTransfer is enumerated. SetupRequest sets the method, the content type
 * and a Content-Length taken from GetNumBytesToTransfer. The caller must then write exactly the
 * sequence GetBytesToTransfer yields, so the file must keep its size between those calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using LorroMex.Helper;

namespace TalraDor
{
	public class CsFileUploadData
	{
		/// <summary>
		/// One fixed boundary is shared by every instance. The same value goes into the request's
		/// Content-Type and into each part delimiter, so the two must stay in sync. A part
		/// delimiter is 20 bytes: two dashes, 16 characters and a CRLF.
		/// </summary>
		private static string boundary = "1a2b3c4d5e6f7g8h";
		private static string header = String.Format("--{0}\r\n", boundary);
		/// <summary>
		/// The leading CRLF ends the file content. The closing delimiter with trailing dashes then
		/// ends the whole body; it is 24 bytes in UTF-8.
		/// </summary>
		private static string footer = String.Format("\r\n--{0}--\r\n", boundary);
		//-----------------------------------------------------------------------
		private byte[] parameterBytes;
		private byte[] fileHeaderBytes;
		private byte[] footerBytes;
		//-----------------------------------------------------------------------
		private string uploadFilePath;
		private string fileFormName;
		private string contentType;
		//-----------------------------------------------------------------------

		private string FileFormName
		{
			// Falls back to "file" when no form name was given; BuildFileHeaderBytes applies the
			// same default on its own parameter.
			get
			{
				if (string.IsNullOrEmpty(fileFormName))
				{
					return "file";
				}
				return fileFormName;
			}
		}

		private string ContentType
		{
			// Falls back to application/octet-stream, the same default that BuildFileHeaderBytes
			// writes into the part header.
			get
			{
				if (string.IsNullOrEmpty(contentType))
				{
					return "application/octet-stream";
				}
				return contentType;
			}
		}

		/// <summary>
		/// Upper limit, in bytes, for each chunk GetFileBytes reads from the file.
		/// </summary>
		private int bufferLength = 4096;

		private int BufferLength
		{
			get { return bufferLength; }
			set { bufferLength = value; }
		}

		//========================================================
		#region Public Methods


		public CsFileUploadData(string uploadFilePath, Dictionary<string, string> parameters, string fileFormName, string contentType)
		{
			// Existence is checked only here. GetNumBytesToTransfer and GetFileBytes reopen the
			// file later, so it must still exist and keep its size until the upload ends.
			if (!File.Exists(uploadFilePath))
			{
				throw new Exception(string.Format("Die Datei '{0}' existiert nicht", uploadFilePath));
			}
			this.contentType = contentType;
			this.uploadFilePath = uploadFilePath;
			this.fileFormName = fileFormName;

			//----------------------------------------------
			// ContentByte des Nachrichtenkörpers vorbereiten
			//----------------------------------------------
			parameterBytes = BuildParameterBytes(parameters);

			//----------------------------------------------
			// ContentByte des Datei-Header vorbereiten
			//----------------------------------------------
			fileHeaderBytes = BuildFileHeaderBytes(uploadFilePath, fileFormName, contentType);

			//----------------------------------------------
			// ContentByte des Datei-Footer vorbereiten
			//----------------------------------------------
			footerBytes = StringToBytes(footer);
		}


		public void SetupRequest(HttpWebRequest request)
		{
			request.Method = "POST";
			request.ContentType = "multipart/form-data; boundary=" + boundary;
			// Must equal the total that GetBytesToTransfer later yields, because the body is
			// streamed with this fixed length.
			request.ContentLength = GetNumBytesToTransfer();
            //------------------------------------------------
            NetworkCredential nc = request.Credentials.GetCredential(request.RequestUri, "Basic");
            if (nc != null)
            {
                request.Headers["Authorization"] = CsHttpRequest.GetAuthorizationHeaderText(nc.UserName, nc.Password);
            }
        }

        public long GetNumBytesToTransfer()
        {
            FileStream fileStream = null;
            // The file is opened inside FileIO.RepeatOnIoException only to read its current
            // length.
            FileIO.RepeatOnIoException(delegate
            {
                fileStream = new FileStream(uploadFilePath, System.IO.FileMode.Open, FileAccess.Read);
            });
                long fileSize = fileStream.Length;
                fileStream.Dispose();
                // Example: 150 field bytes + 90 header bytes + a 5000-byte file + 24 footer bytes
                // gives 5264.
                return (this.parameterBytes.Length + this.fileHeaderBytes.Length + fileSize + footerBytes.Length);
        }


        /// <summary>
        /// Yields the parts in body order: fields, file part header, file chunks, closing boundary.
        /// This is lazy, so the file is only opened when enumeration reaches the chunks.
        /// </summary>
        public IEnumerable<byte[]> GetBytesToTransfer()
        {
            yield return this.parameterBytes;
            yield return this.fileHeaderBytes;
            foreach (var pos in GetFileBytes())
            {
                yield return pos;
            }
            yield return this.footerBytes;
        }

        #endregion
        //========================================================
        #region Private Methods



        /// <summary>
        /// Wandelt einen String in ein Byte-Array um, welches für das ContentByte verwendet wird
        /// </summary>
        /// <param name="parameters">Prozesssdaten, welche per Url-Post übergeben werden sollen z.B. Url?var1=wert1&var2=wert2</param>
        /// <returns>ContentByte</returns>
        private byte[] BuildParameterBytes(Dictionary<string, string> parameters)
        {
            StringBuilder parameterString = new StringBuilder();
            AppendPostVars(parameterString, parameters);
            return StringToBytes(parameterString.ToString());
        }

        /// <summary>
        /// Erstellt einen Datei-Header, wobei das Array zurück gegben wird, welches für das ContentByte verwendet wird
        /// </summary>
        /// <param name="uploadFilePath">Pfad zur hochzuladen Datei</param>
        /// <param name="fileFormName">Ist der Datentyp, normalerweise "file"</param>
        /// <param name="contentType">Der Typ des Contettyps der hochzuladen Datei, normalerweise "application/Octet-Stream"</param>
        /// <returns>ContentByte</returns>
        byte[] BuildFileHeaderBytes(string uploadFilePath, string fileFormName, string contentType)
        {
            StringBuilder fileDataHeader = new StringBuilder();
            if (string.IsNullOrEmpty(fileFormName))
            {
                fileFormName = "file";
            }
            if (string.IsNullOrEmpty(contentType))
            {
                contentType = "application/octet-stream";
            }
            fileDataHeader.Append(header);
            // Only the file name goes into the filename attribute, without its directories.
            fileDataHeader.AppendFormat("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", fileFormName, Path.GetFileName(uploadFilePath));
            // The blank line after Content-Type ends the part headers, and the file bytes follow
            // directly.
            fileDataHeader.AppendFormat("Content-Type: {0}\r\n\r\n", contentType);
            return StringToBytes(fileDataHeader.ToString());
        }

        private IEnumerable<byte[]> GetFileBytes()
        {
            FileStream fileStream = null;
            FileIO.RepeatOnIoException(delegate
            {
                fileStream = new FileStream(uploadFilePath, System.IO.FileMode.Open, FileAccess.Read);
            });
            try
            {
            // The buffer is at most BufferLength bytes and is smaller for short files. An empty
            // file gets a zero-length buffer, so the loop yields nothing.
            var source = new byte[(int)Math.Min(BufferLength, fileStream.Length)];

            int bytesRead;
            while ((bytesRead = fileStream.Read(source, 0, source.Length)) != 0)
            {
                // Partial reads are copied into an exact-size array. Example with a 10000-byte
                // file: reads of 4096, 4096 and 1808 bytes. The two full reads yield the same
                // buffer array, which the next read overwrites, so each chunk must be used before
                // the next is requested. The 1808 bytes come as a new array.
                if (bytesRead < BufferLength)
                {
                    var destination = new byte[bytesRead];
                    Buffer.BlockCopy(source, 0, destination, 0, bytesRead);
                    yield return destination;
                }

                else
                {
                    yield return source;
                }
            }
            }
            finally
            {
                // Runs when enumeration finishes, or when the enumerator is disposed early, as
                // happens when a foreach over GetBytesToTransfer is left.
                fileStream.Dispose();
            }
        }

        /// <summary>
        /// Wandelt ein Dictionary in eine einzelne Anweisung um, welche per Url-Post übergeben werden kann
        /// </summary>
        /// <param name="sb">Stirng zur Aufnahme des geparsen Dictionary</param>
        /// <param name="parameters">Prozesssdaten, welche per Url-Post übergeben werden sollen z.B. Url?var1=wert1&var2=wert2</param>
        private void AppendPostVars(StringBuilder sb, Dictionary<string, string> parameters)
        {
            // Fields appear in the body in the dictionary's enumeration order.
            foreach (var posParameter in parameters)
            {
                AppendPostVar(sb, posParameter.Key, posParameter.Value);
            }
        }
        private void AppendPostVar(StringBuilder sb, string key, string value)
        {
            // Each field part is a delimiter line, a Content-Disposition line, a blank line, then
            // the value. The value's line ending also separates it from the next delimiter.
            sb.Append(header);
            sb.AppendLine(String.Format("Content-Disposition: form-data; name=\"{0}\"", key));
            sb.AppendLine();
            sb.AppendLine(value);
        }
        private byte[] StringToBytes(string inputString)
        {
            // All text parts are UTF-8, so the byte counts can exceed the character counts for
            // non-ASCII names or values.
            return Encoding.UTF8.GetBytes(inputString);
        }
        #endregion
    }
}
