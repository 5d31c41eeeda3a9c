using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using GallaRen;
using GallaRen.Controls;

namespace GallaRen.SpeechAndSound
{
  /// <summary>
  /// XmlInclude lets XmlSerializer write the untyped ArrayList elements as CsRestrictedSpeechEntry.
  /// </summary>
  [Serializable]
  [XmlInclude(typeof(CsRestrictedSpeechEntry))]
  public class CsCategory
  {
    #region Variables
    string id;
    ArrayList restrictedSpeechEntryCollection;
    #endregion

    #region Constructors
    /// <summary>
    /// XmlSerializer needs this parameterless constructor. Init ensures the collection is never
    /// null before deserialization fills it.
    /// </summary>
    public CsCategory()
    {
      Init();
    }
    #endregion

    #region Methods
    void Init()
    {
      RestrictedSpechEntryCollection = new ArrayList();
    }
    #endregion

    #region Functions
    /// <summary>
    /// sucht einen gültigen(erlaubt und noch nicht benutzt) Eintrag in der Liste und gibt den Sounddateinamen zurueck 
    /// </summary>
    /// <param name="entryText">gibt den Text zum Sounddateinamen zurueck</param>
    /// <returns>der Name der Sounddatei oder null wenn nichts gefunden wird</returns>
    public string GetWaveFile(ref string entryText)
    {
      ArrayList validEntries;

      try
      {
        validEntries = new ArrayList();

        if (!GetValidEntries(validEntries, entryText))
          return null;

        int index = LorroMex.Helper.FmRandom.Next(0, validEntries.Count-1);

        CsSpeechEntry entry = (CsSpeechEntry)validEntries[index];

        // Marks the entry as used, so it is not picked again until every matching entry has been
        // used and the set is reset.
        entry.Used = true;

        entryText = entry.Text;

        return entry.WaveFile;
      }
      catch
      {
        // Any failure, including a wrong element type in the collection, yields null instead of an
        // exception.
        return null;
      }
    }

    /// <summary>
    /// sammelt alle gültigen Einträge(erlaubt und noch nicht benutzt) in der Liste und gibt true zurueck wenn mind. einer vorhanden ist
    /// </summary>
    /// <param name="validEntries">gibt die gültigen Einträge zurueck</param>
    /// <returns>true=mind. einn gültiger Eintrag vorhanden</returns>
    bool GetValidEntries( ArrayList validEntries, string entryText)
    {
      bool entriesFound = SearchValidEntries(validEntries, entryText);
  
      if(!entriesFound)
      {// wenn keine gültigen Einträge gefunden wurden, alle Einträge als ungenutzt markieren
      
        // All used flags are cleared, so phrases repeat only after each one has been used once.
        ResetAllEntries(); //daher ressetten
      }

      // Still false after the reset when no entry matches entryText at all.
      return SearchValidEntries(validEntries, entryText); //true=es sind gültige vorhanden
    }

    /// <summary>
    /// sammelt alle gültigen Einträge(erlaubt und noch nicht benutzt) in der Liste und gibt true zurueck wenn mind. einer vorhanden ist
    /// </summary>
    /// <param name="validEntries">gibt die gültigen Einträge zurueck</param>
    /// <returns>true=mind. einn gültiger Eintrag vorhanden</returns>
    bool SearchValidEntries(ArrayList validEntries, string entryText)
    { 
      bool isValid; 
      bool HasExclusives=false;
      // Cleared first, so the second call from GetValidEntries does not add entries on top of the
      // first.
      validEntries.Clear();

      //zuerst Einträge für aktuelle Bedingungen suchen
      foreach(CsRestrictedSpeechEntry entry in RestrictedSpechEntryCollection)
      {//nur wenn eine Einschränkung vorhanden ist
        if(entry.Restriction!=EsRestrictions.None)
        {//gültige Einträge holen
          isValid = entry.GetValidEntries(validEntries, entryText);
          
          // An exclusive restricted group that finds entries stops the search, and the
          // unrestricted entries are then skipped.
          if(isValid && entry.ExclusiveUsing)
          {
            HasExclusives = true;
            break;
          }
        }
      }

      //...sonst allgemeine nehmen
      if(!HasExclusives)
        foreach (CsRestrictedSpeechEntry entry in RestrictedSpechEntryCollection)
        {//wenn keine Einschränkung vorhanden
          if(entry.Restriction==EsRestrictions.None)
          {//gültige Einträge holen 
            isValid = entry.GetValidEntries(validEntries, entryText);
           
            // An exclusive unrestricted group that finds entries stops the remaining unrestricted
            // groups.
            if(isValid && entry.ExclusiveUsing)
            {
              HasExclusives = false;
              break;
            }
          }
        }
      
      return validEntries.Count>0;
    }
    
    /// <summary>
    /// setzt alle EIntraege in der Liste zurück(required für Neunutzung)
    /// </summary>
    void ResetAllEntries()
    {
      foreach (CsRestrictedSpeechEntry entry in RestrictedSpechEntryCollection)
        entry.ResetAllEntries();
    }

    /// <summary>
    /// gibt alle Einträge in die angegebene Liste
    /// <param name="list">gibt alle Einträge hier zurueck</param>
    /// </summary>
    public void GetAllSpeechEntries(ArrayList list)
    {
      foreach(CsRestrictedSpeechEntry entry in RestrictedSpechEntryCollection)
        entry.GetAllSpeechEntries(list);
    }

    /// <summary>
    /// liefert den gesamten Text
    /// </summary>
    /// <returns>den gesamten Textr der Kategorie</returns>
    public string GetAllText()
    {
      string speechText = string.Empty;

      foreach(CsRestrictedSpeechEntry entry in RestrictedSpechEntryCollection)
      {
        foreach(CsSpeechEntry speechEntry in entry.SpeechEntryCollection)
          speechText += speechEntry.Text + "\r\n\r\n";
      }
      return speechText;
    }

    #endregion

    #region Properties
    public string Id
    {
      get { return id; }
      set { id = value; }
    }

    public ArrayList RestrictedSpechEntryCollection
    {
      get { return restrictedSpeechEntryCollection; }
      set { restrictedSpeechEntryCollection = value; }
    }
    #endregion
  }
}
