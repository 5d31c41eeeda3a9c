/*
 * Holds one entry of the online version file: its release Id, the lowest local Id it can update
 * from, an optional password, and the download and release-info URLs. The parser fills an instance
 * key by key through SetValue. The version manager then uses the password check, IsCompatible and
 * CompareTo to pick the highest entry that applies to the installed version.
 */
using System;

namespace TalraDor.Update
{
   public class WebVersionsInfo : IComparable
   {
      int id=0;
      public int Id
      {
         get {return id;}
         set {id = value;}
      }
      string pwd = String.Empty;
      public string Pwd
      {
         get {return pwd;}
         set {pwd = value;}
      }
      /// <summary>
      /// Defaults to 1, so an entry without an "idvor" key accepts every local Id from 1 up to Id
      /// minus 1.
      /// </summary>
      int minimumVorgaengerId = 1;
      public int MinimumVorgaengerId
      {
         get {return minimumVorgaengerId;}
         set {minimumVorgaengerId = value;}
      }
      string versionsText = String.Empty;
      public string VersionsText
      {
         get {return versionsText;}
         set {versionsText = value;}
      }
      string downloadUrl = String.Empty;
      public string DownloadUrl
      {
         get {return downloadUrl;}
         set {downloadUrl = value;}
      }
      string releaseInfoUrl = String.Empty;
      public string ReleaseInfoUrl
      {
         get {return releaseInfoUrl;}
         set {releaseInfoUrl = value;}
      }

      /// <summary>
      /// Fehler werden geworfen, wenn key oder wert ungültig ist,
      /// d.h. im Inhalt muss wiederum ein korrektes key-Wert-Paar
      /// enthalten sein.
      /// </summary>
      /// <param name="key"></param>
      /// <param name="wert"></param>
      public void SetValue(string key, string wert)
      {
         // Only the key's case is normalised, so "ID" matches "id". A key with surrounding spaces,
         // such as "id " from a line "id = 5", falls to the default branch and throws.
         key = key.ToLower();
         switch (key)
         {
            case "id":
               try
               {
                  Id = Convert.ToInt32(wert);
               }
               catch
               {
					throw new Exception("WebVersionsInfo: Kann die ID nicht in Integer umwandeln");
               }
               break;
            case "idvor":
               try
               {
                  MinimumVorgaengerId = Convert.ToInt32(wert);
               }
               catch
               {
					throw new Exception("WebVersionsInfo: Kann die Vorgänger-ID nicht in Integer umwandeln");
               }
               break;
            case "download":
               DownloadUrl = wert;
               break;
            case "infourl":
               ReleaseInfoUrl = wert;
               break;
            case "version":
               VersionsText = wert;
               break;
            case "pwd":
               Pwd = wert;
               break;
            default:
					throw new Exception(String.Format("WebVersionsInfo: unbekannter Wert in der Versionsdatei: {0}", key));
         }
      }

      /// <summary>
      /// Orders by Id first and breaks ties by MinimumVorgaengerId. For example, of two entries
      /// with Id 7, the one with idvor 5 ranks above the one with idvor 3.
      /// </summary>
      public int CompareTo(object obj)
      {
         WebVersionsInfo v = (WebVersionsInfo)obj;
         if (id > v.Id)
            return 1;
         if (id < v.Id)
            return -1;
         return minimumVorgaengerId.CompareTo(v.MinimumVorgaengerId);
      }

      /// <summary>
      /// Testet ob die gegebene versionsId als lokale Id zu
      /// dieser Webversiondaten als kompatibel gilt, das Passwort
      /// dabei aber beachten. Die lokale Versionsid muss also im Intervall
      /// [MinimumVorgaengerId, Id) liegen.
      /// </summary>
      /// <param name="localId"></param>
      /// <param name="pwd"></param>
      /// <returns></returns>
      public bool IsCompatible(int localId, string pwd)
      {
         // For example, with Id 10 and MinimumVorgaengerId 7, local Ids 7, 8 and 9 are compatible.
         // Local Id 10 is already current, and 6 is too old.
         return IsPasswordOk(pwd) && (Id > localId) && (MinimumVorgaengerId <= localId);
      }

      public bool IsPasswordOk(string pwd)
      {
         // A null password matches only entries without a password. Otherwise both sides are
         // trimmed and compared case-insensitively, so " Beta " matches "beta".
         if ((pwd == null) && (Pwd == String.Empty))
            return true;
         return ((pwd != null) &&
                 (Pwd.Trim().ToLower() == pwd.Trim().ToLower()));
      }

      public override string ToString()
      {
         return String.Format("Id={0}, MinVor={1}, Pwd='{2}', URL = {3}",
         Id, MinimumVorgaengerId, Pwd, DownloadUrl);
      }
   }
}
