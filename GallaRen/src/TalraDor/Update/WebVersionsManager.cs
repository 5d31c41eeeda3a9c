using System;
using System.IO;
using System.Collections;
using Pantheon.Software.Networking;
using GallaRen;
using GallaRen.Version;
using LorroMex.Helper;

namespace TalraDor.Update
{
   /// <summary>
   /// Verwaltet eine Instanz der Webversionsdatei und kann in
   /// ihr nach kompatiblen Versionen suchen.
   /// </summary>
   public class WebVersionsManager
   {
      /// <summary>
      /// Holds WebVersionsInfo entries in file order. Each LoadFromFile refills it.
      /// </summary>
      ArrayList versionList = new ArrayList();

      /// <summary>
      /// Sucht alle Einträge der Versionsdatei heraus, die kompatibel sind
      /// zur gegebenen lokalen Version und wählt die neueste aus.
      /// </summary>
      /// <param name="localVersionId">Versions-ID des aktuellen Programms</param>
      /// <param name="result">UpdateExists, wenn ein Update bereit zu Download ist,
      /// Update nicht möglich, wenn nur Updates existieren, die nicht auf die
      /// aktuelle Version passen und UpToDate, wenn das lokale Programm aktuell
      /// (oder gar neuer) ist. Wenn result UpdateExists liefert, wird das passende
      /// Update auf rv gesetzt, ansonsten null.</param>
      /// <param name="pwd">Geheimes Update-Passwort</param>
      /// <returns>Liefert das WebVersionsInfo des gefundenen Updates, wenn CheckUpdateResults UpdateExists ist, ansonsten null</returns>
      public WebVersionsInfo FindMatchingUpdate(int localVersionId, string pwd, out CheckUpdateResults result)
      {
         result = CheckUpdateResults.UpToDate;
         WebVersionsInfo max = null, compatible = null;
         // Suchen nach dem generell höchsten bekannten Update und nach dem, das
         // für die gegebene Versions-ID gültig ist.
         foreach (WebVersionsInfo v in versionList)
         {
            // max only considers entries whose password matches, so updates behind another
            // password never cause UpdateNotPossible.
            if (v.IsPasswordOk(pwd) &&
               ((max == null) || (v.CompareTo(max) > 0)))
            {
               max = v;
            }
            // Among compatible entries the highest by CompareTo wins. With equal Id, the larger
            // MinimumVorgaengerId wins.
            if (v.IsCompatible(localVersionId, pwd))
            {
               if ((compatible == null) ||
                  (v.CompareTo(compatible) > 0))
               {
                  compatible = v;
               }
            }
         }

         if (compatible != null)
            result = CheckUpdateResults.UpdateExists;
         else
         {
            // Example: local id 10 with a single entry Id 12, minimum 11, gives UpdateNotPossible.
            // An empty list, or only entries with Id 10 or below, gives UpToDate with null.
            if ((max != null) && (max.Id > localVersionId))
               result = CheckUpdateResults.UpdateNotPossible;
            else
               result = CheckUpdateResults.UpToDate;
         }
         return compatible;
      }

      /// <summary>
      /// Lädt die Versionsdatei vom Server
      /// </summary>
      public void LoadFromWeb()
      {
         try
         {
            FileDownloader webFetcher = new FileDownloader();
            // The file is read back from the temp folder under FmInstPath.VersionsInfoFileNameWeb,
            // so the download has to land under that name.
            webFetcher.Download(FmInstPath.VersionsInfoWebPath,
               System.IO.Path.GetTempPath());
         }
         catch (Exception e)
         {
             FmLogging.Write(e.Message);
             throw new Exception("Beim Zugriff auf das Internet ist ein Fehler aufgetreten. Eine Aktualisierung von LorroMex ist momentan nicht möglich.");
         }

         // Versionsdatei einlesen.
         string filePath = Path.Combine(System.IO.Path.GetTempPath(),
            FmInstPath.VersionsInfoFileNameWeb);
         try
         {
            LoadFromFile(filePath);
         }
         catch (Exception e)
         {
             FmExceptionHandling.LogException(e, String.Format("Fehler beim Einlesen der heruntergeladenen Versionsinfos.\n{0}",
                 filePath));
             throw new Exception("Bei der Verarbeitung der Versionsinformationen ist ein Fehler aufgetreten. Eine Aktualisierung von LorroMex ist momentan nicht möglich.");
         }
      }

