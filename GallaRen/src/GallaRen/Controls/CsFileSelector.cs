/*
 * Picks one random file from a directory, optionally filtered by a search pattern, and falls back
 * to a second directory when the first is missing, empty or fails; null means no file throughout.
 */
using System;
using LorroMex.Helper;


namespace GallaRen.Controls
{
	/// <summary>
	/// Zusammenfassung für CsFileSelector.
	/// </summary>
	public class CsFileSelector
	{

		public static string GetFile(string preferablePath, string alternativePath, string pattern)
		{
			// Only a null result triggers the fallback, and that is what every failure in the
			// two-argument overload returns.
			string selectedFile = GetFile(preferablePath, pattern);
			if (selectedFile == null)
				selectedFile = GetFile(alternativePath, pattern);

			return selectedFile;
		}

		public static string GetFile(string path, string pattern)
		{
			try
			{
				if (!System.IO.Directory.Exists(path))
					return null;

				string[] files; 
				if(pattern == null)
					files = System.IO.Directory.GetFiles(path); 
				else
					files = System.IO.Directory.GetFiles(path, pattern); 

				if (files.GetLength(0) == 0)
					return null;

				string filename = new String(files[FmRandom.rnd.Next(0, files.GetLength(0))].ToCharArray());

				return filename;
			}
			catch (Exception e)
			{
				FmExceptionHandling.LogException(e, "Fehler bei der Dateiermittlung in " + path);
				return null;
			}

		}


		public static string GetFile(string path)
		{
			return GetFile(path, null);
		}
	}
}
