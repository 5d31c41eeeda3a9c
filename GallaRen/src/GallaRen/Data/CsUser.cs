/*
 * Serializable user record holding id, name, form-of-address and voice-comment settings, a daily
 * program, and the times that program was fulfilled. Static members reach the current user through
 * CsApplicationData. They return null or false while that data is not loaded, but CurrentUserId
 * reads it without that check. The training checks take the play results for one game and compare
 * the date of this user's newest saved entry, or newest successful one, with a start date.
 * AdjustSettingsAfterSelection runs when a user is selected: it switches off the time limit and
 * lets the daily program activate itself.
 */
using System;
using System.Collections;
using GallaRen.Controls;

namespace GallaRen.Data
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(CsTagesprogramm))] 
    public class CsUser
    {
        /// <summary>
        /// New users start with formal address and with voice comments switched on.
        /// </summary>
        private bool anredeMitDu = false;
        private bool anwenderWillSprachkommentare = true;

        private string id;
        private string name;
        private CsTagesprogramm tagesprogramm = new CsTagesprogramm();
        /// <summary>
        /// Holds DateTime values, one added per SpeichereErfüllungDesTagesprogramms call.
        /// </summary>
        private ArrayList erfüllteTagesprogramme = new ArrayList();


        /// <summary>
        /// False when there is no current user, including before application data is loaded.
        /// </summary>
        public static bool CurrentUserAnredeMitDu
        {
            get
            {
                return (CurrentUser != null && CurrentUser.AnredeMitDu);
            }
        }

        public static bool CurrentUserAnwenderWillSprachkommentare
        {
            get
            {
                return (CurrentUser != null && CurrentUser.AnwenderWillSprachkommentare);
            }
        }

        /// <summary>
        /// The getter returns null instead of failing before application data is loaded, and the
        /// setter then does nothing.
        /// </summary>
        [AutoCopy(false)]
        public static CsUser CurrentUser
        {
            get
            {
                if (!CsApplicationData.IsApplicationDataLoaded)
                {
                    return null;
                }

                return CsApplicationData.Data.CurrentUser;
            }
            internal set
            {
                if (!CsApplicationData.IsApplicationDataLoaded)
                {
                    return;
                }
                CsApplicationData.Data.CurrentUser = value;
            }
        }


        /// <summary>
        /// Unlike CurrentUser, this reads CsApplicationData.Data without checking
        /// IsApplicationDataLoaded.
        /// </summary>
        public static string CurrentUserId
        {
            get
            {
                return CsApplicationData.Data.CurrentUserId;
            }
        }

        [AutoCopy(false)]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [AutoCopy(false)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [AutoCopy(true)]
        public bool AnredeMitDu
        {
            get
            {
                return anredeMitDu;
            }
            set
            {
                anredeMitDu = value;
            }
        }

        [AutoCopy(true)]
        public bool AnwenderWillSprachkommentare
        {
            get
            {
                return anwenderWillSprachkommentare;
            }
            set
            {
                anwenderWillSprachkommentare = value;
            }
        }

        [AutoCopy(false)]
        public CsTagesprogramm Tagesprogramm
        {
            get
            {
                return tagesprogramm;
            }
            set
            {
                tagesprogramm = value;
            }
        }

        [AutoCopy(false)]
        public System.Collections.ArrayList ErfüllteTagesprogramme
        {
            get
            {
                return erfüllteTagesprogramme;
            }
            set
            {
                erfüllteTagesprogramme = value;
            }
        }


        /// <summary>
        /// Gibt an, ob es der "Kein Anwender ausgewählt"-Anwender ist.
        /// </summary>
        [AutoCopy(false)]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsStandardUser
        {
            get
            {
                // The standard user is recognised only by the fixed Id "1" set in
                // CreateStandardUser.
                return (this.Id == "1");
            }
        }

        /// <summary>
        /// Erzeugt den Standard-Anwender.
        /// </summary>
        public static CsUser CreateStandardUser()
        {
            CsUser user = new CsUser();

            user.Id = "1"; // Feste ID für den User, damit er (einmalig!) erkannt wird.
            user.Name = "Kein Anwender ausgewählt";

            return user;
        }

        /// <summary>
        /// False for null, empty and "1"; a Guid string from CreateId gives true.
        /// </summary>
        public static bool IsRealUserId(string userId)
        {
            return !string.IsNullOrEmpty(userId) && userId != "1";
        }


        public CsUser()
        {
        }

        public override string ToString()
        {
            return name;
        }

        public string CreateId()
        {
            // Replaces any existing id with a new Guid in its default 36-character hyphenated form
            // and returns it.
            id = System.Guid.NewGuid().ToString();
            return id;
        }

        /// <summary>
        /// Passes today's date at midnight, so any entry dated today counts.
        /// </summary>
        public bool HatHeuteTrainiert(EsGames gameId)
        {
            return HatTrainiert(gameId, System.DateTime.Now.Date);
        }

        /// <summary>
        /// True only if this user's newest saved entry for the game has a date on or after
        /// StartDatum; false when the game has no results or the user has no entry.
        /// </summary>
        public bool HatTrainiert(EsGames gameId, System.DateTime StartDatum)
        {
            CsPlayDataCollectionBase data = CsApplicationData.GetGamePlayResults(gameId);
            if (data == null)
                return false;

            CsPlayDataBase info = data.GetNewestSavedPlayData(this.Id);
            if (info == null)
                return false;

            // The comparison is inclusive: an entry dated exactly StartDatum counts.
            if (info.Date >= StartDatum)
                return true;
            else
                return false;
        }

        public bool HatHeuteErfolgreichTrainiert(EsGames gameId)
        {
            return HatErfolgreichTrainiert(gameId, System.DateTime.Now.Date);
        }

        public bool HatErfolgreichTrainiert(EsGames gameId, System.DateTime StartDatum)
        {
            CsPlayDataCollectionBase data = CsApplicationData.GetGamePlayResults(gameId);
            if (data == null)
                return false;

            // Only the newest successful entry is checked; newer unsuccessful entries do not
            // change the result.
            CsPlayDataBase info = data.GetNewestSuccessfulSavedPlayData(this.Id);
            if (info == null)
                return false;

            if (info.Date >= StartDatum)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Passes this user's Id to the shared AllPlayData for the given date range.
        /// </summary>
        public Hashtable ErzeugeTagesauswertung(System.DateTime StartDatum, System.DateTime EndeDatum)
        {
            return CsApplicationData.Data.AllPlayData.ErzeugeTagesauswertung(this.Id, StartDatum, EndeDatum);
        }

        /// <summary>
        /// Passes this user so the daily program checks against this user's data.
        /// </summary>
        public bool CheckTagesprogrammErfüllt()
        {
            return this.Tagesprogramm.CheckTagesprogrammErfüllt(this);
        }

        public void SpeichereErfüllungDesTagesprogramms()
        {
            // Stores the full local date and time, not just the date.
            erfüllteTagesprogramme.Add(System.DateTime.Now);
        }

        public void AdjustSettingsAfterSelection()
        {
            // Bei jedem Anwenderwechsel eine möglicherweise aktivierte Zeitgrenze deaktivieren
            CsTimeLimit.Activated = false;

            // The setter accepts null, so the daily program is checked before auto-activation.
            if (Tagesprogramm != null)
            {
                this.Tagesprogramm.AutoActivateIfConfigured();
            }
        }
    }
}
