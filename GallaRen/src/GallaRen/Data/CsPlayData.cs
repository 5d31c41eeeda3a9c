using System;
using System.Collections;
using System.Xml.Serialization;

using LorroMex.Helper;

namespace GallaRen.Data
{
	/// <summary>
	/// Hinterlegt die Ergebnisse aller gespielten Spiele.
	/// </summary>
	[Serializable]
	public class CsPlayDataCollectionBase: ArrayList
	{
		/// <summary>
		/// Legt eine leere Sammlung an.
		/// </summary>
		public CsPlayDataCollectionBase() {}

		private delegate void RunTroughDelegate(CsPlayDataBase entry);

		/// <summary>
		/// Index loop over the live list; the delegate must not add or remove entries.
		/// </summary>
		private void RunThroughEntries(RunTroughDelegate runThrough)
		{
			for (int i=0;i<this.Count;i++)
			{
				runThrough((CsPlayDataBase)this[i]);
			}
		}

		/// <summary>
		/// Die Anzahl Spiele, welcher der Nutzer gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumEntries(string UserID)
		{
            // Now minus (Now minus 1 Jan 1980) comes back to 1 Jan 1980; the counters compare only
            // the day, so the time between the two reads of Now has no effect.
            return GetNumEntries(UserID, DateTime.Now - new DateTime(1980,1,1));
		}

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumSuccessfulEntries(string UserID)
		{
            return GetNumSuccessfulEntries(UserID, DateTime.Now - new DateTime(1980, 1, 1));
		}

		/// <summary>
		/// Die Anzahl Spiele, welcher der Nutzer seit einem Zeitraum gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumEntries(string UserID, System.TimeSpan Since)
		{
			return GetNumEntries(UserID, DateTime.Now - Since);
		}

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer seit einem Zeitraum gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumSuccessfulEntries(string UserID, System.TimeSpan Since)
		{
			return GetNumSuccessfulEntries(UserID, DateTime.Now - Since);
		}

		/// <summary>
		/// Die Anzahl von Spielen von einem Nutzer, welcher seit einem bestimmten Datum gespielt wurde.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumEntries(string UserID, DateTime Since)
		{
            return this.GetNumEntries(UserID, Since, false, -1);
		}

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer seit einem bestimmten Datum gespielt wurde.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public int GetNumSuccessfulEntries(string UserID, DateTime Since)
		{
            return this.GetNumEntries(UserID, Since, true, -1);
		}

        /// <summary>
        /// Die Anzahl von Spielen von einem Nutzer, welcher seit einem bestimmten Datum gespielt wurde.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="Since">Der Zeitraum</param>
        /// <returns>Die Anzahl</returns>
        public int GetNumEntries(string UserID, DateTime Since, bool FilterSuccessful, int Level)
        {
            int retVal = 0;

            foreach (CsPlayDataBase entry in this)
            {
                // Comparison by day, so every game on the Since day counts whatever its time.
                // UserID null counts all users, Level -1 every level.
                if (entry.Date.Date >= Since.Date && (entry.UserID == UserID || UserID == null) && (!FilterSuccessful || entry.Successful) &&
                    (Level == -1 || Level == entry.Level))
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Die Anzahl von Spielen von einem Nutzer, welcher in einem bestimmten Zeitraum gespielt wurde.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="From">von...</param>
        /// <param name="Until">...bis</param>
        /// <returns>Die Anzahl</returns>
        public int GetNumEntries(string UserID, DateTime From, DateTime Until, bool FilterSuccessful, int Level)
        {
            int retVal = 0;

            foreach (CsPlayDataBase entry in this)
            {
                // Both ends are inclusive on whole days, e.g. From and Until both on 3 May count
                // everything played on 3 May.
                if (entry.Date.Date >= From.Date && entry.Date.Date <= Until.Date && (entry.UserID == UserID || UserID == null) &&
                    (!FilterSuccessful || entry.Successful) && (Level == -1 || Level == entry.Level))
                {
                    retVal++;
                }
            }
            return retVal;
        }

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer gespielt hat in Prozent.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Anzahl</returns>
		public float GetPercentSuccessfulEntries(string UserID)
		{
			return GetPercentSuccessfulEntries(UserID, DateTime.Now - new DateTime(1980,1,1));
		}

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer in Prozent seit einem Zeitraum gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public float GetPercentSuccessfulEntries(string UserID, System.TimeSpan Since)
		{
			return GetPercentSuccessfulEntries(UserID, DateTime.Now - Since);
		}

		/// <summary>
		/// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer gespielt hat.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Anzahl</returns>
		public float GetPercentSuccessfulEntries(string UserID, System.DateTime Since)
		{
            // Both counts use the same day-based bound, so successes never exceed entries.
            float Entries = GetNumEntries(UserID, Since);
            float SuccessfulEntries = GetNumSuccessfulEntries(UserID, Since);

            // Without this check 0 / 0 in float would give NaN.
            if (Entries == 0) { return 0.0f; }

            // E.g. 3 successful of 4 entries give 75.0.
            return (SuccessfulEntries * 100.0f) / Entries;
		}

        /// <summary>
        /// Die Anzahl erfolgreich gespielter Spiele, welcher der Nutzer seit einem Zeitraum gespielt hat, in Prozent.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="From">von...</param>
        /// <param name="Until">...bis</param>
        /// <returns>Die Anzahl</returns>
        public float GetPercentSuccessfulEntries(string UserID, System.DateTime From, System.DateTime Until)
        {
            float Entries = GetNumEntries(UserID, From, Until, false, -1);
            float SuccessfulEntries = GetNumEntries(UserID, From, Until, true, -1);

            if (Entries == 0) { return 0.0f; }

            return (SuccessfulEntries * 100.0f) / Entries;
        }

        /// <summary>
        /// Gibt den Zeitraum zurück, für den nicht mehr gespielt wurde.
        /// 
        /// Wichtig: Bei einem Nutzerwechsel kann diese Methode falsch rechnen. Es wird einfach immer nach 
        /// dem letzen Spieldatum geurteilt.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <returns>Der Zeitraum</returns>
        public System.TimeSpan GetNotPlayedDuration(string UserID)
        {
            CsPlayDataBase newestSavedPlayData = GetNewestSavedPlayData(UserID);
            // A user without any game gets zero, the same as having just played.
            if (newestSavedPlayData == null)
            {
                return TimeSpan.Zero;
            }
            // Time of day counts, e.g. last game yesterday 20:00 and now 08:00 gives 12 hours.
            return DateTime.Now - newestSavedPlayData.Date;
        }

        /// <summary>
        /// Gibt das zuletzte Spielergebnis zurück
        /// </summary>
        /// <param name="UserID">Der Nutzer, oder null, wenn alle Nutzer in Frage kommen</param>
        /// <returns></returns>
        public CsPlayDataBase GetNewestSavedPlayData(string UserID)
        {
            // Relies on entries being appended in play order, so the last matching element is the
            // newest.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (UserID == null || ((CsPlayDataBase)this[i]).UserID == UserID) { return (CsPlayDataBase)this[i]; }
            }

            return null;
        }

        /// <summary>
        /// Gibt die Anzahl der letzten Spielergebnisse mit gleichem Level und gleichem Erfolg zurück
        /// </summary>
        /// <param name="UserID">Der Nutzer, oder null, wenn alle Nutzer in Frage kommen</param>
        /// <returns></returns>
        public int GetNumberOfLastLevelResults(string UserID, int Level, bool Successful)
        {
            int Count = 0;
            // Counts the run of newest results with the given level and outcome; the first
            // mismatch ends it. Entries of other users are skipped without ending the run. E.g.
            // newest first: level 3 success, level 3 success, level 2 success gives 2.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                CsPlayDataBase data = (CsPlayDataBase)this[i];

                if (!(UserID == null || data.UserID == UserID)) { continue; }
                if (data.Level == Level && data.Successful == Successful) { Count++; }
                else { break; }
            }

            return Count;
        }