      /// <summary>
      /// Datei einlesen und in die entsprechenden internen Listen eintragen.
      /// </summary>
      void LoadFromFile(string filePath)
      {
         // Cleared before anything can fail, so a failed load leaves the list empty instead of
         // keeping earlier entries.
         versionList.Clear();

         if (!File.Exists(filePath))
         {
            throw new Exception(
               String.Format("Einzulesende Versionsdatei existiert nicht: '{0}' ", filePath));
         }

         // Read with Encoding.Default, so non-ASCII text is only right if the file uses the system
         // encoding. Lines before the first [Version] are skipped. Parsing stops at the first
         // section without a key=value line, so any sections after an empty one are ignored.
         using (StreamReader reader = new StreamReader(filePath, System.Text.Encoding.Default))
         {
            // In die Datei hinein scrollen, bis zur ersten Versionsangabe,
            // danach die gelesen Datensätze parsen und den Cursor auf die nächsten
            // Datensätze bewegen. Dies wiederholen, bis Datei zu Ende ist.
            if (!FindNextVersion(reader))
               throw new Exception(
                  String.Format("'{0}' enthält keine Versionsangaben", filePath));
            while (ReadVersion(reader)) ;
         }
      }

      /// <summary>
      /// Den Reader zur nächsten Versionsangabe synchronisieren.
      /// Der Reader ist synchron, d.h. bevor als erstes gerufen wird,
      /// sollte readLine noch nicht gerufen worden sein.
      /// </summary>
      /// <returns>false, wenn keine neue Version mehr gefunden wurde</returns>
      private const string VersionsKennung = "[Version]";

      /// <summary>
      /// Consumes the marker line itself, so the next ReadLine returns the first line of that
      /// section.
      /// </summary>
      bool FindNextVersion(StreamReader reader)
      {
         string line;
         while ((line = reader.ReadLine()) != null)
         {
            if (IsNewVersion(line))
               return true;
         }
         return false;
      }

      /// <summary>
      /// Testet, ob die gegebene Zeile den Beginn eines neuen Versionseintrags (also
      /// [Version] enthält und kein Kommentar ist.
      /// </summary>
      bool IsNewVersion(string line)
      {
         // The marker may appear anywhere in the line, so "x=[Version]" also starts a new section.
         // Lines starting with // never do.
         return (!IsComment(line)) && (line.IndexOf(VersionsKennung) >= 0);
      }

      /// <summary>
      /// Testet, ob die Zeile (ohne führende Leerzeichen) mit // beginnt.
      /// </summary>
      bool IsComment(string line)
      {
         line = line.Trim();
         // Empty lines are not comments. ReadVersion drops them because they contain no '='.
         return (line.Length > 0) && (line.StartsWith("//"));
      }

      /// <summary>
      /// Das komplette Informationskapitel zur Version mit seinen key-value Paaren einlesen.
      /// Am Ende wird die WebVersionsInfo zur Liste versionList hinzugefügt. 
      /// Am Ende steht der Reader immer schon am Anfang der ersten Zeile der nächsten
      ///     Versionsinformation, wenn daselbst eine Versionsinformation beginnt, bzw. am Dateiende.
      /// </summary>
      /// <param name="reader"></param>
      bool ReadVersion(StreamReader reader)
      {
         bool hasKeyValue = false;
         WebVersionsInfo info = new WebVersionsInfo();

         string line;
         // Stopping at a [Version] line consumes that line. This is why the next ReadVersion call
         // starts directly with the keys and needs no FindNextVersion.
         while ((line = reader.ReadLine()) != null && 
             (!IsNewVersion(line)))
         {
            line = line.Trim();
            if (!IsComment(line))
            {
               // Splits at every '=', so "download=a?b=c" keeps only "a?b" as value. Lines without
               // '=' are ignored silently. SetValue exceptions abort the whole load.
               string[] pair = line.Split(new char[] {'=', '\r', '\n'});
               if (pair.GetLength(0) >= 2)
               {
                  info.SetValue(pair[0], pair[1]);
                  hasKeyValue = true;
               }
            }
         }
         if (hasKeyValue)
            versionList.Add(info);
         // Returning false for a section without pairs ends the loop in LoadFromFile, even when
         // more sections follow.
         return hasKeyValue;
      }
   }
}
