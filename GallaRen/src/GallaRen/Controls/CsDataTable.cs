/*
 * A DataTable subclass with helpers to add a column with a default value, to search a string
 * column, and to read and write the rows as semicolon-separated UTF-16 text. Files are opened
 * through FileIO.RepeatOnIoException. Import and export log any exception with
 * FmExceptionHandling.LogException and return false instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using GallaRen.Data;
using LorroMex.Helper;

namespace GallaRen.Controls
{
    /// <summary>
    /// Enhanced DataTable.
    /// </summary>
	[Serializable]
	public class CsDataTable : DataTable
	{
		/// <summary>
		/// Sets the table name; the parameterless constructor leaves it empty, and the protected
		/// one restores the table during deserialization.
		/// </summary>
		public CsDataTable(string Name) : base(Name) 
        {
        }
		//*********************************
		public CsDataTable() : base() 
        {
		}
        //*********************************
        protected CsDataTable(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }
        //*********************************
		public void AddColumn(string ColName, System.Type ColType, object DefaultValue) 
        {
			// The default value applies to rows created after the column is added.
			DataColumn cDate = new DataColumn(ColName, ColType); 
            cDate.DefaultValue = DefaultValue;
			Columns.Add(cDate);
		}
		//*********************************
		public bool Contains(string ColName, string Obj) 
        {
			foreach(DataRow dr in Rows) 
            {
				// The column must hold strings: a DBNull or a non-string value makes the cast
				// throw. The comparison is exact and case-sensitive, and the search stops at the
				// first match.
				if((string)dr[ColName] == Obj) 
                {
					return true;
				}
			}
			return false;
		}
        //*********************************
		public virtual bool ImportFromExcel(string FilePath) 
        {
			try 
			{
				string Line;
				DataRow NewRow;
				string[] Args;
				
				// Existing rows are removed before the file is opened, so they are gone even when
				// opening or reading fails.
				Clear();

				StreamReader Reader = null;
                // UnicodeEncoding is UTF-16 little endian, the same encoding ExportToExcel writes.
                FileIO.RepeatOnIoException(() => Reader = new StreamReader(FilePath, new UnicodeEncoding()));
                try
                {

                while ((Line = Reader.ReadLine()) != null) 
                {					
					Args = Line.Split(';');
					
					NewRow = this.NewRow();
					// One field is read per table column. Extra fields on a line are ignored. A
					// line with fewer fields than columns, such as "a;b" for three columns,
					// throws; rows added before that line are kept and the method returns false.
					for (int i=0; i<NewRow.ItemArray.GetLength(0); i++) 
                    {
						// The string is stored in the row, which converts it to the column's type;
						// a value that cannot be converted throws.
						NewRow[i] = Args[i];
					}
					Rows.Add(NewRow);
				}
                }
                finally
                {
                    if (Reader != null)
                    {
                        Reader.Close();
                    }
                }
				return true;
			}
			catch(System.Exception e) 
            {
                FmExceptionHandling.LogException(e, "Fehler beim Datenimport");
				return false;
			}
		}
		//*********************************
        public virtual bool ExportToExcel(string FilePath)
        {
            try
            {
                StreamWriter Writer = null;
                // false means an existing file is overwritten, not appended to.
                FileIO.RepeatOnIoException(() => Writer = new StreamWriter(FilePath, false, new UnicodeEncoding()));

                foreach (DataRow DR in Rows)
                {
                    for (int j = 0; j < DR.ItemArray.GetLength(0); j++)
                    {
                        // Each value is written with its string form, unquoted, and fields are
                        // separated by ';' with none after the last.
                        Writer.Write(DR[j]);
                        if (j < DR.ItemArray.GetLength(0) - 1)
                        {
                            Writer.Write(";");
                        }
                    }
                    Writer.WriteLine("");
                }
                // Closing flushes the buffered text to the file.
                Writer.Close();
                return true;
            }
            catch (System.Exception e)
            {
                FmExceptionHandling.LogException(e, "Fehler beim Datenexport");
                return false;
            }
        }
        //*********************************
    }
}
