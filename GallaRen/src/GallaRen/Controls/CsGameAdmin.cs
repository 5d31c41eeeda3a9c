/*
 * Keeps practice statistics per item in a CsDataTable, picks the next item at random and times how
 * long it takes. Only the table is serialized, so after loading Init must run before
 * StartTimeMeasure to rebuild the view and the clock. Next must set ActRow before the typed
 * properties are used, since they read and write columns of that row. StopTimeMeasure updates the
 * row's statistics and writes the whole object back to LoadedPath.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Zusammenfassung für CsGameAdmin.
	/// </summary>
	[Serializable]
	public class CsGameAdmin
	{
		private CsDataTable table;
		[NonSerialized]
		private DataView unsolvedView;
		[NonSerialized]
		private string loadedPath;

		
		[NonSerialized]
		private CsStoppuhr clock;
		[NonSerialized]
		private DataRow actRow;

		public CsDataTable Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;
			}
		}

		public DataView UnsolvedView
		{
			get
			{
				return unsolvedView;
			}
		}

		
		public string LoadedPath
		{
			get
			{
				return loadedPath;
			}
			set
			{
				loadedPath = value;
			}
		}

		
		public CsStoppuhr Clock
		{
			get
			{
				return clock;
			}

		}

		public DataRow ActRow
		{
			get
			{
				return actRow;
			}
			set
			{
				actRow = value;
			}
		}


		/// <summary>
		/// Each of these properties unboxes the column value directly, so the column must hold a
		/// value of the matching type, as set up by CreateCommonColumns.
		/// </summary>
		public int SolutionTime
		{
			get
			{
				return (int)ActRow["SolutionTime"];
			}
			set
			{
				ActRow["SolutionTime"] = value;
			}
		}

		public int NumSolutions
		{
			get
			{
				return (int)ActRow["NumSolutions"];
			}
			set
			{
				ActRow["NumSolutions"] = value;
			}
		}

		public int NumCancel
		{
			get
			{
				return (int)ActRow["NumCancel"];
			}
			set
			{
				ActRow["NumCancel"] = value;
			}
		}

		public int Level
		{
			get
			{
				return (int)ActRow["Level"];
			}
			set
			{
				ActRow["Level"] = value;
			}
		}

		public bool Solved
		{
			get
			{
				return (bool)ActRow["Solved"];
			}
			set
			{
				ActRow["Solved"] = value;
			}
		}

		public int MaxTime
		{
			get
			{
				return (int)ActRow["MaxTime"];
			}
			set
			{
				ActRow["MaxTime"] = value;
			}
		}

		public int MinTime
		{
			get
			{
				return (int)ActRow["MinTime"];
			}
			set
			{
				ActRow["MinTime"] = value;
			}
		}

		public int AverageTime
		{
			get
			{
				return (int)ActRow["AverageTime"];
			}
			set
			{
				ActRow["AverageTime"] = value;
			}
		}

		public int NumAverage
		{
			get
			{
				return (int)ActRow["NumAverage"];
			}
			set
			{
				ActRow["NumAverage"] = value;
			}
		}

		public int LastTime
		{
			get
			{
				return (int)ActRow["LastTime"];
			}
			set
			{
				ActRow["LastTime"] = value;
			}
		}

		public virtual void Init()
		{
			CreateView();
			clock = new CsStoppuhr();
		}
		
		/// <summary>
		/// Marks every row unsolved; Next and ImportFromExcel use this to start over.
		/// </summary>
		public void Reset()
		{
			foreach (DataRow Row in Table.Rows)
				Row["Solved"] = false;
		}

		public virtual void CreateCommonColumns()
		{
			Table.Columns.Add("SolutionTime", typeof(int));
			Table.Columns.Add("NumSolutions", typeof(int));
			Table.Columns.Add("NumCancel", typeof(int));
			Table.Columns.Add("Level", typeof(int));
			Table.Columns.Add("Solved", typeof(bool));
			Table.Columns.Add("MaxTime", typeof(int));
			Table.Columns.Add("MinTime", typeof(int));
			Table.Columns.Add("AverageTime", typeof(int));
			Table.Columns.Add("NumAverage", typeof(int));
			Table.Columns.Add("LastTime", typeof(int));
		}

		public virtual void Next(int MaxLevel)
		{
			// Sets the filter on the table's DefaultView, which anything else using that view
			// shares. Only unsolved rows with Level up to MaxLevel remain.
			Table.DefaultView.RowFilter = "(Solved = 'false' ) and (Level <= '"+MaxLevel.ToString()+"')";
			if (Table.DefaultView.Count > 0)
			{
				ActRow = Table.DefaultView[FmRandom.rnd.Next(Table.DefaultView.Count)].Row;
			}
			else // alle Elemente gelöst
			{
				// When every matching row is solved, all rows are marked unsolved and the draw
				// repeats under the same filter.
				Reset();
				ActRow =  Table.DefaultView[FmRandom.rnd.Next(Table.DefaultView.Count)].Row;
			}
		}

		public bool ImportFromExcel(string FilePath)
		{
			if (Table.ImportFromExcel(FilePath))
			{
				Reset();
				return true;
			}
			else
				return false;
		}

		public bool ExportToExcel(string FilePath)
		{
			return Table.ExportToExcel(FilePath);
		}

		public bool ToFile()
		{
			return FmBinarySerializer.Serialize(LoadedPath, this);
		}
		
		/// <summary>
		/// An existing user file is kept as it is and counts as success. Only a missing one is
		/// copied from the admin file; a failed copy is logged, shown in a dialog and returns
		/// false.
		/// </summary>
		public static bool CopyUserFile(string AdminFile, string UserAdminFile)
		{
			if (System.IO.File.Exists(UserAdminFile))
				return true;
			else
			{
				try
				{
					System.IO.File.Copy(AdminFile, UserAdminFile, true);
				}
				catch (Exception e)
				{
					FmExceptionHandling.LogException(e, "Kann Datei \n'"+AdminFile+"'\n nicht nach \n'"+UserAdminFile+"'\n kopieren");
					CsMessageDlg.Show("Zugriffsfehler", "Die Übungsdaten konnten nicht für den aktuellen Anwender kopiert werden", e.Message);
					return false;
				}
				return true;
			}
		}
		public virtual void CreateView()
		{
			// This is a view of its own, separate from DefaultView, so the filter Next sets there
			// does not change it.
			unsolvedView = new DataView(Table);
			unsolvedView.RowFilter = "Solved='false'";
		}

		public void StartTimeMeasure()
		{
			Clock.Start();
		}

		public TimeSpan StopTimeMeasure(bool IsSolved)
		{
			Clock.Stop();
			if (ActRow != null &  IsSolved)
			{
				Solved = true;

				// Keeps a running average over all solutions: after 2 solutions averaging 30 s, a
				// new time of 45 s gives (2*30+45)/3 = 35. The sum is truncated to int before the
				// integer division.
				SolutionTime = (int)(NumSolutions * SolutionTime + Clock.ElapsedTime.TotalSeconds)/(NumSolutions + 1);
				NumSolutions += 1;
				LastTime = (int) Clock.ElapsedTime.TotalSeconds;
				// A MinTime of 0 is treated as not yet set, so the first solution always sets it.
				if (Clock.ElapsedTime.TotalSeconds < MinTime || MinTime == 0)
					MinTime = (int)Clock.ElapsedTime.TotalSeconds;
				if (Clock.ElapsedTime.TotalSeconds > MaxTime)
					MaxTime = (int)Clock.ElapsedTime.TotalSeconds;
			}
			// The object is saved whether or not the item was solved.
			ToFile();
			return Clock.ElapsedTime;
		}

	}
}
