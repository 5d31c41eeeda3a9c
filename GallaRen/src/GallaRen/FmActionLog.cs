using System;
using System.Collections.Generic;

namespace GallaRen
{
    /// <summary>
    /// Merkt sich je Anwender und Aktion (Start-Aktionen wie Hinweise), wie oft sie lief und ob der
    /// Anwender sie nicht mehr sehen will. Wird mit den Anwendungsdaten als XML gespeichert.
    /// </summary>
    [Serializable]
    public class FmActionLog
    {
        /// <summary>
        /// Ein Eintrag je Anwender und Aktion
        /// </summary>
        [Serializable]
        public class Entry
        {
            public string UserId;
            public int ActionId;
            public int RunCount;
            public DateTime LastRun;
            public bool ForbiddenByUser;
        }

        public List<Entry> Entries = new List<Entry>();

        public Entry Find(string userId, int actionId)
        {
            return Entries.Find(e => e.UserId == userId && e.ActionId == actionId);
        }

        private Entry FindOrCreate(string userId, int actionId)
        {
            Entry entry = Find(userId, actionId);
            if (entry == null)
            {
                entry = new Entry { UserId = userId, ActionId = actionId };
                Entries.Add(entry);
            }
            return entry;
        }

        public bool IsForbidden(string userId, int actionId)
        {
            Entry entry = Find(userId, actionId);
            return entry != null && entry.ForbiddenByUser;
        }

        public void LogRun(string userId, int actionId, bool forbiddenByUser)
        {
            Entry entry = FindOrCreate(userId, actionId);
            entry.RunCount++;
            entry.LastRun = DateTime.Now;
            entry.ForbiddenByUser = forbiddenByUser;
        }

        public void DeleteUser(string userId)
        {
            Entries.RemoveAll(e => e.UserId == userId);
        }
    }
}