		/// <summary>
        /// Gibt das letzte erfolgreiche Spielergebnis zurück
		/// </summary>
		/// <param name="UserID">Der Nutzer, oder null, wenn alle Nutzer in Frage kommen</param>
		/// <returns></returns>
        public CsPlayDataBase GetNewestSuccessfulSavedPlayData(string UserID)
		{
			for (int i = this.Count-1;i >= 0;i--)
			{
                if (((CsPlayDataBase)this[i]).Successful && (UserID == null || ((CsPlayDataBase)this[i]).UserID == UserID)) { return (CsPlayDataBase)this[i]; }
			}

			return null;
		}

        /// <summary>
        /// Gibt das erste Spielergebnis zurück
        /// </summary>
        /// <param name="UserID">Der Nutzer, oder null, wenn alle Nutzer in Frage kommen</param>
        /// <returns></returns>
        public CsPlayDataBase GetFirstSavedPlayData(string UserID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (UserID == null || ((CsPlayDataBase)this[i]).UserID == UserID) { return (CsPlayDataBase)this[i]; }
            }

            return null;
        }

        /// <summary>
        /// Gibt das erste erfolgreiche Spielergebnis zurück
        /// </summary>
        /// <param name="UserID">Der Nutzer, oder null, wenn alle Nutzer in Frage kommen</param>
        /// <returns></returns>
        public CsPlayDataBase GetFirstSuccessfulSavedPlayData(string UserID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (((CsPlayDataBase)this[i]).Successful && (UserID == null || ((CsPlayDataBase)this[i]).UserID == UserID)) { return (CsPlayDataBase)this[i]; }
            }

