/*
 * Builds a name that identifies this computer. The terminal client name of the current session
 * wins when there is one. Otherwise the DNS host name is extended by the IP domain name into a
 * fully qualified name, and Environment.MachineName is the fallback when that lookup throws.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace LorroMex.FmServer
{
	internal class FmMachineName
	{
        public static string GetFullQualifiedDomainName()
        {
            try
            {
                string domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;

                string hostName = System.Net.Dns.GetHostName();
                // If the domain name is empty, EndsWith("") is true, so no trailing dot is
                // appended and the bare host name is returned.
                if (!hostName.EndsWith(domainName))
                    hostName = hostName + "." + domainName;

                return hostName;
            }
            catch
            { }

            return System.Environment.MachineName;
        }

        public static string GetComputerId()
        {
            string terminalComputerName = FmTerminalServerClient.GetClientName();
            string name = GetFullQualifiedDomainName();

            // Wenn es Terminal-Client-Name gibt, diesen nehmen.
            if (!string.IsNullOrEmpty(terminalComputerName))
                return terminalComputerName;

            return name;

        }
	}
}
