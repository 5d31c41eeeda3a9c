using System;
using System.IO;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Version;
using Pantheon.Software.Networking;
using LorroMex.Helper;

namespace TalraDor.Update
{
   public class UpdateCheck
   {
      /// <summary>
      /// Von der Webseite die aktuellen Versionsinformation herunterladen.
      /// Anschließend die lokale Versionsangabe mit allen
      /// Einträgen vergleichen und schauen, ob eine benötigte Update-Version dabei ist.
      /// Wurde kein Update gefunden, aber die aktuelle Version ist niedriger als
      /// alle online verfügbaren Updates, dann wird CheckUpdateResults.UpdateNotPossible
      /// zurückgegeben. Ansonsten wird CheckUpdateResults.UpToDate zurückgegeben.
      /// </summary>
      /// <param name="result">Je nachdem, ob ein Update gefunden wurde, oder nicht, wird hier
      /// entweder UpdateExists, UpdateNotPossible oder UpToDate zurückgegeben.</param>
      /// <returns>Liefert WebVersionsInfo, wenn Update gefunden.</returns>
      public static WebVersionsInfo FindMatchingUpdate(string pwd, out CheckUpdateResults result)
      {
         VersionsInfo localVersion = null;
     
         // Without the local version file there is nothing to compare against, so this throws
         // instead of returning a result. The path only goes to the log, and the caller gets a
         // fixed message.
         if (!File.Exists(FmInstPath.VersionsInfoLocalPath))
         {
             FmLogging.Write(
                  String.Format("Lokale Versionsdatei '{0}' existiert nicht", FmInstPath.VersionsInfoLocalPath));
            throw new Exception("Es wurde keine lokale Versionsinformation gefunden.");
         }
         else
         {
            try
            {
               localVersion = VersionsInfoLocal.Read();
            }
            catch (Exception ex)
            {
                FmLogging.Write(ex.Message);
                // Only the message of the caught exception is logged. The new exception does not
                // carry it as inner exception.
                throw new Exception("Die lokale Versionsinformation kann nicht eingelesen werden.");
            }
         }

         WebVersionsManager manager = new WebVersionsManager();

         try
         {
            // LoadFromWeb already logs and wraps its own failures, so the text logged here is that
            // wrapped message.
            manager.LoadFromWeb();
         }
         catch (Exception ex)
         {
             FmLogging.Write(ex.Message);
             throw new Exception("Beim Zugriff auf das Internet ist ein Fehler aufgetreten. Eine Aktualisierung von LorroMex ist momentan nicht möglich.\n");
         }

         // localVersion is non-null here because every failure path above throws. A null pwd
         // matches only entries without a password.
         return manager.FindMatchingUpdate(localVersion.VersionsNummer, pwd, out result);
      }
   }
}
