using System;
using System.Net;

namespace LorroMex.SerNum
{
    /// <summary>
    /// Zugang zum Seriennummern-Webservice: über die HTTPS-Adresse, wenn sie erreichbar ist, sonst über
    /// die HTTP-Adresse. Die Adressen stehen in Installer.Properties.Settings.
    /// </summary>
    public class CheckSerNumClient : IDisposable
    {
        private const int TimeoutMs = 15000;

        private readonly Installer.CheckSerNumWebServiceHTTPS.CheckSerNumWebService serviceHttps = new Installer.CheckSerNumWebServiceHTTPS.CheckSerNumWebService { Timeout = TimeoutMs };
        private readonly Installer.CheckSerNumWebServiceHTTP.CheckSerNumWebService serviceHttp = new Installer.CheckSerNumWebServiceHTTP.CheckSerNumWebService { Timeout = TimeoutMs };
        private bool useHttps;

        /// <summary>
        /// Reading this also picks the protocol for later calls, so read it before the Check
        /// methods; until then they use HTTP. With neither address reachable, one read can take
        /// about two timeouts.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                useHttps = IsReachable(serviceHttps.Url);
                return useHttps || IsReachable(serviceHttp.Url);
            }
        }

        public ReturnValueStruct CheckSerNumCheck(string serNum, string computerId)
        {
            if (useHttps)
            {
                return serviceHttps.CheckSerNumCheck(serNum, computerId);
            }
            return serviceHttp.CheckSerNumCheck(serNum, computerId);
        }

        public ReturnValueStruct CheckSerNumUninstall(string serNum, string computerId)
        {
            if (useHttps)
            {
                return serviceHttps.CheckSerNumUninstall(serNum, computerId);
            }
            return serviceHttp.CheckSerNumUninstall(serNum, computerId);
        }

        public void Dispose()
        {
            serviceHttps.Dispose();
            serviceHttp.Dispose();
        }

        private static bool IsReachable(string url)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Timeout = TimeoutMs;
                // The response is only opened and closed; its body is not read.
                using (request.GetResponse())
                {
                }
                return true;
            }
            catch (WebException e)
            {
                // Eine Fehlerantwort kommt auch vom Server: er ist erreichbar.
                if (e.Response != null)
                {
                    e.Response.Close();
                    return true;
                }
                // No response at all, such as a timeout or a refused connection, counts as
                // unreachable.
                return false;
            }
        }
    }
}
