using System;
using System.Net;

namespace TalraDor
{
    /// <summary>
    /// Dient zur Ermittlung und Aktivierung der Secure Socket Layer (SSL) und Transport Layer Security (TLS) Unterstützung für HTTPS.
    /// </summary>
    public class FmSslProtocolSupport
    {
        /// <summary>
        /// Set before any attempt, so Set runs once per process and a failed attempt is never
        /// retried.
        /// </summary>
        public static bool called = false;
        static bool tLS11_Suported;
        static bool tLS12_Suported;

        public static bool IsHttpsSuported
        {
            get
            {
                // Reading either property calls Set, so this getter also changes
                // ServicePointManager.SecurityProtocol.
                return TLS11_Suported || TLS12_Suported;
            }
        }

        public static bool TLS11_Suported
        {
            get
            {
                Set();
                return tLS11_Suported;
            }
        }

        public static bool TLS12_Suported
        {
            get
            {
                Set();
                return tLS12_Suported;
            }
        }

        
        /// <summary>
        /// Aktiviert die höchste verfügbare Secure Socket Layer (SSL) Stufe. Also TLS11 oder TLS12.
        /// </summary>
        public static void Set()
        {
            if(called)
            {
                return;
            }
            called = true;
            try
            {
                // ORing keeps the protocols already enabled. TLS 1.2 is attempted only if TLS 1.1
                // was accepted.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
                tLS11_Suported = true;
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                tLS12_Suported = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
