/*
 * Reads a version number and a version text from the first two lines of a text file, taking only
 * the first space-separated word of each line. VersionsInfoLocal applies this to the version file
 * beside the binaries.
 */
using System;
using System.Text;
using System.IO;

namespace GallaRen.Version
{
  public class VersionsInfo
  {
    int versionsNummer;
    public int VersionsNummer
    {
      get { return versionsNummer; }
      set { versionsNummer = value; }
    }

    string versionsText = string.Empty;
    public string VersionsText
    {
      get { return versionsText; }
      set { versionsText = value; }
    }

    public static VersionsInfo FromFile(string filePath)
    {
      StreamReader reader = null;

      try
      {
        // Only opening the reader goes through RepeatOnIoException. The captured variable lets the
        // finally block close the reader even if parsing throws.
        LorroMex.Helper.FileIO.RepeatOnIoException(delegate
        {
          reader = new StreamReader(filePath, Encoding.Default);
        });

        // A non-numeric first word makes Convert.ToInt32 throw, and a missing line throws from
        // ReadNextValue.
        VersionsInfo  versionsInfo = new VersionsInfo()
        { 
          VersionsNummer = Convert.ToInt32(ReadNextValue(reader, 1, "Versionsnummer", filePath)),
          VersionsText = ReadNextValue(reader, 2, "Versionstext", filePath)
        };

        return versionsInfo;
      }
      finally
      {
        if (reader != null)
          reader.Close();
      }
    }

    static string ReadNextValue(StreamReader reader, int zeilenNummer, string valueDescription, string filePath)
    {
      string zeile = reader.ReadLine();

      if (zeile == null)
        throw new Exception(string.Format("Kann Zeile {0} nicht aus '{1}'", zeilenNummer, filePath));

      // For example, the line "3 Beta build" yields "3", and a second line "Beta build" yields
      // only "Beta".
      string[] werte = zeile.Split(' ');

      if (werte.GetLength(0) < 1)
        throw new Exception(string.Format("Kann {0} nicht aus Zeile {1} in '{2}' lesen", valueDescription, zeilenNummer, filePath));

      return werte[0];
    }
  }

  public class VersionsInfoLocal : VersionsInfo
  {
    public static VersionsInfo Read()
    {
      return VersionsInfo.FromFile(FmInstPath.VersionsInfoLocalPath);
    }
  }
}
