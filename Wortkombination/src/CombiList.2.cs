/*
 * Builds word puzzles from a text file. _fill cuts each usable line into two overlapping fragments
 * and keeps them in two lists. Next draws a hidden prefix from the second list and searches the
 * first list for entries that end in the prefix's first letter. CombinePostfix then picks the
 * three visible parts placed around the prefix. Test compares a guess with the prefix, and the
 * Zeit region times play with a strict start/stop alternation.
 */
using System;
using System.Collections;

using GallaRen;
using GallaRen.Data;

namespace DordeNo.Wortkombination
{
	public class CombiList
	{		
		/// <summary>
		/// _fill adds one entry per usable line to both lists, so the two lists start equally long.
		/// </summary>
		private ArrayList _listPostfix1 = new ArrayList();
		private ArrayList _listPostfix2 = new ArrayList();

		private string _Prefix;
		public string Prefix
		{
			get { return( _Prefix ); }
		}

		private string _Postfix1;
		public string Postfix1
		{
			get { return( _Postfix1 ); }
		}

		private string _Postfix2;
		public string Postfix2
		{
			get { return( _Postfix2 ); }
		}

		private string _Postfix3;
		public string Postfix3
		{
			get { return( _Postfix3 ); }
		}

        #region Zeit
        private TimeSpan _tmAdd = new TimeSpan(0);
        private TimeSpan _tmLast;
        private bool _bTmStarted = false;

        public void StartTimeMeasure()
        {
            if( _bTmStarted )
                throw new Exception("Combilist error:TimeMeasure is allready started.");

            _bTmStarted = true;

            _tmLast = System.DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Subtracts the stored time of day from the current one and adds the interval to _tmAdd
        /// when AddPause is true. The value returned is the accumulated total, not the single
        /// interval. Throws unless StartTimeMeasure ran since the last stop.
        /// </summary>
        public TimeSpan StopTimeMeasure(bool AddPause)
        {
            if(!_bTmStarted)
                throw new Exception("Combilist error:TimeMeasure is not started.");
            
            System.DateTime dt = System.DateTime.Now;
            TimeSpan tm = dt.TimeOfDay;
            TimeSpan result = new TimeSpan( tm.Ticks - _tmLast.Ticks );

            if( AddPause )
            	_tmAdd += result;
            
            _bTmStarted = false;

            return( _tmAdd );
        }
        #endregion

		private void CombinePostfix()
		{
			int Index;

			Index = CsRandom.Next(0, _listPostfix1.Count - 1);          
			_Postfix1 = (string)_listPostfix1[Index];

			Index = CsRandom.Next(0, _listPostfix2.Count - 1);
			_Postfix3 = (string)_listPostfix2[Index];
					
			// Joins the last letter of Postfix1, the prefix and the first letter of Postfix3; for
			// example "bcd", "xy" and "cde" give "dxyc".
			_Postfix2 = _Postfix1[ _Postfix1.Length - 1 ].ToString() + _Prefix + _Postfix3[ 0 ];
		}

		public void Next( int Timeout )
		{
			int Index;

			// zähle wie oft! wir es tatsächlich sind
			Index=0;
			// Index is also the search index. After the scan below it equals _listPostfix1.Count,
			// so without a match the loop repeats only while that list has fewer than 10 entries.
			while( Index < 10 )
			{			
				int SizeOfSearchArray = _listPostfix1.Count < _listPostfix2.Count ? _listPostfix1.Count : _listPostfix2.Count;

                Index = CsRandom.Next(0, SizeOfSearchArray-1);
				_Prefix =(string)_listPostfix2[Index];

				// Prefix muss länger als ein Zeichen sein
				while( _Prefix.Length < 2 ) {
					// Entries shorter than two characters are discarded for good, and the chosen
					// prefix is removed just below so later rounds cannot draw it again.
					_listPostfix2.RemoveAt( Index );
					Index = CsRandom.Next(0, _listPostfix2.Count - 1);
					_Prefix = (string)_listPostfix2[Index];
				}
				_listPostfix2.RemoveAt( Index );

				int before = _listPostfix1.Count;
				bool found = false;
				// suche nach gleich endendem prefix
				for( Index = 0; Index < _listPostfix1.Count; )
				{
					string Dummy=(string)_listPostfix1[Index];

					if( _Prefix[ 0 ] == Dummy[ Dummy.Length - 1 ] )
					{
						found = true;
						// Only a zero Timeout removes entries; any match ends the loop
						// through the break below.
						if( Timeout == 0 )
						{
							_listPostfix1.RemoveAt(Index );
						}
						else
							Index++;
					}
					else
						Index++;
				}

				// gefunden
				if( found || before != _listPostfix1.Count )
					break;
			}

			CombinePostfix();		
		}

        public bool Test(string PossibleSolution)
		{
			return( PossibleSolution == _Prefix );
		}

		public static CombiList FromFile( PathString ComboListFile )
        {
			CombiList result = new CombiList();
			result._fill( ComboListFile );
			return result;
		}
		
		public static CombiList FromFile()
		{
			PathString ps = CsConvert.ToFullPath( CsDirectory.Data( CsGames.Wortkombination ) + "\\Combinations.txt" );
			return FromFile( ps );
		}
		
		private void _fill( PathString ComboListFile )
		{					
			// Liste erzeugen
			string [] Lines = FmCsFile.GetLines( ComboListFile );

			// Listen fuellen
			foreach( string Current in Lines )
			{
				string WriteAfter = Current.Trim();

				// Kommentarzeilen ausschliessen
				if( WriteAfter.Length == 0 || WriteAfter[ 0 ] == '#' ) {
					continue;
				}

				// For the trimmed line "abcde" this leaves "bcde", which gives "bcd" for the first
				// list and "cde" for the second. The line needs at least two characters here or
				// the Substring calls throw.
				WriteAfter = WriteAfter.Substring( 1, WriteAfter.Length - 1 );

				_listPostfix1.Add( WriteAfter.Substring(0, WriteAfter.Length - 1 ) );

				_listPostfix2.Add( WriteAfter.Substring(1, WriteAfter.Length - 1 ) );
			}
		}
    }
}
