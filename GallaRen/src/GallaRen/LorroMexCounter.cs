/*
 * Keeps a start counter in two places. One copy is an integer property inside the second start
 * image, read and written through CsBitmapHelper under a fixed property id. The other is an int
 * serialized in binary form in the system counter file. Read returns the larger of the two and
 * never less than zero. Set writes the image first, then either deletes the system file for zero
 * or writes the value there, and returns only the image result. The Reset methods write zero and
 * turn any failure into a shown message and an exception.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using LorroMex.Helper;
using GallaRen.Controls;

namespace GallaRen
{
    //------------------------------------- LorroMexCounter
    [Serializable()]
    public class LorroMexCounter
    {
        // Codezahl für JPG-Drecksversauerei
        const int CounterCodeId = 6763;

        //----------------------------------------------------------------------- CounterImageFile
        public static string CounterImageFile
        {
            get
            {
                // A bare file name is looked up relative to the current directory, which Install
                // sets to the program folder for limited-start licenses. The full path is used
                // only when no file is found there.
                string keepName = Path.GetFileName(FmInstPath.ImageFile2);
                if (File.Exists(keepName))
                {
                    return keepName;
                }
                return FmInstPath.ImageFile2;
            }
        }


		//-----------------------------------------------------------------------------------Read
		/// <summary>
		///   Die Methode liefert den größten Wert der beiden Counterdateien
		/// </summary>
		/// <param name="ThrowException">
		///   Wenn true, dann:
		///    1. Beim Schreiben S wird eine Exception geworfen, wenn der JPG-Header von imagefile2 defekt ist.
		///    2. Beim Lesen S wird eine Exception geworfen, wenn systemcounter.dt defekt ist. 
		///   Wird bei diesem Aufruf der Fehler weitergereicht oder der Counter zurückgesetzt,
		///   ist default-Value zu setzen, der wenn ThrowException true ist, ungültig ist.
		/// </param>

		public static int Read(bool ThrowException)
		{
			int imageCounter = ReadImageDateiCounter(ThrowException);
			// The system file is always read without throwing, so a missing or damaged file gives
			// -1 and the image value decides. For example, image 5 and system -1 give 5, and both
			// -1 give 0.
			int systemCounter = ReadSystemDateiCounter(false);

			return Math.Max(Math.Max(imageCounter, systemCounter), 0);
		}

        //-----------------------------------------------------------------------------------Set
        public static bool Set(int Value, bool ThrowException)
        {
            bool bRetImage = SetImageDateiCounter(Value, ThrowException);

            // Zero deletes the system file instead of writing 0 to it. Read then gets -1 from that
            // file and falls back to the image value.
            if (Value == 0)
            {
                FileIO.DeleteFile(FmInstPath.SystemCounterFile);
            }
            else
            {
                SetSystemDateiCounter(Value, false);
            }
            return bRetImage;
        }

		//-----------------------------------------------------------------------------------Reset
		public static bool Reset()
        {
            return Set(0, true);
        }

        //-----------------------------------------------------------------------ReadImageDateiCounter
        public static int ReadImageDateiCounter(bool ThrowException)
        {
            int counter = CsBitmapHelper.GetJpegIntegerProperty(CounterImageFile, CounterCodeId);

            // -1 is the image read's failure value. With ThrowException set, it becomes a shown
            // message and an exception; otherwise -1 is returned to the caller.
            if (counter == -1 & ThrowException)
            {
                CsMessage.ShowMessageAndThrowExeption("(8) Die Installation ist defekt. LorroMex kann nicht gestartet werden.");
            }
            return counter;
        }

        //----------------------------------------------------------------------SetImageDateiCounter
        public static bool SetImageDateiCounter(int Value, bool ThrowException)
        {
            if(!CsBitmapHelper.SetJpegIntegerProperty(CounterImageFile, CounterCodeId, Value))
            {
                if(ThrowException)
                {
                    CsMessage.ShowMessageAndThrowExeption("(9) Die Installation ist defekt. LorroMex kann nicht gestartet werden.");
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        //---------------------------------------------------------------------ResetImageDateiCounter
        public static bool ResetImageDateiCounter()
        {
            // The inner call never throws, so a failed write of zero becomes the shown message and
            // exception here.
            if(!SetImageDateiCounter(0, false))
            {	
                CsMessage.ShowMessageAndThrowExeption("(10) Kann die Testversion von LorroMex nicht initialisieren");
            }
            return true;
        }

        //-------------------------------------------------------------------------ReadSystemDateiCounter
        public static int ReadSystemDateiCounter(bool ThrowException)
        {
            int counter = -1;

            try
            {
                FileStream fileReadStream = null;
                FileIO.RepeatOnIoException(delegate
                    {
                        fileReadStream = new FileStream(FmInstPath.SystemCounterFile, FileMode.Open);
                    });
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Only an int is admitted, so any other serialized type ends in the catch block
                // below.
                binaryFormatter.Binder = new SingleTypeBinder(typeof(int));
                counter = (int)binaryFormatter.Deserialize(fileReadStream);
                fileReadStream.Close();
                return counter;
            }
            catch
            {
                if(ThrowException)
                {
                    CsMessage.ShowMessageAndThrowExeption("(11) Die Installation ist defekt. LorroMex kann nicht gestartet werden.");
                    return -1;
                }
                // Without ThrowException, any failure, including a missing file, returns -1.
                return counter;
            }
        }

        //-------------------------------------------------------------------------SetSystemDateiCounter
        public static bool SetSystemDateiCounter(int Value, bool ThrowException)
        {
            try
            {
                // The file times are read before the file is rewritten and restored afterwards, so
                // writing the counter does not change the file's timestamps.
                CsFileTimes fileTimes = FileIO.GetFileTimes(FmInstPath.SystemCounterFile);
                FileStream fileWriteStream = null;
                FileIO.RepeatOnIoException(delegate
                    {
                        fileWriteStream = new FileStream(FmInstPath.SystemCounterFile, FileMode.Create);
                    });
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(fileWriteStream, Value);
                fileWriteStream.Close();
                FileIO.SetFileTimes(FmInstPath.SystemCounterFile, fileTimes);
                return true;
            }
            catch
            {
                if (ThrowException)
                {
                    CsMessage.ShowMessageAndThrowExeption("(12) Die Installation ist defekt. LorroMex kann nicht gestartet werden.");
                }
                return false;
            }
        }

        //-----------------------------------------------------------------------ResetSystemDateiCounter
        public static bool ResetSystemDateiCounter()
        {
            if(!SetSystemDateiCounter(0, false))
            {
                CsMessage.ShowMessageAndThrowExeption("(13) Kann die Testversion von LorroMex nicht initialisieren");
            }
            return true;
       }

    }
}
