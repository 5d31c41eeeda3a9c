using System;
using System.Runtime.InteropServices;	// Für DLLImport

namespace GallaRen
{
    //============================================================= CdRom
    // Prüft die Laufwerke auf CD-Laufwerke... 

    public class CdRom
    {
        //==================================================== DriveType
        public enum EsDriveTypes : int 
        {
            unknown = 0,
            CDRom = 5,
            Fixed = 3,
            RamDisk = 6,
            Remote = 4,
            Removable = 2,
        }

        /// <summary>
        /// The numbers in EsDriveTypes match the GetDriveType return codes; 1 has no member and
        /// maps to unknown.
        /// </summary>
        [ DllImport( "kernel32.dll", SetLastError = false ) ]
        private static extern int GetDriveType( string nDrive );
        
        //=================================================  GetDrives
        // liefert die Laufwerke als Array vom Typ string zurück
        public static string[] GetDrives()
        {
            return Environment.GetLogicalDrives();
        }
        
        //===========================================  GetCdRomDrives
        // liefert die Laufwerksnamen (z.B. C:\)
        // die vom Typ CDRom sind
        public static System.Collections.ArrayList GetCdRomDrives()
        {
            string[] drives = Environment.GetLogicalDrives();

            System.Collections.ArrayList cdRomDrives = new System.Collections.ArrayList();
            foreach( string s in drives )
            {
                if( GetType( s ) == EsDriveTypes.CDRom )
                {
                    cdRomDrives.Add( s );
                }
            }
            return cdRomDrives;
        }

        //============================  GetType
        // liefert den internen Typ zurück
        public static EsDriveTypes GetType( string Drive )
        {
            // Any return value without a member in EsDriveTypes becomes unknown.
            int nRes = (int) new System.IO.DriveInfo( Drive ).DriveType;
            
            Array values = Enum.GetValues( typeof( EsDriveTypes ) );
            for( int i = 0; i <= values.GetUpperBound(0); i++ )
            {
                if( (int)values.GetValue( i ) == nRes )
                {
                    return (EsDriveTypes) values.GetValue( i );
                }
            }
            return EsDriveTypes.unknown;
        }

	    //============================================  PathIncludesCDDrive
	    // prüft ob die Laufwerkszuordnung im Pfad enthalten ist
	    // z.B. A:\PfadDrinnen enthält A:
	    public static bool PathIncludesCDDrive( string Path )
	    {
		    System.Collections.ArrayList drives = GetCdRomDrives();

		    foreach( string drive in drives )
		    {
			    // The comparison ignores case. The drive names carry a trailing backslash, so a
			    // path needs that backslash to match.
			    if( Path.ToUpper().StartsWith( drive.ToUpper() ) )
			    {
				    return true;
			    }
		    }
		    return false;
	    }

	    //============================================  FileIsOnCd
	    public static bool FileIsOnCd( string Path )
	    {
		    System.Collections.ArrayList drives = GetCdRomDrives();

		    // A single leading backslash is removed because drive names already end with one; "\x"
		    // on drive "D:\" gives "D:\x".
		    if( Path.StartsWith( "\\" ) ) 
		    {
			    Path = Path.Substring( 1 );
		    }

            foreach (string drive in drives)
            {
                // wenn der Pfad in Laufwerk xx existiert wird die Met beendet.
                if (System.IO.File.Exists(drive + Path))
                {
                    return true;
                }
            }

            return false;
	    }

	    //============================================  FindCD
	    public static string FindCD( string Path )
        {
            // The first CD drive that contains the file wins; null means no CD drive has it.
            System.Collections.ArrayList drives = GetCdRomDrives();

            if (Path.StartsWith("\\"))
            {
                Path = Path.Substring(1);
            }

            foreach (string drive in drives)
            {
                // wenn der Pfad in Laufwerk xx existiert wird die Met beendet.
                if (System.IO.File.Exists(drive + Path))
                {
                    return drive;
                }
            }
            return null;
        }
    }
}
