/*
 * Validates e-mail addresses by pattern and, when a connection is available, by a DNS lookup of
 * their domain; OnlineCred holds string constants.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace TalraDor
{
	public class CsMailAdressValidater
	{
		public static bool Validate( string adress )
		{
			// The local part allows letters, digits, underscore, hyphen and dot. The domain is
			// either dotted labels ending in a two- to four-letter suffix or a bracketed four-part
			// number.
			return Regex.IsMatch(adress, @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
		}

		public static bool ValidateWithDomainDnsLookup( string adress )
		{
			bool rc = Validate(adress);
			// Without a connection, only the pattern result is returned.
			if( !rc || !TalraDorConnectionTest.HasConnection() )
			{
				return rc;
			}
			return ValidateDomain(adress);
		}

		public static bool ValidateDomain( string adress )
		{
			string domain = GetDomain(adress);
			if( domain == null )
			{
				return false;
			}
			return TalraDorConnectionTest.CheckDomain(domain);
		}

		public static string GetDomain( string adress )
		{
			string[] parts = adress.Split('@');
			// No @ or more than one gives null, which ValidateDomain turns into false.
			return parts.Length == 2 ? parts[1] : null;
		}

		public static string PrepareEMailAdress( string adress )
		{
			return adress.Trim();
		}
	}

	internal class OnlineCred
	{
		internal const string UploadUrl = "http://www.lorromex.example/fm2error/uploadOnly.php";
		internal const string ErrorEmailUrl = "http://www.lorromex.example/fm2error/upload.php";
		internal const string SyncPreAccessUrl = "http://www.lorromex.example/fm2error/Empty.php";
		internal const string UploadUser = "<upload-user>";
		internal const string Uploadpwd = "<upload-password>";

		public OnlineCred()
		{
							
		}
	}
}
