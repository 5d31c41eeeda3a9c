using System;

namespace TalraDor.Update
{
   /// <summary>
   /// Ergebnis der Suche nach einem Update (siehe WebVersionsManager.FindMatchingUpdate).
   /// </summary>
   public enum CheckUpdateResults
   {
      /// <summary>Die lokale Version ist aktuell (oder neuer).</summary>
      UpToDate,
      /// <summary>Ein passendes Update steht zum Download bereit.</summary>
      UpdateExists,
      /// <summary>Es gibt neuere Versionen, aber keine passt zur lokalen Version.</summary>
      UpdateNotPossible
   }
}
