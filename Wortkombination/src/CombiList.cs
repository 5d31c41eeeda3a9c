/*
 * Holds word combinations, each a prefix with three postfixes, in a data table and keeps them in a
 * per-user binary file. FromFile first makes sure the user file exists; on first use,
 * CreateUserFile copies the base file from the current national game data folder, resets it and
 * saves it. FromFile then deserializes the user file, falling back to an empty list. The Prefix
 * and Postfix properties read the current row, and Test checks input against its prefix.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Helper;


namespace DordeNo.Wortkombination
{
    [Serializable] public class CombiList : CsGameAdmin
    {

        //
        // constructor.
        //

        public CombiList()
        {
            // allow one table here for now...
            Table = new CsDataTable( "WordCombi" );
            Table.Columns.Add( "Prefix" );
            Table.Columns.Add( "Postfix1" );
            Table.Columns.Add( "Postfix2" );
            Table.Columns.Add( "Postfix3" );

            CreateCommonColumns();
                       
            // called again on FromFile() because it get overwritten.
            Init();
        }


        //
        // public methods.
        //

        public bool Test( string Input )
        {
            // The input is checked against the current row's prefix only; the three postfixes play
            // no part in the comparison.
            return CsTolerantStringCompare.IsEqual( Input, Prefix, false );
        }


        //
        // public statics.
        //

        public static CombiList FromFile()
        {
            CreateUserFile();
            string file = UserAdminFile;
            // prepare loaded item...
            CombiList loaded = FmBinarySerializer.Deserialize( file ) as CombiList;
            // The as cast gives null when deserialization returns something other than a
            // CombiList, so an empty list is used instead.
            if( loaded == null ) loaded = new CombiList();
            loaded.LoadedPath = file;
            loaded.Init();
            return loaded;
        }


        /// <summary>
        /// Copy base data file to user path.
        /// </summary>
        public static bool CreateUserFile()
        {
            if( File.Exists( UserAdminFile ) ) return true;
            if( !CopyUserFile( AdminFile, UserAdminFile ) ) return false;
            // FromFile calls back into this method, which now returns true at once because the
            // copy exists, so the recursion stops after one step.
            CombiList newList = FromFile();
            newList.Reset();
            newList.ToFile();
            return true;
        }


        //
        // public statics.
        //

        public static string AdminFileBaseName
        {
            get { return "Combinations"; }
        }


        public static string AdminFile
        {
            get
            {
                return Path.Combine( FmGamePath.GetCurrentNationalGameData( typeof( CombiList ) ) ,AdminFileBaseName );
            }
        }


        public static string UserAdminFile
        {
            get
            {
                return Path.Combine( FmGamePath.CurrentUserGameData, AdminFileBaseName );
            }
        }

        //
        // properties.
        //

        public string Prefix
        {
            // The as cast yields null whenever the cell holds anything but a string, so an empty
            // cell reads as null here and in the three postfix properties.
            get { return ActRow[ "Prefix" ] as string; }
        }


        public string Postfix1
        {
            get { return ActRow[ "Postfix1" ] as string; }
        }


        public string Postfix2
        {
            get { return ActRow[ "Postfix2" ] as string; }
        }


        public string Postfix3
        {
            get { return ActRow[ "Postfix3" ] as string; }
        }

    }
}
