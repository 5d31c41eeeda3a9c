// Stand-in for the vendor's web servers (update host www.update-host.example, upload host
// uploads.example, error and connection-test pages on www.lorromex.example). One small HTTP server
// on 127.0.0.1 that the programs reach through their own proxy setting (CsProxyConfig pointed at
// this machine): it answers requests in plain and in proxy form alike, serves GET/HEAD from a folder
// of files (the request's path below that folder, whatever the host) and stores the files of
// multipart/form-data POSTs (uploads, error mails) in an upload folder, answering with an "OK"
// header that names what it stored.
// Start: mono WebServer.exe [port, default 8080] [www folder, default stubs/WebServer/www]
//        [upload folder, default <temp>/LorroMexUploads]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LorroMexStubs
{
    public class StandInWebServer
    {
        private readonly string wwwRoot;
        private readonly string uploadDir;
        private TcpListener listener;
        private volatile bool running;

        /// <summary>Where each request is reported; null reports nothing.</summary>
        public TextWriter Log { get; set; }

        public int Port { get; private set; }

        public StandInWebServer(string wwwRoot, string uploadDir)
        {
            this.wwwRoot = Path.GetFullPath(wwwRoot);
            this.uploadDir = Path.GetFullPath(uploadDir);
        }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the port.</summary>
        public int Start(int port)
        {
            Directory.CreateDirectory(uploadDir);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            Thread thread = new Thread(AcceptLoop) { IsBackground = true, Name = "StandInWebServer" };
            thread.Start();
            return Port;
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Handle(client); });
            }
        }

        private void Handle(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 30000;
                    string[] requestLine;
                    Dictionary<string, string> headers = ReadHead(stream, out requestLine);
                    if (requestLine == null || requestLine.Length < 2)
                    {
                        return;
                    }
                    string method = requestLine[0].ToUpperInvariant();
                    string path = GetPath(requestLine[1]);

                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.ToLowerInvariant().Contains("100-continue"))
                    {
                        WriteAscii(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    byte[] body = ReadBody(stream, headers);

                    if (method == "GET" || method == "HEAD")
                    {
                        ServeFile(stream, method, path);
                    }
                    else if (method == "POST" || method == "PUT")
                    {
                        headers.TryGetValue("Content-Type", out value);
                        StoreUpload(stream, path, value, body);
                    }
                    else
                    {
                        Respond(stream, method, 405, "Method Not Allowed", "text/plain", Encoding.UTF8.GetBytes(method), null);
                    }
                }
            }
            catch (Exception e)
            {
                Report("Fehler: " + e.Message);
            }
        }

        #region Request lesen

        private static Dictionary<string, string> ReadHead(Stream stream, out string[] requestLine)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            requestLine = null;
            string line = ReadLine(stream);
            if (line == null)
            {
                return headers;
            }
            requestLine = line.Split(' ');
            while ((line = ReadLine(stream)) != null && line.Length > 0)
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            return headers;
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                {
                    return sb.ToString().TrimEnd('\r');
                }
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
        {
            string value;
            MemoryStream body = new MemoryStream();
            if (headers.TryGetValue("Transfer-Encoding", out value) && value.ToLowerInvariant().Contains("chunked"))
            {
                int size;
                while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0)
                {
                    ReadExactly(stream, body, size);
                    ReadLine(stream);
                }
                while (!string.IsNullOrEmpty(ReadLine(stream)))
                {
                }
            }
            else if (headers.TryGetValue("Content-Length", out value))
            {
                ReadExactly(stream, body, long.Parse(value));
            }
            return body.ToArray();
        }

        private static void ReadExactly(Stream stream, Stream dest, long count)
        {
            byte[] buffer = new byte[8192];
            while (count > 0)
            {
                int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
                if (read <= 0)
                {
                    throw new IOException("Verbindung vor Ende des Inhalts geschlossen");
                }
                dest.Write(buffer, 0, read);
                count -= read;
            }
        }

        /// <summary>Path of a plain ("/a/b") or proxy-form ("http://host/a/b") request target.</summary>
        private static string GetPath(string target)
        {
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                return Uri.UnescapeDataString(new Uri(target).AbsolutePath);
            }
            int query = target.IndexOf('?');
            return Uri.UnescapeDataString(query >= 0 ? target.Substring(0, query) : target);
        }

        #endregion

        #region Antworten

        private void ServeFile(Stream stream, string method, string path)
        {
            string file = Path.GetFullPath(Path.Combine(wwwRoot, path.TrimStart('/')));
            if (!file.StartsWith(wwwRoot + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Respond(stream, method, 404, "Not Found", "text/html", Encoding.UTF8.GetBytes("<html><body>Nicht gefunden: " + path + "</body></html>"), null);
                return;
            }
            Respond(stream, method, 200, "OK", GetContentType(file), File.ReadAllBytes(file), null);
        }

        private static string GetContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".htm":
                case ".html":
                    return "text/html";
                case ".txt":
                    return "text/plain";
                default:
                    return "application/octet-stream";
            }
        }

        private void StoreUpload(Stream stream, string path, string contentType, byte[] body)
        {
            const string boundaryKey = "boundary=";
            if (contentType == null || !contentType.ToLowerInvariant().StartsWith("multipart/form-data") || contentType.IndexOf(boundaryKey) < 0)
            {
                // Kein Datei-Upload (z.B. der Vorab-Zugriff auf Empty.php): nur bestätigen.
                Respond(stream, "POST", 200, "OK", "text/plain", new byte[0], null);
                return;
            }
            string boundary = contentType.Substring(contentType.IndexOf(boundaryKey) + boundaryKey.Length).Trim('"', ' ');
            List<string> stored = new List<string>();
            foreach (KeyValuePair<string, byte[]> file in GetFileParts(body, boundary))
            {
                stored.Add(Store(file.Key, file.Value));
            }
            if (stored.Count == 0)
            {
                Respond(stream, "POST", 200, "OK", "text/plain", Encoding.UTF8.GetBytes("Keine Datei empfangen"), "Error: Keine Datei empfangen");
                return;
            }
            string names = string.Join(", ", stored.ToArray());
            Respond(stream, "POST", 200, "OK", "text/plain", Encoding.UTF8.GetBytes("Gespeichert: " + names), "OK: " + names);
        }

        /// <summary>Stores the file under its own name in the upload folder, numbered if the name is taken.</summary>
        private string Store(string fileName, byte[] content)
        {
            string name = Path.GetFileName(fileName.Replace('\\', '/'));
            string dest = Path.Combine(uploadDir, name);
            for (int i = 1; File.Exists(dest); i++)
            {
                dest = Path.Combine(uploadDir, string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(name), i, Path.GetExtension(name)));
            }
            File.WriteAllBytes(dest, content);
            Report(string.Format("gespeichert: {0} ({1} Bytes)", dest, content.Length));
            return Path.GetFileName(dest);
        }

        /// <summary>The parts of a multipart body that carry a file name, as (file name, content).</summary>
        private static IEnumerable<KeyValuePair<string, byte[]>> GetFileParts(byte[] body, string boundary)
        {
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                int next = IndexOf(body, delimiter, start);
                if (next < 0)
                {
                    yield break;
                }
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int headLength = 4;
                if (headEnd < 0 || headEnd > next)
                {
                    headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\n\n"), start);
                    headLength = 2;
                }
                if (headEnd >= 0 && headEnd < next)
                {
                    string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                    string fileName = GetFileName(head);
                    if (fileName != null)
                    {
                        int contentStart = headEnd + headLength;
                        int contentEnd = next;
                        // Der Zeilenumbruch vor dem Trenner gehört nicht zum Inhalt.
                        if (contentEnd > contentStart && body[contentEnd - 1] == '\n') contentEnd--;
                        if (contentEnd > contentStart && body[contentEnd - 1] == '\r') contentEnd--;
                        byte[] content = new byte[contentEnd - contentStart];
                        Buffer.BlockCopy(body, contentStart, content, 0, content.Length);
                        yield return new KeyValuePair<string, byte[]>(fileName, content);
                    }
                }
                pos = next;
            }
        }

        private static string GetFileName(string partHead)
        {
            const string key = "filename=\"";
            int start = partHead.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return null;
            }
            start += key.Length;
            int end = partHead.IndexOf('"', start);
            return end > start ? partHead.Substring(start, end - start) : null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        private void Respond(Stream stream, string method, int status, string reason, string contentType, byte[] body, string extraHeader)
        {
            StringBuilder head = new StringBuilder();
            head.AppendFormat("HTTP/1.1 {0} {1}\r\n", status, reason);
            head.AppendFormat("Content-Type: {0}\r\n", contentType);
            head.AppendFormat("Content-Length: {0}\r\n", body.Length);
            if (extraHeader != null)
            {
                head.Append(extraHeader).Append("\r\n");
            }
            head.Append("Connection: close\r\n\r\n");
            WriteAscii(stream, head.ToString());
            if (method != "HEAD")
            {
                stream.Write(body, 0, body.Length);
            }
            stream.Flush();
            Report(string.Format("{0} {1}", method, status));
        }

        private static void WriteAscii(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private void Report(string text)
        {
            TextWriter log = Log;
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine(text);
                }
            }
        }

        #endregion

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string www = args.Length > 1 ? args[1] : Path.Combine("stubs", Path.Combine("WebServer", "www"));
            string uploads = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "LorroMexUploads");
            StandInWebServer server = new StandInWebServer(www, uploads) { Log = Console.Out };
            server.Start(port);
            Console.WriteLine("Stand-in web server on 127.0.0.1:{0}, serving {1}, storing uploads in {2}", server.Port, server.wwwRoot, server.uploadDir);
            Console.WriteLine("Point the proxy setting (CsProxyConfig) at 127.0.0.1, port {0}. Ctrl+C ends.", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
