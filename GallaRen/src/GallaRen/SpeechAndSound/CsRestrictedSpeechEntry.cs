/*
 * Holds a group of speech entries that may be picked only while a date or time restriction holds,
 * and can be XML-serialized with its entries typed as CsSpeechEntry. GetValidEntries first checks
 * the restriction through CsRestriction. It then picks unused entries that have a wave file, or
 * entries whose text matches a requested text.
 */
namespace GallaRen.SpeechAndSound
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;


    // ******************************************************************
    [Serializable]
    [XmlInclude(typeof(CsSpeechEntry))]
    public class CsRestrictedSpeechEntry
    {
        private EsRestrictions restriction;
        private ArrayList speechEntryCollection;
        private bool exclusiveUsing;
        /// <summary>
        /// When true, entries marked Used are left out of selections without a text;
        /// ResetAllEntries makes them available again.
        /// </summary>
        private bool rememberUsedEntries;

        // ******************************************************************
        public EsRestrictions Restriction
        {
            get { return this.restriction; }
            set { this.restriction = value; }
        }
        // ******************************************************************
        public ArrayList SpeechEntryCollection
        {
            get { return this.speechEntryCollection; }
            set { this.speechEntryCollection = value; }
        }
        // ******************************************************************
        public bool ExclusiveUsing
        {
            get { return this.exclusiveUsing; }
            set { this.exclusiveUsing = value; }
        }
        // ******************************************************************
        public bool RememberUsedEntries
        {
            get { return this.rememberUsedEntries; }
            set { this.rememberUsedEntries = value; }
        }

        // ******************************************************************
        public CsRestrictedSpeechEntry()
        {
            Init();
        }
        // ******************************************************************
        private void Init()
        {
            // Defaults: an empty list, used entries remembered, ExclusiveUsing off.
            SpeechEntryCollection = new ArrayList();
            this.rememberUsedEntries = true;
            this.exclusiveUsing = false;
        }
        // ******************************************************************
        public bool GetValidEntries(ArrayList ValidEntries, string EntryText)
        {
            bool Found = false;
            // Upper-casing both sides makes the text match case-insensitive.
            EntryText = EntryText.ToUpper();

            // When the restriction fails, nothing is added and false is returned.
            if (!CsRestriction.TestRestriction(this.restriction))
            {
                return false;
            }

            // Each element is cast to CsSpeechEntry, so any other type in the list throws
            // InvalidCastException.
            foreach (CsSpeechEntry se in this.speechEntryCollection)
            {
                // Example: with remembering on, a Used entry is skipped for an empty text but
                // still returned when its text is asked for explicitly. Entries without a wave
                // file are never returned.
                if ((!se.Used || !this.rememberUsedEntries || EntryText.Length != 0) && (se.WaveFile != null) &&
                    (EntryText.Length == 0 || EntryText == se.Text.ToUpper()))
                {
                    Found = true;
                    // Results are appended: the caller's list is not cleared, and nothing here
                    // marks an entry Used.
                    ValidEntries.Add(se);
                }
            }
            return Found;
        }
        // ******************************************************************
        public void ResetAllEntries()
        {
            foreach (CsSpeechEntry se in this.speechEntryCollection)
            {
                se.Used = false;
            }
        }
        // ******************************************************************
        public void GetAllSpeechEntries(ArrayList List)
        {
            foreach (CsSpeechEntry se in this.speechEntryCollection)
            {
                List.Add(se);
            }
        }
    }
}
