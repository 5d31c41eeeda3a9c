/*
 * Keeps the date of the last start in a file in binary-serialized form and checks that a date is
 * not in the future. GetLastDate and SaveActualDate each open the file with retries on I/O errors
 * and close it in a finally block. IsValidDate() combines GetLastDate with that future check.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using LorroMex.Helper;


//------------------------------------------------------------------------------------- CsMisc.Startup
namespace GallaRen
{
    [Serializable()]
    public class AppStartupDate
    {
        //----------------------------------------------------------------------------------- GetLastDate
        public static DateTime GetLastDate()
        {
            FileStream fileReadStream = null;
            try
            {
                // Any failure, including a missing file, returns today's date, which IsValidDate
                // accepts.
                FileIO.RepeatOnIoException(delegate
                {
                    fileReadStream = new FileStream(FmInstPath.FMStartupDateFile, FileMode.Open);
                });
                BinaryFormatter binaryDeserializer = new BinaryFormatter();
                // The binder admits only DateTime, so a file that holds any other type fails to
                // deserialize and ends in the catch block.
                binaryDeserializer.Binder = new SingleTypeBinder(typeof(DateTime));
                return (DateTime)binaryDeserializer.Deserialize(fileReadStream);
            }
            catch
            {
                return DateTime.Today;
            }
            finally
            {
                if (fileReadStream != null)
                {
                    fileReadStream.Close();
                }
            }
        }

        //----------------------------------------------------------------------------------IsValidDate
        public static bool IsValidDate(DateTime date)
        {
            // Today counts as valid and only a later date fails; for example, a stored date of
            // tomorrow returns false.
            if (date > DateTime.Today)
            {
                return false;
            }
            return true;
        }

        //----------------------------------------------------------------------------------IsValidDate
        public static bool IsValidDate()
        {
            if (GetLastDate() > DateTime.Today)
            {
                return false;
            }
            return true;
        }

        //-----------------------------------------------------------------------------SaveActualDate
        public static bool SaveActualDate()
        {
            FileStream fileWriteStream = null;
            try
            {
                DateTime actualDate = DateTime.Today;
                FileIO.RepeatOnIoException(delegate
                {
                    // Create truncates an existing file, so only the latest date is kept.
                    // DateTime.Today carries no time of day.
                    fileWriteStream = new FileStream(FmInstPath.FMStartupDateFile, FileMode.Create);
                });
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(fileWriteStream, actualDate);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (fileWriteStream != null)
                {
                    fileWriteStream.Close();
                }
            }
        }
    }
}