            return null;
        }

		/// <summary>
		/// Gibt alle Einträge für einen Nutzer zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Einträge</returns>
		public CsPlayDataCollectionBase GetUserDataCollection(string UserID)
		{
			CsPlayDataCollectionBase RetVal = new CsPlayDataCollectionBase();

			for (int i = 0;i < this.Count;i++)
			{
				// Plain equality: a null UserID selects only entries without a user, not all
				// users.
				if (((CsPlayDataBase)this[i]).UserID == UserID)
				{
					RetVal.Add(this[i]);
				}
			}
			return RetVal;
		}

		/// <summary>
		/// Löscht alle Daten eines best. Nutzers
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		public void DeleteUser(string UserID)
		{
			// Walking backwards keeps the unvisited indices valid after RemoveAt.
			for (int i = this.Count - 1;i >= 0;i--)
			{
				if (((CsPlayDataBase)this[i]).UserID == UserID) { this.RemoveAt(i); }
			}
		}

        public void ChangeUserId(string orgId, string newId)
        {
            // Entries are changed in place, so every collection holding the same objects sees the
            // new id.
            this.RunThroughEntries(delegate(CsPlayDataBase entry)
            {
                if (entry.UserID == orgId)
                    entry.UserID = newId;
            });
        }

		/// <summary>
		/// Gibt das kleinste Eintrag zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Der kleinste Eintrag</returns>
		public CsPlayDataBase GetSmallestPlayData(string UserID)
		{
			// Starting from a successful entry of the user keeps the candidate valid; null when
			// the user has no successful entry. Strict comparison keeps the earliest of equal
			// results.
			CsPlayDataBase RetVal = GetFirstSuccessfulSavedPlayData(UserID);

			if (RetVal == null)
			{
				return null;
			}

			foreach(CsPlayDataBase Entry in this)
			{
                if ((Entry.UserID == UserID || UserID == null) && Entry.Successful && Entry.CompareTo(RetVal) < 0)
                {
					RetVal = Entry;
				}
			}

			return RetVal;
		}

		/// <summary>
		/// Gibt das größte Eintrag zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Der größte Eintrag</returns>
		public CsPlayDataBase GetBiggestPlayData(string UserID)
		{
			// Starting from a successful entry of the user keeps the candidate valid; null when
			// the user has no successful entry. Strict comparison keeps the earliest of equal
			// results.
			CsPlayDataBase RetVal = GetFirstSuccessfulSavedPlayData(UserID);

			if (RetVal == null)
			{
				return null;
			}

			foreach(CsPlayDataBase Entry in this)
			{
                if ((Entry.UserID == UserID || UserID == null) && Entry.CompareTo(RetVal) > 0 && Entry.Successful)
                {
					RetVal = Entry;
				}
			}

			return RetVal;
		}

        public CsPlayDataCollectionBase GetHighscores(string UserID)
        {
            return GetHighscores(UserID, new DateTime(1980, 1, 1));
        }

        /// <summary>
        /// Gibt die besten Ergebnisse seit einem Start-Datum zurück.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="StartDate">Das Start-Datum</param>
        /// <returns></returns>
        public CsPlayDataCollectionBase GetHighscores(string UserID, DateTime StartDate)
        {   
            CsPlayDataCollectionBase Highscores = new CsPlayDataCollectionBase();

            CsPlayDataCollectionBase sortedArray = new CsPlayDataCollectionBase();

            foreach (CsPlayDataBase entry in this)
            {
                // Unlike the counters, StartDate is compared here with its full time of day.
                if (entry.Successful && entry.Date >= StartDate && (entry.UserID == UserID || UserID == null))
                { sortedArray.Add(entry); }
            }

            sortedArray.Sort();

            // Sort orders by CompareTo ascending, so walking from the end yields the best first,
            // at most HighscoreListSize entries. The sort is not stable, so the order among equal
            // results is not fixed.
            for (int i = sortedArray.Count - 1; i >= 0 && Highscores.Count < CsApplicationConfig.Data.HighscoreListSize; i--)
            {
                Highscores.Add(sortedArray[i]);
            }

            return Highscores;
        }

		/// <summary>
		/// Findet heraus, ob der Eintrag der beste in der Datensammlung ist.
		/// </summary>
        /// <param name="UserID">Der Nutzer</param>
		/// <param name="Entry">Der prüfende Eintrag</param>
        /// <returns>Ist der Eintrag der beste?</returns>
        public bool IsBestResult(string UserID, CsPlayDataBase Entry)
        {
            // No highscore before the user has at least NumGamesBeforeHighscore successful games.
            if (GetNumSuccessfulEntries(UserID) < CsApplicationConfig.Data.NumGamesBeforeHighscore) { return false; }
            CsPlayDataBase Biggest = this.GetBiggestPlayData(UserID);
            if (Biggest == null) { return false; }
            // Only a strictly better result counts; an equal one gives false. If Entry is already
            // stored and successful, Biggest is at least as good, so this gives false for it.
            if (Biggest.CompareTo(Entry) < 0) { return true; }
            else { return false; }
        }

		/// <summary>
		/// Findet heraus, ob der Eintrag in der Highscoreliste ist.
		/// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="Entry">Der prüfende Eintrag</param>
        /// <returns>Ist der Eintrag in der Highscoreliste?</returns>
        public bool IsOnHighscoreList(string UserID, CsPlayDataBase Entry)
		{
            if (GetNumSuccessfulEntries(UserID) < CsApplicationConfig.Data.NumGamesBeforeHighscore) { return false; }
            CsPlayDataCollectionBase Highscores = GetHighscores(UserID);
            // IndexOf finds Entry by Equals on the stored entries.
            if (Highscores.IndexOf(Entry) >= 0) { return true; }
            else { return false; }
        }

		/// <summary>
		/// Gibt die Durchschnittsergebnisse für ein Datim zurück.
		/// </summary>
		/// <param name="Date">Das Datum</param>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Durchschnittsergebnisse</returns>
		public CsPlayDataBase GetMiddleValue(DateTime Date,string UserID)
		{
			int i = 0;
			CsPlayDataBase RetVal = null;

			foreach (CsPlayDataBase Entry in this)
			{
				// The result object is made from the first entry of the whole list, matching or
				// not, only to get the right result type.
				if (RetVal == null){RetVal = Entry.GetResultObject();}
                if ((Entry.UserID == UserID || UserID == null) && Entry.Date.Date == Date.Date && Entry.Successful)
				{
					RetVal.Add(Entry);
					i++;
				}
			}
			
			// No successful entry on that day gives null, as does an empty list.
			if (RetVal == null || i == 0){return null;}

			// Integer average, e.g. times of 40 and 45 seconds give 85 / 2 = 42.
			RetVal.Div(i);

			// The result carries the Date passed in, time of day included, and the requested
			// UserID, which may be null.
			RetVal.Date = Date;
			RetVal.UserID = UserID;

			return RetVal;
		}

		/// <summary>
		/// Gibt die maximalen Ergebnisse für ein bestimmtes Datum zurück.
		/// </summary>
		/// <param name="Date">Das Datum</param>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die maximalen Ergebnisse</returns>
		public CsPlayDataBase GetMaxValue(DateTime Date,string UserID)
		{
			CsPlayDataBase Max = null;

			foreach (CsPlayDataBase Entry in this)
			{
                if ((Entry.UserID == UserID || UserID == null) && Entry.Date.Date == Date.Date && Entry.Successful)
				{
					// Strict comparison keeps the earliest of equal results.
					if (Max == null || Max.CompareTo(Entry) < 0)
					{
						// The clone keeps the stored entry unchanged when its Date is overwritten
						// below.
						Max = (CsPlayDataBase)Entry.Clone();
                        Max.Date = Date;
						Max.UserID = Entry.UserID;
					}
				}
			}

			return Max;
		}

        /// <summary>
        /// Gibt den Durchschnitts- oder Höchstwert zurück, der für ein Speilersolgreich über den Wechsel in einen anderen
        /// Schwierigkeitsgrad entscheidet.
        /// </summary>
        /// <param name="SuccessPercent">Ergebnis: die Erfolgsquote</param>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="UseMaxValue">true: der Höchstwert zählt, sonst der Durchschnittswert</param>
        /// <returns></returns>
        public CsPlayDataBase GetValueForLevelComputing(string UserID, out int SuccessPercent, bool UseMaxValue)
        {
            SuccessPercent = 0;
            // The day judged is the day of the newest successful result; failed games after it do
            // not move it.
            CsPlayDataBase newestData = GetNewestSuccessfulSavedPlayData(UserID);
            if (newestData == null) { return null; }
            CsPlayDataBase value;
            if (UseMaxValue)
            {
                value = GetMaxValue(newestData.Date.Date, UserID);
            }
            else
            {
                value = GetMiddleValue(newestData.Date.Date, UserID);
            }
            if (value == null) { return null; }
            // The rate covers that day up to now and is truncated, e.g. 2 of 3 games gives 66.
            SuccessPercent = (int)GetPercentSuccessfulEntries(UserID, value.Date.Date);
            return value;
        }

        /// <summary>
        /// Gibt eine Collection mit den Durchschnittsergebnissen zurück.
        /// </summary>
        /// <param name="UserId">Der Nutzer</param>
        /// <param name="StartDate">Die Start-Datum (Vor diesem Datum werden die Ergebnisse nicht in die Berechnung einbezogen)</param>
        /// <param name="Mode">Der Modus, in welchem die Durchschnittswere ausgerechnet werden (Tag, Woche, Monat)</param>
        /// <returns>Die Durchschnittsergebnisse</returns>
        public CsPlayDataCollectionBase GetMiddleValues(string UserId, DateTime StartDate, EsResultCollectMode Mode)
        {
            // Year 90 lies before any play date, so the first entry opens a group.
            DateTime lastDate = new DateTime(90, 1, 1);

            int counter = 0;
            CsPlayDataBase Middle = null;

            CsPlayDataCollectionBase retVal = new CsPlayDataCollectionBase();

            foreach (CsPlayDataBase Entry in this)
            {
                // Groups are runs of consecutive entries whose day, Sunday-started week or
                // calendar month matches the group's first day, so the list must be in date order
                // or one period splits into several averages. Entries of other users and failed
                // games still open and close groups; they only add nothing to the sum.
                if (Mode == EsResultCollectMode.Days && lastDate.Date != Entry.Date.Date ||
                    Mode == EsResultCollectMode.Weeks && !IsSameWeek(lastDate, Entry.Date) ||
                    Mode == EsResultCollectMode.Months && !IsSameMonth(lastDate, Entry.Date))
                {
                    // A group without a matching entry produces no element, so the returned
                    // collection has no element for periods without successful play.
                    if (counter != 0)
                    {
                        // Div divides integers, e.g. points 10 and 15 give 25 / 2 = 12.
                        Middle.Div(counter);
                        // The group is dated on the day of its first entry, not on the start of
                        // its week or month.
                        Middle.Date = lastDate;
                        Middle.UserID = UserId;
                        retVal.Add(Middle);

                        counter = 0;
                        Middle = null;
                    }

                    lastDate = Entry.Date.Date;
                }

                // The empty result object comes from whichever entry is reached first, matching or
                // not, only to get the right result type for Add and Div.
                if (Middle == null) { Middle = Entry.GetResultObject(); }

                if ((Entry.UserID == UserId || UserId == null) && Entry.Date.Date >= StartDate.Date && Entry.Successful)
                {
                    Middle.Add(Entry);
                    counter++;
                }
            }

            if (counter != 0)
            {
                Middle.Div(counter);
                Middle.Date = lastDate;
                Middle.UserID = UserId;
                retVal.Add(Middle);
            }

            return retVal;
        }

        /// <summary>
        /// Gibt eine Collection mit den Maximalergebnissen zurück.
        /// </summary>
        /// <param name="UserId">Der Nutzer</param>
        /// <param name="StartDate">Die Start-Datum (Vor diesem Datum werden die Ergebnisse nicht in die Berechnung einbezogen)</param>
        /// <param name="Mode">Der Modus, in welchem die Maximalwerte ausgerechnet werden (Tag, Woche, Monat)</param>
        /// <returns>Die Maximalergebnisse</returns>
        public CsPlayDataCollectionBase GetMaxValues(string UserId, DateTime StartDate, EsResultCollectMode Mode)
        {
            DateTime lastDate = new System.DateTime(90,1,1);

            CsPlayDataBase Max = null;

            CsPlayDataCollectionBase retVal = new CsPlayDataCollectionBase();

            foreach (CsPlayDataBase Entry in this)
            {
                // Same grouping as in GetMiddleValues, so the list must be in date order here as
                // well.
                if (Mode == EsResultCollectMode.Days && lastDate.Date != Entry.Date.Date ||
                    Mode == EsResultCollectMode.Weeks && !IsSameWeek(lastDate, Entry.Date) ||
                    Mode == EsResultCollectMode.Months && !IsSameMonth(lastDate, Entry.Date))
                {
                    if (Max != null)
                    {
                        Max.Date = lastDate;
                        Max.UserID = UserId;
                        retVal.Add(Max);

                        Max = null;
                    }

                    lastDate = Entry.Date.Date;
                }

                if ((Entry.UserID == UserId || UserId == null) && Entry.Date.Date >= StartDate.Date && Entry.Successful)
                {
                    // Strict comparison keeps the earliest of equal results.
                    if (Max == null || Max.CompareTo(Entry) < 0)
                    {
                        // The clone keeps the stored entry unchanged when Date and UserID are
                        // overwritten below.
                        Max = Entry.Clone();
                    }
                }
            }

            if (Max != null)
            {
                Max.Date = lastDate;
                Max.UserID = UserId;
                retVal.Add(Max);
            }

            return retVal;
        }

        /// <summary>
        /// Löscht alle Daten, bis auf die von dem angegebenen Nutzer
        /// </summary>
        /// <param name="userId">Der Nutzer</param>
        internal void DeleteAllButThisUser(string userId)
        {
            int max = this.Count;
            int curr = max - 1;

            // Walking backwards keeps the unvisited indices valid after RemoveAt.
            for (int i = curr; i >= 0; i--)
            {
                CsPlayDataBase playData = this[i] as CsPlayDataBase;

                if (playData.UserID != userId)
                {
                    this.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Importieren neuer PlayDaten
        /// </summary>
        /// <param name="importPlayData">Die zu importierenden PlayDaten</param>
        internal void ImportPlayData(CsPlayDataCollectionBase importPlayData, string userId)
        {
            // The first delegate assigns each imported object itself to userId and accepts it.
            this.MergeSortedLists(importPlayData,
            delegate(object entry)
            {
                ((CsPlayDataBase)entry).UserID = userId;
                return true;
            }
            , delegate(object item1, object item2)
            {
                CsPlayDataBase PlayData1 = (CsPlayDataBase)item1;
                CsPlayDataBase PlayData2 = (CsPlayDataBase)item2;

                int dateDiff = PlayData1.Date.CompareTo(PlayData2.Date);
                // Entries are ordered by full timestamp; at equal timestamps an entry of another
                // user compares as smaller, one of userId as equal.
                if (dateDiff != 0)
                {
                    return dateDiff;
                }
                else if (PlayData1.UserID != userId)
                {
                    return -1;
                }
                return 0;
            }
            , delegate(object item1, object item2)
            {
                // For entries that compare equal, item1 is the one returned.
                return item1;
            }
            );
        }

        public int GetDaysDiff()
        {
            bool someEntryAvailable = false;
            DateTime firstDate = new DateTime(2050, 1, 02);
            DateTime lastDate = new DateTime(1990,1,1);

            foreach (CsPlayDataBase entry in this)
            {
                if (entry.Date < firstDate) { firstDate = entry.Date; }
                if (entry.Date > lastDate) { lastDate = entry.Date; }
                someEntryAvailable = true;
            }
            if (!someEntryAvailable) { return 0; }
            // Spans all users; whole days are truncated, e.g. 2 days 20 hours give 2. An empty
            // collection gives 0 through the flag above.
            return (int)(lastDate - firstDate).TotalDays;
        }

        /// <summary>
        /// Returns midnight of the Sunday that begins the week, e.g. a Wednesday goes back 3 days.
        /// </summary>
        public DateTime GetWeek(DateTime Date)
        {
            switch (Date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return Date.Date;
                case DayOfWeek.Monday:
                    return Date.Date.AddDays(-1);
                case DayOfWeek.Tuesday:
                    return Date.Date.AddDays(-2);
                case DayOfWeek.Wednesday:
                    return Date.Date.AddDays(-3);
                case DayOfWeek.Thursday:
                    return Date.Date.AddDays(-4);
                case DayOfWeek.Friday:
                    return Date.Date.AddDays(-5);
                case DayOfWeek.Saturday:
                    return Date.Date.AddDays(-6);
                default:
                    return Date.Date;
            }
        }

        private bool IsSameMonth(DateTime Date1, DateTime Date2)
        {
            if (Date1.Year == Date2.Year && Date1.Month == Date2.Month) { return true; }
            return false;
        }

        /// <summary>
        /// Weeks run Sunday to Saturday. Dates 7 or more days apart are never in the same week;
        /// otherwise the days left in the earlier date's week decide, e.g. Wednesday (3 days left)
        /// and the Friday after give true, Wednesday and the following Sunday give false.
        /// </summary>
        private bool IsSameWeek(DateTime Date1, DateTime Date2)
        {
            DateTime first, second;
            if (Date1 < Date2)
            {
                first = Date1;
                second = Date2;
            }
            else
            {
                first = Date2;
                second = Date1;
            }
            TimeSpan diff = second.Date - first.Date;
            if (diff.TotalDays >= 7) { return false; }

            int daysToEndOfWeek;
            switch (first.DayOfWeek)
            {
                case DayOfWeek.Sunday: daysToEndOfWeek = 6; break;
                case DayOfWeek.Monday: daysToEndOfWeek = 5; break;
                case DayOfWeek.Tuesday: daysToEndOfWeek = 4; break;
                case DayOfWeek.Wednesday: daysToEndOfWeek = 3; break;
                case DayOfWeek.Thursday: daysToEndOfWeek = 2; break;
                case DayOfWeek.Friday: daysToEndOfWeek = 1; break;
                case DayOfWeek.Saturday: daysToEndOfWeek = 0; break;
                default: daysToEndOfWeek = 0; break;
            }

            if (diff.TotalDays > daysToEndOfWeek) { return false; }
            return true;
        }

        public DateTime GetMonth(DateTime Date)
        {
            switch (Date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return Date.Date;
                case DayOfWeek.Monday:
                    return Date.Date.AddDays(-1);
                case DayOfWeek.Tuesday:
                    return Date.Date.AddDays(-2);
                case DayOfWeek.Wednesday:
                    return Date.Date.AddDays(-3);
                case DayOfWeek.Thursday:
                    return Date.Date.AddDays(-4);
                case DayOfWeek.Friday:
                    return Date.Date.AddDays(-5);
                case DayOfWeek.Saturday:
                    return Date.Date.AddDays(-6);
                default:
                    return Date.Date;
            }
        }
	}

	/// <summary>
	/// Entry für ein Resultat mit Punkten.
	/// </summary>
	[Serializable]
	public class CsPlayResultPoints : CsPlayDataBase
	{
		/// <summary>
		/// Legt ein neues Objekt an.
		/// </summary>
		/// <param name="userId">Der Nutzer vom Eintrag</param>
		public CsPlayResultPoints(string userId) : base(userId) {}

        /// <summary>
        /// Dummy-Konstruktor.
        /// </summary>
        public CsPlayResultPoints() {}

        private int points = 0;
        /// <summary>
        /// Die Punkte als Ergebniss
        /// </summary>
        public int Points
        {
            get { return points; }
            set { points = value; }
        }


        private int additionalInfo = 0;
        /// <summary>
        /// Zusätzlicher Wert
        /// </summary>
        public int AdditionalInfo
        {
            get { return additionalInfo; }
            set { additionalInfo = value; }
        }

        #region Overridden Functions from CsPlayDataBase
        /// <summary>
        /// Erstellt eine Kopie des Objektes.
        /// </summary>
		public override CsPlayDataBase Clone()
		{
			return (CsPlayDataBase)this.MemberwiseClone();
		}

        /// <summary>
        /// Vergleich des aktuellen Objektes mit einem anderen Archiv-Eintrag
        /// </summary>
        /// <param name="Res2">Ein anderer Archiv-Eintrag</param>
        /// <returns>Die Differenz</returns>
        public override int CompareTo(Object Res2)
        {
            // More points rank higher.
            return this.points.CompareTo(((CsPlayResultPoints)Res2).points);
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <returns>Der String</returns>
        public override string ToString()
        {
            return this.points.ToString();
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <param name="isAggregation">Soll der String für eine Zusammenfassung erstellt werden?</param>
        /// <returns>Der String</returns>
        public override string ToString(bool isAggregation)
        {
            string retVal = base.ToString(isAggregation);
            if (retVal != string.Empty) { retVal += "\n"; }
            retVal += string.Format("{0} Punkte", this.points);
            return retVal;
        }

        /// <summary>
        /// Gibt ein Objekt zurück, welches vom selben Typ ist, jedoch über keine Werte verfügt.
        /// </summary>
        /// <returns>Das Archiv-Eintragsobjekt</returns>
        public override CsPlayDataBase GetResultObject()
        {
            return new CsPlayResultPoints();
        }

        /// <summary>
        /// Addiert ein Archiv-Eintrag wie ein anderer, ohne dabei die Basic-Daten zu addieren.
        /// </summary>
        /// <param name="Val">Der hinzuzufügende Eintrag</param>
        public override void Add(CsPlayDataBase Val)
        {
            base.Add(Val);
            // Val must be of the same result type, or the cast throws.
            this.Points += ((CsPlayResultPoints)Val).Points;
        }

        /// <summary>
        /// Dividiert alle Werte des Archiv-Eintrags durch einen Wert, ohne dabei die Basic-Daten zu manipulieren.
        /// </summary>
        /// <param name="Val">Die Zahl durch die dividiert werden soll</param>
        public override void Div(int Val)
        {
            base.Div(Val);
            // Integer division; Val 0 throws DivideByZeroException, so callers pass a count above
            // zero.
            this.Points /= Val;
        }

        /// <summary>
        /// Gibt den statistischen Wert des Eintrags zurück.
        /// </summary>
        /// <returns>Der statistische Wert</returns>
        public override int GetStatisticValue()
        {
            return this.Points;
        }
        #endregion
	}

    /// <summary>
    /// Entry für ein Resultat mit Punkten und Zeit.
    /// </summary>
    [Serializable]
    public class CsPlayResultPointsTime : CsPlayDataBase
    {
        /// <summary>
        /// Legt ein neues Objekt an.
        /// </summary>
        /// <param name="userId">Der Nutzer vom Eintrag</param>
        public CsPlayResultPointsTime(string userId) : base(userId) { }

        /// <summary>
        /// Dummy-Konstruktor.
        /// </summary>
        public CsPlayResultPointsTime() { }

        private int time = 0;
        /// <summary>
        /// Zeit, die benötigt wurde
        /// </summary>
        public int Time
        {
            get { return time; }
            set { time = value; }
        }

        private int points = 0;
        /// <summary>
        /// Die Punkte als Ergebniss
        /// </summary>
        public int Points
        {
            get { return points; }
            set { points = value; }
        }

        #region Overridden Functions from CsPlayDataBase
        /// <summary>
        /// Erstellt eine Kopie des Objektes.
        /// </summary>
        public override CsPlayDataBase Clone()
        {
            return (CsPlayDataBase)this.MemberwiseClone();
        }

        /// <summary>
        /// Vergleich des aktuellen Objektes mit einem anderen Archiv-Eintrag
        /// </summary>
        /// <param name="Res2">Ein anderer Archiv-Eintrag</param>
        /// <returns>Die Differenz</returns>
        public override int CompareTo(Object Res2)
        {
            int retVal = this.Points.CompareTo(((CsPlayResultPointsTime)Res2).Points);

            //bei gleichen Ergebnissen, gewinnt derjenige mit weniger Zeit
            if (retVal == 0)
            {
                // At equal points less time ranks higher, e.g. 50 points in 90 s beat 50 points in
                // 120 s.
                return -this.time.CompareTo(((CsPlayResultPointsTime)Res2).time);
            }

            return retVal;
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <returns>Der String</returns>
        public override string ToString()
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(this.time);
            String retval = this.Points.ToString() + "    (";
            // Minutes is the minutes part of the span, e.g. 80 points in 125 s give "80    (2 Min
            // 05 Sek)".
            retval += timeSpan.Minutes.ToString() + " Min " + timeSpan.Seconds.ToString("00") + " Sek";
            retval += ")";
            return retval;
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <param name="isAggregation">Soll der String für eine Zusammenfassung erstellt werden?</param>
        /// <returns>Der String</returns>
        public override string ToString(bool isAggregation)
        {
            string retVal = base.ToString(isAggregation);
            if (retVal != string.Empty) { retVal += "\n"; }
            retVal += this.ToString();
            return retVal;
        }

        /// <summary>
        /// Gibt ein Objekt zurück, welches vom selben Typ ist, jedoch über keine Werte verfügt.
        /// </summary>
        /// <returns>Das Archiv-Eintragsobjekt</returns>
        public override CsPlayDataBase GetResultObject()
        {
            return new CsPlayResultPointsTime();
        }

        /// <summary>
        /// Addiert ein Archiv-Eintrag wie ein anderer, ohne dabei die Basic-Daten zu addieren.
        /// </summary>
        /// <param name="Val">Der hinzuzufügende Eintrag</param>
        public override void Add(CsPlayDataBase Val)
        {
            base.Add(Val);
            this.Points += ((CsPlayResultPointsTime)Val).Points;
            this.Time += ((CsPlayResultPointsTime)Val).Time;
        }

        /// <summary>
        /// Dividiert alle Werte des Archiv-Eintrags durch einen Wert, ohne dabei die Basic-Daten zu manipulieren.
        /// </summary>
        /// <param name="Val">Die Zahl durch die dividiert werden soll</param>
        public override void Div(int Val)
        {
            base.Div(Val);
            this.Points /= Val;
            // Integer division, e.g. a summed time of 125 over 2 entries gives 62.
            this.Time /= Val;
        }

        /// <summary>
        /// Gibt den statistischen Wert des Eintrags zurück.
        /// </summary>
        /// <returns>Der statistische Wert</returns>
        public override int GetStatisticValue()
        {
            return this.Points;
        }
        #endregion
    }

	/// <summary>
	/// Entry für ein Resultat mit Zeit.
	/// </summary>
	[Serializable]
	public class CsPlayResultTime : CsPlayDataBase
	{
		/// <summary>
		/// Legt ein neues Objekt an.
		/// </summary>
		/// <param name="userId">Der Nutzer vom Eintrag</param>
		public CsPlayResultTime(string userId) : base(userId) {}

        /// <summary>
        /// Dummy-Konstruktor.
        /// </summary>
        public CsPlayResultTime() {}

        private int time = 0;
        /// <summary>
        /// Die Zeit als Ergebnis
        /// </summary>
        public int Time
        {
            get { return time; }
            set { time = value; }
        }

        private int additionalInfo = 0;
        /// <summary>
        /// Zusätzlicher Wert
        /// </summary>
        public int AdditionalInfo
        {
            get { return additionalInfo; }
            set { additionalInfo = value; }
        }

        #region Overridden Functions from CsPlayDataBase
        /// <summary>
        /// Erstellt eine Kopie des Objektes.
        /// </summary>
		public override CsPlayDataBase Clone()
		{
			return (CsPlayDataBase)this.MemberwiseClone();
		}

        /// <summary>
        /// Vergleich des aktuellen Objektes mit einem anderen Archiv-Eintrag
        /// </summary>
        /// <param name="Res2">Ein anderer Archiv-Eintrag</param>
        /// <returns>Die Differenz</returns>
        public override int CompareTo(Object Res2)
        {
            //weniger Zeit ist das bessere Ergebnis
            return -this.time.CompareTo(((CsPlayResultTime)Res2).time);
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <returns>Der String</returns>
        public override string ToString()
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(this.time);

            // E.g. 45 s give "45 Sek", 125 s give "2 Min  05 Sek".
            if (timeSpan.Minutes > 0)
            {
                return timeSpan.Minutes.ToString() + " Min  " + timeSpan.Seconds.ToString("00") + " Sek";
            }
            else
            {
                return timeSpan.Seconds.ToString() + " Sek";
            }
        }

        /// <summary>
        /// Speichert den Archiv-Eintrag als String ab.
        /// </summary>
        /// <param name="isAggregation">Soll der String für eine Zusammenfassung erstellt werden?</param>
        /// <returns>Der String</returns>
        public override string ToString(bool isAggregation)
        {
            string retVal = base.ToString(isAggregation);
            if (retVal != string.Empty) { retVal += "\n"; }
            retVal += this.ToString();
            return retVal;
        }

        /// <summary>
        /// Gibt ein Objekt zurück, welches vom selben Typ ist, jedoch über keine Werte verfügt.
        /// </summary>
        /// <returns>Das Archiv-Eintragsobjekt</returns>
        public override CsPlayDataBase GetResultObject()
        {
            return new CsPlayResultTime();
        }

        /// <summary>
        /// Addiert ein Archiv-Eintrag wie ein anderer, ohne dabei die Basic-Daten zu addieren.
        /// </summary>
        /// <param name="Val">Der hinzuzufügende Eintrag</param>
        public override void Add(CsPlayDataBase Val)
        {
            base.Add(Val);
            this.Time += ((CsPlayResultTime)Val).Time;
        }

        /// <summary>
        /// Dividiert alle Werte des Archiv-Eintrags durch einen Wert, ohne dabei die Basic-Daten zu manipulieren.
        /// </summary>
        /// <param name="Val">Die Zahl durch die dividiert werden soll</param>
        public override void Div(int Val)
        {
            base.Div(Val);
            this.Time /= Val;
        }

        /// <summary>
        /// Gibt den statistischen Wert des Eintrags zurück.
        /// </summary>
        /// <returns>Der statistische Wert</returns>
        public override int GetStatisticValue()
        {
            return this.Time;
        }
        #endregion
	}

	/// <summary>
	/// Entry für eine Spieldauer.
	/// </summary>
	[Serializable]
	public class CsPlayTime : CsPlayDataBase
	{
		/// <summary>
		/// Legt ein neues Objekt an.
		/// </summary>
		/// <param name="userId">Der Nutzer vom Eintrag</param>
		public CsPlayTime(string userId) : base(userId) {}

        /// <summary>
        /// Dummy-Konstruktor.
        /// </summary>
        public CsPlayTime() { }

        #region Overridden Functions from CsPlayDataBase
        /// <summary>
        /// Erstellt eine Kopie des Objektes.
        /// </summary>
		public override CsPlayDataBase Clone()
		{
			return (CsPlayDataBase)this.MemberwiseClone();
		}        
        #endregion

		#region Duration
        /// <summary>
        /// Dauer als Zeitspanne
        /// </summary>
        [XmlIgnore]
        public TimeSpan Duration
        {
            // Duration is stored only through InternalDuration in whole seconds; values over 59
            // are accepted, e.g. 150 gives 2:30.
            get { return new TimeSpan(0, 0, 0, this.InternalDuration); }
            // Fractional seconds are cut, e.g. 90.7 s stores 90.
            set { this.InternalDuration = (int)value.TotalSeconds; }
        }

        /// <summary>
        /// Interne Dauer in Sekunden
        /// </summary>
        public int InternalDuration { get; set; }

        #endregion
	}

	/// <summary>
	/// Its queries cast every element to CsPlayTime, so only such entries may be added.
	/// </summary>
	[Serializable]
	public class CsPlayTimeCollection: CsPlayDataCollectionBase
	{
		public CsPlayTimeCollection()
		{
		}

		/// <summary>
		/// Gibt die Dauer der Spiele eines Nutzers zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <returns>Die Dauer</returns>
		public TimeSpan GetPlayTime(string UserID)
		{
			return this.GetPlayTime(UserID,DateTime.Now - new DateTime(1980,1,1));
		}

		/// <summary>
		/// Gibt die Dauer der Spiele eines Nutzers, welcher seit einem bestimmten Zeitraum gespielt wurde, zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Dauer</returns>
		public TimeSpan GetPlayTime(string UserID,System.TimeSpan Since)
		{
			return this.GetPlayTime(UserID,DateTime.Now - Since);
		}

		/// <summary>
		/// Gibt die Dauer der Spiele eines Nutzers, welcher seit einem bestimmten Datum gespielt wurde, zurück.
		/// </summary>
		/// <param name="UserID">Der Nutzer</param>
		/// <param name="Since">Der Zeitraum</param>
		/// <returns>Die Dauer</returns>
		public TimeSpan GetPlayTime(string UserID,System.DateTime Since)
		{
			System.TimeSpan RetVal = TimeSpan.Zero;

            // Only hours and minutes are removed; seconds and fractions stay, e.g. 14:37:25
            // becomes 00:00:25 of that day.
            Since = Since.AddHours(-Since.Hour);
            Since = Since.AddMinutes(-Since.Minute);

            foreach (CsPlayTime Entry in this)
			{
				// No null wildcard here: only entries of exactly this UserID count.
				if (Entry.Date >= Since && Entry.UserID == UserID)
				{
					RetVal += Entry.Duration;
				}
			}
			return RetVal;
		}

        /// <summary>
        /// Gibt die Dauer der Spiele eines Nutzers, welcher zwischen einem bestimmten Datum gespielt wurde, zurück.
        /// </summary>
        /// <param name="UserID">Der Nutzer</param>
        /// <param name="StartDatum">von...</param>
        /// <param name="EndeDatum">...bis</param>
        /// <returns>Die Dauer</returns>
        public TimeSpan GetPlayTime(string UserID, System.DateTime StartDatum, System.DateTime EndeDatum)
        {
            System.TimeSpan RetVal = TimeSpan.Zero;

            StartDatum = StartDatum.Date;
            // The end bound is the midnight after EndeDatum and is inclusive, e.g. 3 to 5 May
            // covers 3 May 00:00 through 6 May 00:00. A null UserID counts all users.
            EndeDatum = EndeDatum.Date.AddDays(1);

            foreach (CsPlayTime Entry in this)
            {
                if (Entry.Date >= StartDatum && Entry.Date <= EndeDatum && (Entry.UserID == UserID || UserID == null))
                {
                    RetVal += Entry.Duration;
                }
            }
            return RetVal;
        }

        public System.Collections.Hashtable GetPlayDates(string UserId, System.DateTime StartDatum, System.DateTime EndeDatum)
        {
            StartDatum = StartDatum.Date;
            EndeDatum = EndeDatum.Date.AddDays(1);

            System.Collections.Hashtable retVal = new Hashtable();

            foreach (CsPlayTime Entry in this)
            {
                DateTime Date = Entry.Date.Date;
                if (Date >= StartDatum && Date < EndeDatum && Entry.UserID == UserId)
                {
                    // One key per day at midnight; days without play have no key.
                    if (!retVal.ContainsKey(Date)) { retVal[Date] = TimeSpan.Zero; }
                    retVal[Date] = (System.TimeSpan)retVal[Date] + Entry.Duration;
                }
            }

            return retVal;
        }
	}

	/// <summary>
	/// Zusammenfassung für CsTagesAuswertungsEntry.
	/// </summary>
	[Serializable]
	public class CsTagesAuswertungsEntry
	{
        public DateTime Date 
        {
            get { return date; }
            // The time of day is dropped, so entries compare by day.
            set { date = value.Date; }
        }

        private DateTime date;
		private int anzahlTagesprogramme;
		private TimeSpan trainingsdauer = TimeSpan.Zero;

        public int AnzahlTagesprogramme
        {
            get { return anzahlTagesprogramme; }
            set { anzahlTagesprogramme = value; }
        }

		public TimeSpan Trainingsdauer
		{
			get { return trainingsdauer; }
			set { trainingsdauer = value; }
		}

		public CsTagesAuswertungsEntry(System.DateTime EntryDate)
		{
			this.Date = EntryDate;
		}

		public override string ToString()
		{
            return String.Format("{0} Tagesprogramme: {1}  Trainingsdauer: {2}", date.ToShortDateString(), anzahlTagesprogramme.ToString(), trainingsdauer.ToString());
		}
	}

	/// <summary>
	/// Beschreibt ein Tagesprogramm.
	/// </summary>
    [Serializable]
    public class CsTagesprogramm
    {
        /// <summary>
        /// Wird ein Programm gerade ausgeführt?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public static bool TagesprogrammIsRunning
        {
            get
            {
                // MayRun is evaluated first, so CurrentUser and its Tagesprogramm are non-null
                // before Active is read; a standard user never has a running programme.
                return CsTagesprogramm.TagesprogrammMayRun && CsUser.CurrentUser.Tagesprogramm.Active;
            }
        }

        /// <summary>
        /// Darf ein Programm gestartet werden?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public static bool TagesprogrammMayRun
        {
            get
            {
                return (CsUser.CurrentUser != null && CsUser.CurrentUser.Tagesprogramm != null && !CsUser.CurrentUser.IsStandardUser);
            }
        }

        /// <summary>
        /// Darf ein Programm gestoppt werden?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public static bool TagesprogrammMayBeCanceled
        {
            get
            {
                // Cancelling is blocked only when the programme was started automatically and
                // AutomatischStarten is still on.
                return CsUser.CurrentUser != null && CsUser.CurrentUser.Tagesprogramm != null &&
                    (!CsUser.CurrentUser.Tagesprogramm.IsAutoStarted || !CsUser.CurrentUser.Tagesprogramm.AutomatischStarten);
            }
        }

        /// <summary>
        /// Darf der Zustand des Programmes geändert werden?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public static bool TagesprogrammActiveStateMayChange
        {
            get
            {
                // A running programme can only change by being stopped, a stopped one only by
                // being started.
                if (CsTagesprogramm.TagesprogrammIsRunning)
                {
                    return CsTagesprogramm.TagesprogrammMayBeCanceled;
                }
                else
                {
                    return CsTagesprogramm.TagesprogrammMayRun;
                }
            }
        }

        public DateTime CreationDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Not serialized and ignored by XML, so a loaded programme is inactive until Active is set
        /// or AutoActivateIfConfigured runs.
        /// </summary>
        [NonSerialized]
        private bool active;

        /// <summary>
        /// Ist das Tagesprogram aktiv?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public bool Active
        {
            get { return this.active; }
            set
            {
                // Setting true while already active still rebuilds the auto programme but keeps
                // StartDate; only a switch from inactive resets it.
                bool lastActive = this.active;
                this.active = value;
                if (this.active)
                {
                    this.Starten(!lastActive);
                }
                else
                {
                    // Deactivation clears IsAutoStarted, so the cancel rule does not outlive the
                    // run.
                    this.IsAutoStarted = false;
                }
            }
        }

        /// <summary>
        /// Zeitpunkt, zu dem das Tagesprogramm gestartet wurde
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public DateTime StartDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Wurde das Programm automatisch gestartet?
        /// </summary>
        [XmlIgnore()]
        [AutoCopy(false)]
        public bool IsAutoStarted { get; set; }

        /// <summary>
        /// Wird das Tagesprogramm automatisch erstellt?
        /// </summary>
        public bool AutomatischErstellen { get; set; } = true;

        /// <summary>
        /// Wird das Tagesprogramm automatisch gestartet?
        /// </summary>
        public bool AutomatischStarten { get; set; } = false;

        /// <summary>
        /// Sollen die nicht ausgewählten Spiele gesperrt werden?
        /// </summary>
        public bool LockNonselectedGames { get; set; } = false;

        /// <summary>
        /// Die selektierten Spiele
        /// </summary>
        public ArrayList SelectedGames { get; set; } = new ArrayList();

        /// <summary>
        /// Dummy-Konstruktor
        /// </summary>
        public CsTagesprogramm() { }

        public void Starten(bool restart)
        {
            // Writes the field, not Active, so the setter does not call Starten again.
            this.active = true;
            if (this.AutomatischErstellen)
            {
                this.ErzeugeAutoTagesprogramm();
            }
            if (restart)
            {
                // Completion is checked against StartDate, so only games played after a restart
                // count.
                this.StartDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Kann ein Spiel ausgewählt werden?
        /// </summary>
        /// <param name="GameId">Das Spiel</param>
        /// <returns>Richtig, falls es ausgewählt werden kann</returns>
        public bool ShouldBeEnabled(EsGames GameId)
        {
            // Every game stays playable unless locking is on and the programme is active.
            if (this.LockNonselectedGames == false || this.Active == false) { return true; }
            return this.IsSelected(GameId);
        }

        /// <summary>
        /// Ist das Spiel im Tagesprogramm ausgewählt?
        /// </summary>
        public bool IsSelected(EsGames GameId)
        {
            foreach (EsGames Message in this.SelectedGames)
            {
                if (Message == GameId) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Ist ein Spiel ausgewählt?
        /// </summary>
        /// <returns>Richtig, falls ein Spiel ausgewählt wurde</returns>
        public bool IsAnySelected()
        {
            // Auto-creation counts as a selection even while SelectedGames is empty, since games
            // are picked when it starts.
            return this.AutomatischErstellen == true || (this.SelectedGames != null && this.SelectedGames.Count > 0);
        }

        /// <summary>
        /// Überprüft, ob das Tagesprogram erfüllt wurde.
        /// </summary>
        /// <param name="User">Der Nutzer, der überprüft werden soll</param>
        /// <returns>Ist das Tagesprogramm erfüllt</returns>
        public bool CheckTagesprogrammErfüllt(CsUser User)
        {
            // An active programme without selected games is complete at once.
            if (!this.Active) { return false; }

            foreach (EsGames GameId in this.SelectedGames)
            {
                bool IsSuccessful;
                // TagProgForceSuccess decides whether a game needs a successful result since
                // StartDate or any play since then.
                if (CsApplicationConfig.Data.TagProgForceSuccess) { IsSuccessful = User.HatErfolgreichTrainiert(GameId, this.StartDate); }
                else { IsSuccessful = User.HatTrainiert(GameId, this.StartDate); }

                if (!IsSuccessful) { return false; }
            }

            // Deactivating before saving makes a second call return false, so completion is stored
            // once per activation.
            this.Active = false;

            User.SpeichereErfüllungDesTagesprogramms();

            return true;
        }

        /// <summary>
        /// Aktiviere das Tagesprogramm, falls es automatisch aktiviert werden soll.
        /// </summary>
        public void AutoActivateIfConfigured()
        {
            // Active is set before IsAutoStarted because setting Active to false clears
            // IsAutoStarted; the next assignment sets the final value.
            bool isActive = this.IsAnySelected() && this.AutomatischStarten;
            this.Active = isActive;
            this.IsAutoStarted = isActive;
        }

        /// <summary>
        /// Erstellt ein Auto-Tagesprogramm aus den Pflichtübungen und zufällig gewählten weiteren Spielen
        /// </summary>
        private void ErzeugeAutoTagesprogramm()
        {
            // Without configuration the previous selection is kept.
            if (CsApplicationConfig.Data == null || CsApplicationConfig.Data.TagProgPflichtübungen == null) { return; }

            this.SelectedGames.Clear();
            this.SelectedGames.AddRange(CsApplicationConfig.Data.TagProgPflichtübungen);

            // E.g. 5 exercises with 2 mandatory give 3 random extras; if the mandatory list is as
            // long or longer, none are added.
            int AnzahlZusatzSpiele = CsApplicationConfig.Data.TagProgAnzahlÜbungen - this.SelectedGames.Count;
            for (int i = 0; i < AnzahlZusatzSpiele; i++)
            {
                int GameId;
                int GameCount = CsGameProperties.Games.Count;
                do
                {
                    // The upper bound of Next is exclusive, so ids run from 1 to GameCount.
                    GameId = FmRandom.rnd.Next(1, GameCount + 1);
                } while (this.SelectedGames.IndexOf(GameId) != -1);

                this.SelectedGames.Add(GameId);
            }
        }

    }
}
