/*
 * Picks a random file from one of several levels, each level being the file list of one directory,
 * with higher levels drawn more often. GetRandomFile maps a random number onto a level through
 * power-of-two ranges. That level's FileLevelAdmin then chooses the file.
 */
using System;
using System.Collections;
using System.IO;
using LorroMex;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Summary description for CsLevelFiles.
	/// </summary>
	/// 
	public class CsLevelFileCollection
	{
		public ArrayList LevelCollection = new ArrayList();
		/// <summary>
		/// Builds a text such as "3 + 5 = 8" from the file counts of the levels, in the order they
		/// were added.
		/// </summary>
		public string DateiAnzahlInDenLeveln
		{
			get
			{
				int Summe = 0;
				string Result =""; 
				foreach(FileLevelAdmin Level in LevelCollection)
				{
					if(Summe != 0)
						Result += " + ";
					Summe = Summe + Level.NumFiles;
					Result += Level.NumFiles.ToString();
				}
				Result = Result + " = " + Summe.ToString();
				return Result;
			}
		}

		public void AddLevel(int Level, string Dir)
		{
			FileLevelAdmin NewLevel = new FileLevelAdmin(Level, Dir);
			LevelCollection.Add(NewLevel);
		}

		public string GetRandomFile(int MinLevel, int MaxLevel, bool DuplicatesAllowed, out int SelectedLevel)
		{
			// Level L owns the values 2^L to 2^(L+1)-1. For levels 1 to 3 that is 2..3, 4..7 and
			// 8..15, so each level covers twice as many values as the one below it.
			int LeftBorderValue = LeftBorder(MinLevel);
			int RightBorderValue = RightBorder(MaxLevel) + 1;
			int Val =FmRandom.rnd.Next(LeftBorderValue, RightBorderValue);
			SelectedLevel = GetLevelFromVal(Val, MinLevel, MaxLevel);
			foreach (FileLevelAdmin Level in LevelCollection)
			{
				if (Level.Level == SelectedLevel)
					return Level.GetRandomFile(DuplicatesAllowed);
			}
			// Reached when the chosen level number was never added with AddLevel.
			throw new Exception("CsLevelFileCollection: Level " + SelectedLevel.ToString()+ " nicht gefunden!");
		}

		private int LeftBorder(int Level)
		{
			return (int) Math.Pow(2, Level);
		}

		private int RightBorder(int Level)
		{
			return ((int) Math.Pow(2, Level + 1)) - 1;
		}

		private int GetLevelFromVal(int Val, int MinLevel, int MaxLevel)
		{
			for (int Level = MinLevel ; Level <= MaxLevel ; Level++)
			{
				if (Val <= RightBorder(Level))
					return Level;
			}
			return MaxLevel;
		}

	}

	class FileLevelAdmin
	{
		public int Level;
		private string[] Files;
		private readonly ArrayList UnusedFiles;

		public int NumFiles
		{
			get
			{
				return Files.GetLength(0);
			}
		}

		/// <summary>
		/// The file list is read only once, here, so later changes in the directory are not seen.
		/// </summary>
		public FileLevelAdmin(int Level, string Dir)
		{
			Files = Directory.GetFiles(Dir);
			this.Level = Level;
			UnusedFiles = new ArrayList();
		}

		public string GetRandomFile(bool DuplicatesAllowed)
		{
			if (DuplicatesAllowed)
				return Files[FmRandom.rnd.Next(Files.GetLength(0))];
			else
			{
				// Without duplicates, files come from a pool that is refilled with the full list
				// once it is empty.
				if (UnusedFiles.Count == 0)
					UnusedFiles.AddRange(Files);
				string Result = (string)UnusedFiles[FmRandom.rnd.Next(UnusedFiles.Count)];
				UnusedFiles.Remove(Result);
				return Result;
			}
		}
	}
}
