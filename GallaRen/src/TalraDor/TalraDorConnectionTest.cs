/*
 * Checks whether the internet can be reached, either directly or through a proxy.
 * TalraDorConnectionTest holds static probes: the direct check resolves a fixed host and opens a
 * TCP connection to port 80, and the proxy checks send an HTTP GET request through a given proxy.
 * The timeout variants wrap these probes in FmMultithreading.RunWithTimeout. HasConnection keeps
 * the proxy result for twenty seconds in shared static fields. TalraDorConnectionTestGui runs the
 * proxy check behind a hint form and reports the outcome in a message dialog.
 */
using System;
using System.Net;
using System.Net.Sockets;
using LorroMex.Helper;

namespace TalraDor
{
    public class TalraDorConnectionTestGui
    {
		public static bool ReportConnectionState()
        {
            return ReportConnectionState(CsProxyConfig.Data);
        }

		/// <summary>
		/// The outcome comes back through rc and errorText, which the delegate assigns while the
		/// hint form is shown.
		/// </summary>
		public static bool ReportConnectionState(CsProxyConfig config)
        {
            string errorText = string.Empty;
            bool rc = false;

        	GallaRen.Controls.CsActionHintForm.Run(500, 3000, false, "Internetverbindung wird geprüft...", delegate()
                                                                         {
                                                                             rc = TalraDorConnectionTest.TestConnectionWithProxy(config, out errorText);
                                                                         });
            if (rc)
            {
                GallaRen.Controls.CsMessageDlg.Show("Verbindungstest", "Die Internet-Verbindung wurde erfolgreich hergestellt.");
                return true;
            }

            // errorText adds the exception message from the failed request as detail.
            GallaRen.Controls.CsMessageDlg.Show("Verbindungstest", "Die Internet-Verbindung konnte nicht hergestellt werden!\n\nSind Ihre Einstellungen korrekt?", errorText);
            return false;
        }
    }

    public class TalraDorConnectionTest
    {
        /// <summary>
        /// Minimum age of a cached proxy result before HasConnection runs a new test.
        /// </summary>
        private static TimeSpan minRequestDistance = new TimeSpan(0, 0, 20);
        private static bool alreadyTested;
        private static bool lastResult;
        private static DateTime lastTest;

        /// <summary>
        /// Without a configured proxy, the direct test runs on every call and nothing is cached.
        /// With a proxy, a result younger than twenty seconds is reused: a test at second 0 is
        /// reused for a call at second 15 and replaced by a new test at second 25.
        /// </summary>
        public static bool HasConnection()
        {
            if (!CsProxyConfig.Data.UseProxy)
            {
                return TestConnectionWithoutProxy();
            }

            bool rc;
	        if (NewTestRequired())
	        {
                rc = TestConnectionWithProxy();
		        alreadyTested = true;
		        lastResult = rc;
                lastTest = DateTime.Now;
	        }
	        else
	        {
		        rc = lastResult;
	        }
            return rc;
        }

        private static bool NewTestRequired()
        {
            if (!alreadyTested)
            {
                return true;
            }
            // Because the comparison is strict, a result exactly twenty seconds old is still
            // reused.
            return DateTime.Now - lastTest > minRequestDistance;
        }

        /// <summary>
        /// Führt den Test auf eine Maximale Zeit begrenzt durch.
        /// </summary>
        /// <param name="timeoutMs"></param>
        public static bool TestConnectionWithoutProxyAndTimeout(int timeoutMs)
        {
            bool rc = false;
            // rc starts false, so if the delegate has not assigned it when RunWithTimeout returns,
            // the timeout counts as no connection.
            FmMultithreading.RunWithTimeout(delegate
                              {
                                  rc = TestConnectionWithoutProxy();
                              }, timeoutMs, "TestWebConnection");
            return rc;
        }

        /// <summary>
        /// Testet eine Internetverbindung ohne Proxy
        /// </summary>
        public static bool TestConnectionWithoutProxy()
        {
            try
            {
                // The DNS lookup and the TCP connect both throw on failure, and any exception
                // becomes false. A successful connection is closed at once.
                System.Net.Dns.GetHostEntry("www.lorromex.example");
                using (TcpClient client = new TcpClient("www.lorromex.example", 80))
                {
                    client.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Testet eine Internetverbindung über den angegebenen Proxy. Gibt true zurück wenn Verbindung möglich.
        /// </summary>
        public static bool TestConnectionWithProxy()
        {
		    string errorText;
            return TestConnectionWithProxy(CsProxyConfig.Data, out errorText);
        }

        /// <summary>
        /// Testet eine Internetverbindung über den angegebenen Proxy. Gibt true zurück wenn Verbindung möglich.
        /// </summary>
        public static bool TestConnectionWithProxy(CsProxyConfig config, out string errorText)
        {
            try
            {
                // GetProxyFromProxyConfig returns null when the config uses no proxy, so this path
                // then tests a plain HTTP request. Errors while building the proxy are reported
                // through errorText.
                return TestConnectionWithProxy(CsProxy.GetProxyFromProxyConfig(config), out errorText);
            }
            catch (Exception e)
            {
                errorText = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Testet eine Internetverbindung über den angegebenen Proxy. Gibt false zurück wenn Verbindung Timeout vor beendigung.
        /// </summary>
        public static bool TestConnectionWithProxyAndTimeout(IWebProxy proxy, out string errorText, int timeoutMs)
        {
            bool rc = false;
            string internalErrorText = null;
            FmMultithreading.RunWithTimeout(delegate
                              {
                                  rc = TestConnectionWithProxy(proxy, out internalErrorText);
                              }, timeoutMs, "TestWebConnection");
            // If the delegate has not assigned internalErrorText by this point, errorText is null
            // rather than empty.
            errorText = internalErrorText;
            return rc;
        }

        /// <summary>
        /// Testet eine Internetverbindung über den angegebenen Proxy. Gibt true zurück wenn Verbindung möglich.
        /// </summary>
        public static bool TestConnectionWithProxy(IWebProxy proxy, out string errorText)
        {
            errorText = string.Empty;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri("http://www.lorromex.example/connectionTest/checkConnection.htm"));
            try
            {
                req.Proxy = proxy;
                // The 5000 ms request timeout applies even without the outer wrapper. Only whether
                // a response arrives matters, so it is closed unread, and a WebException for an
                // error status yields false with its message.
                req.Timeout = 5000;
                req.GetResponse().Close();
                req = null;
                return true;
            }
            catch (Exception e)
            {
                req = null;
                errorText = e.Message;
                return false;
            }

        }

        /// <summary>
        /// Prüft ob für die Domäne ein DNS-Eintrag existiert und eine IP-Adresse vergeben ist.
        /// </summary>
        public static bool CheckDomain(string domain)
        {
            if (CsProxyConfig.Data.UseProxy)
            {
                //  bei Proxy lokale DNS-Prüfung nicht sinnvoll
                return true;
            }
            try
            {
                // A resolved entry counts only if it has at least one address; lookup failures
                // return false.
                IPHostEntry entry = System.Net.Dns.GetHostEntry(domain);
                return entry != null && entry.AddressList.Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
