// Stand-in for the vendor's serial-number web service (CheckSerNumWebService, a licence server that
// can't be had). It answers the SOAP 1.1 calls of the proxies in 002 Installer/CheckSerNumWebServiceHTTP
// (CheckSerNumCheck, CheckSerNumUninstall) on 127.0.0.1, is reachable for the client's connection test,
// and refuses every serial number and every uninstall: Ok = false with an error text naming the serial
// number (and computer ID) it received.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SerNumService
{
    public class SerNumServer : IDisposable
    {
        private const string ServiceNamespace = "http://tempuri.org/";
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;

        public SerNumServer(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            thread = new Thread(Run) { IsBackground = true, Name = "SerNumService" };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                Write(context.Response, 200, "text/plain", "CheckSerNumWebService: CheckSerNumCheck, CheckSerNumUninstall (SOAP 1.1)");
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            XElement call;
            try
            {
                call = XDocument.Parse(body).Root.Element(soap + "Body").Elements().First();
            }
            catch (Exception)
            {
                Write(context.Response, 500, "text/xml; charset=utf-8", Fault("soap:Client", "Keine SOAP-Anfrage"));
                return;
            }
            XNamespace ns = call.Name.Namespace;
            string serNum = (string)call.Element(ns + "serNum") ?? string.Empty;
            string computerId = (string)call.Element(ns + "computerId") ?? string.Empty;
            string errorText;
            switch (call.Name.LocalName)
            {
                case "CheckSerNumCheck":
                    errorText = string.Format("Die Seriennummer '{0}' ist für den Computer '{1}' nicht freigeschaltet.", serNum, computerId);
                    break;
                case "CheckSerNumUninstall":
                    errorText = string.Format("Die Seriennummer '{0}' kann für den Computer '{1}' nicht freigegeben werden.", serNum, computerId);
                    break;
                default:
                    Write(context.Response, 500, "text/xml; charset=utf-8", Fault("soap:Client", "Unbekannte Methode '" + call.Name.LocalName + "'"));
                    return;
            }
            Console.WriteLine("{0} {1} {2}: abgelehnt", call.Name.LocalName, serNum, computerId);
            XNamespace tns = ServiceNamespace;
            XDocument response = new XDocument(
                new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                    new XElement(soap + "Body",
                        new XElement(tns + (call.Name.LocalName + "Response"),
                            new XElement(tns + (call.Name.LocalName + "Result"),
                                new XElement(tns + "Ok", "false"),
                                new XElement(tns + "ErrorText", errorText))))));
            Write(context.Response, 200, "text/xml; charset=utf-8", response.ToString(SaveOptions.DisableFormatting));
        }

        private static string Fault(string code, string text)
        {
            XDocument fault = new XDocument(
                new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                    new XElement(soap + "Body",
                        new XElement(soap + "Fault",
                            new XElement("faultcode", code),
                            new XElement("faultstring", text)))));
            return fault.ToString(SaveOptions.DisableFormatting);
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
