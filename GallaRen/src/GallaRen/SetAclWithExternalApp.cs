/*
 * Starts an external tool from the install temp folder to set an access entry on a path; launch
 * errors are logged and yield false.
 */
using System;
using System.IO;
using System.Diagnostics;
using LorroMex.Helper;

namespace GallaRen
{
	public class SetAclWithExternalApp
	{
		public static string CommandFile = "SetACL.exe";

		public static bool Run(string fileSystemPath)
		{
			ProcessStartInfo startInfo = null;

			// Strips trailing backslashes and quotes so the path quotes cleanly, e.g. C:\Data\
			// becomes C:\Data.
			fileSystemPath = fileSystemPath.TrimEnd('\\').Replace("\"", string.Empty);

			try
			{
				if (Environment.OSVersion.Version.Major >= 5)
				{
					startInfo = new ProcessStartInfo();
					startInfo.FileName = Path.Combine(FmInstPath.InstallTmpPath, SetAclWithExternalApp.CommandFile);
					startInfo.Arguments = string.Format(@"-on ""{0}"" -ot file -actn ace -ace ""n:Jeder;p:full""", fileSystemPath);
					startInfo.WindowStyle = ProcessWindowStyle.Hidden;
					// Not awaited: true means the process started, not that it succeeded.
					Process.Start(startInfo);
				}

				return true;
			}
			catch (Exception ex)
			{
				FmExceptionHandling.LogException(ex, "SetACL  : Kann Berechtigung nicht setzen" + "\n" + 
														"Kommando: " + startInfo.FileName + " " + startInfo.Arguments + "\n" +
														"Pfad    : " + fileSystemPath);
				return false;
			}
		}
	}
}
