using System;
using System.Net;
using GallaRen.Controls;

namespace TalraDor
{
    public class CsProxy
    {
        /// <summary>
        /// Erzeugt den Proxy auf Basis der konfigurierten Einstellungen
        /// </summary>
        public static IWebProxy Proxy
        {
            // Builds a new proxy object from the current settings on every read. It is null when
            // no proxy is configured.
            get { return GetProxyFromProxyConfig(CsProxyConfig.Data); }
        }

        /// <summary>
        /// Setzt den in diesem Assembly definierten Proxy als Standardproxy
        /// </summary>
        public static void SetAsDefaultProxy()
        {
            // Copies the settings as they are now, so later changes need another call. A null
            // value makes requests go direct by default.
            WebRequest.DefaultWebProxy = Proxy;
        }

        /// <summary>
        /// Erzeugt den Proxy auf Basis von CsProxyConfig-Objekten
        /// </summary>
        public static IWebProxy GetProxyFromProxyConfig(CsProxyConfig config)
        {
            IWebProxy proxy = null;

            // Null whenever UseProxy is false, which includes an empty address.
            if (config.UseProxy)
            {
                proxy = new WebProxy(config.Address, config.Port);
                if (config.UseUserAuthentication)
                {
                    // Credentials are attached only when a user name is set.
                    proxy.Credentials = new NetworkCredential(config.User, config.Pwd);
                }
            }
            return proxy;
        }

        /// <summary>
        /// Ermittelt ob eine Internetanbindung existiert oder ermöglicht. Dabei folgt die Methode dieser Logik:
        /// 1.) Testet die Verbindung über den konfigurierten Proxy
        /// 2.) Testet eine Verbindung ohne Proxy
        /// 3.) Testet über den SystemProxy falls der konfigurierte Proxy nicht funktioniert
        /// </summary>
        /// <param name="foundProxy"></param>
        public static bool FindWorkingProxy(out IWebProxy foundProxy)
        {
            string errortxt = string.Empty;

            // Erst den konfigurierten Proxy testen.
            IWebProxy proxy = null;
            try
            {
                proxy = Proxy;
                // Each test in this method is limited to 5000 ms.
                if (proxy != null && TalraDorConnectionTest.TestConnectionWithProxyAndTimeout(proxy, out errortxt, 5000))
                {
                    foundProxy = proxy;
                    return true;
                }
            }
            catch (Exception)
            {
                // Dann weiter interessiert uns nicht, wird aber in der TalraDorConnection Klasse oben gemacht.
            }

            // Testet eine Verbindung ohne Proxy
            if (TalraDorConnectionTest.TestConnectionWithoutProxyAndTimeout(5000))
            {
                // true with a null proxy means a direct connection works.
                foundProxy = null;
                return true;
            }

            // Dann den SystemProxy versuchen. Hier nicht den WebRequest.DefaultProxy verwenden. Denn wir haben den auf unseren Proxy gesetzet und das wäre dann wieder das Selbe.
            try
            {
                // Read from the Windows settings rather than WebRequest.DefaultWebProxy, which
                // SetAsDefaultProxy may already have set to the proxy tested above.
                proxy = WebRequest.GetSystemWebProxy();
                if (proxy != null && TalraDorConnectionTest.TestConnectionWithProxyAndTimeout(proxy, out errortxt, 5000))
                {
                    foundProxy = proxy;
                    return true;
                }
            }
            catch (Exception)
            {
                // Interessiert uns auch nicht
            }
            // false means none of the three routes reached the test page.
            foundProxy = null;
            return false;
        }
    }
}
