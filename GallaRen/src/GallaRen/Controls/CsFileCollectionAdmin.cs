/*
 * Groups the files of a directory into containers by a shared name prefix, so that several files
 * count as variants of one item, and draws random items from them. ReadFileNames fills
 * FileCollection with one CsFileContainer per base name and puts the file paths into its Versions.
 * GetRandomFile picks whole containers, either freely or without repetition through the private
 * FetchCollection pool. A container's own GetRandomFile then picks one variant. PrüfeVarianten
 * reports base names that have only a single file.
 */
using System;
using System.Collections;
using System.IO;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Summary description for CsFileCollectionAdmin.
	/// </summary>
	/// 
	public class CsFileContainer
	{
		public string BaseName;

		public ArrayList Versions = new ArrayList();

		public string FirstFile
		{
			get
			{
				if (Versions.Count != 0)
					return (string)Versions[0];
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns an empty string when there are no versions. With ignoreFirst and at least two
		/// versions, index 0 is left out of the draw.
		/// </summary>
		public string GetRandomFile(bool ignoreFirst)
		{
			int MaxFiles = Versions.Count;
			int MinFiles = 0;

			if (MaxFiles == 0)
				return string.Empty;

			if (MaxFiles > 1 && ignoreFirst)
				MinFiles = 1;

			for (int i = 0; i < 10; i++)
			{
				FmRandom.rnd.Next(100);
			}
			return (string)Versions[FmRandom.rnd.Next(MinFiles, MaxFiles)];
		}
	}

	public class CsFileCollectionAdmin
	{
		public ArrayList FileCollection = new ArrayList();
		private string lastUsedDirectory = "";
		public string LastUsedDirectory
		{
			get
			{
				return lastUsedDirectory;
			}
		}

		private readonly ArrayList FetchCollection = new ArrayList();
		public int NumFiles
		{
			get
			{
				int Modicolor = 0;
				foreach (CsFileContainer FileCon in FileCollection)
				{
					Modicolor += FileCon.Versions.Count;
				}
				return Modicolor;
			}
		}
		
		public CsFileContainer GetRandomFile(bool DuplicatesAllowed)
		{
			CsFileContainer FileCon = null;

			// Refills the no-repeat pool with every container once it is used up. With
			// DuplicatesAllowed false, each container is returned once per round before any
			// repeats.
			if (FetchCollection.Count == 0)
				FetchCollection.AddRange(FileCollection);

			for (int i = 0; i < 10; i++)
			{
				FmRandom.rnd.Next(100);
			}

			if (DuplicatesAllowed)
				FileCon = (CsFileContainer)FileCollection[FmRandom.rnd.Next(FileCollection.Count)];
			else
			{
				FileCon = (CsFileContainer)FetchCollection[FmRandom.rnd.Next(FetchCollection.Count)];
				FetchCollection.Remove(FileCon);
			}
			return FileCon;
		}

		public bool ReadFileNames(string Dir, string SearchPattern, bool Reset)
		{
			try
			{
				lastUsedDirectory = Dir;
				if (Reset)
					FileCollection.Clear();
				// Clearing the pool here makes the next no-repeat draw start a fresh round over
				// the new contents.
				FetchCollection.Clear();

				string[] files = Directory.GetFiles(Dir, SearchPattern);

				// With Reset set, FileCollection has already been emptied when an empty directory
				// makes this return false.
				if (files.GetLength(0) == 0)
					return false;

				CsFileContainer FileCon = null;
				foreach (string NextFile in files)
				{
					// The base name is the file name without extension up to the first '-',
					// uppercased, so "Haus-2.png" and "haus.jpg" both land in the container
					// "HAUS".
					string FileName = Path.GetFileNameWithoutExtension(NextFile).Split('-')[0].ToUpper();
					FileCon = FindFileContainer(FileName);
					if (FileCon == null)
					{
						FileCon = new CsFileContainer();
						FileCollection.Add(FileCon);
						FileCon.BaseName = FileName;
					}
					FileCon.Versions.Add(NextFile);
				}
				return true;

			}
			catch (Exception e)
			{
				FmExceptionHandling.LogException(e, "Fehler beim Einlesen der Dateien in " + Dir);
				return false;
			}

		}

		private CsFileContainer FindFileContainer(string BaseName)
		{
			foreach (CsFileContainer FileCon in FileCollection)
				if (FileCon.BaseName == BaseName)
					return FileCon;
			return null;
		}
		public bool PrüfeVarianten()
		{
			bool Everything_Ok = true;
			foreach (CsFileContainer FileCon in FileCollection)
			{
				// Logs each container that holds a single file and returns false. The loop keeps
				// going, so all such containers are logged.
				if (FileCon.Versions.Count == 1)
				{
					FmLogging.Write(string.Format("Zu '{0}' existieren keine Varianten!", FileCon.Versions[0].ToString()));
					Everything_Ok = false;
				}
			}
			return Everything_Ok;

		}

	}
}
