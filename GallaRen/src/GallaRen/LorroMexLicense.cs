/*
 * Serializable license record whose few stored fields encode every license feature.
 * LimitedApplicationStarts carries several meanings at once: -2 forces activation, -1 forces
 * registration, 0 means no limit, and 1 to 999 is a start limit. A value of 1000 or more marks a
 * client/server installation whose excess over 1000 is the number of client licenses. ValidDate
 * likewise encodes both the expiry and the demonstration edition through special far-future dates.
 * HashCode combines the stored fields into one number kept in the file and in the start image, so
 * changing any hashed field changes the expected hash.
 */
using System;

using LorroMex;
using LorroMex.Helper;
using LorroMex.SerNum;

namespace GallaRen
{
    [Serializable]
    public class LorroMexLicense
    {
        /// <summary>
        /// Threshold of the client/server encoding. For example, 1005 means client/server with
        /// NumLicenses 5, and exactly 1000 also counts as ForceActivation.
        /// </summary>
        public const int ClientServerInstallationAppStarts = 1000;
        public const int MaxUserVorführversion = 1;
        public const int MaxUserHomeVersion = 6;
        public const int MaxUserProVersion = int.MaxValue;
        public const int ForceRegisterValue = -1;
        public const int ForceActivationValue = -2;
        /// <summary>
        /// A ValidDate equal to this exact date marks the demonstration edition. Its year also lies
        /// beyond the time-limit threshold, so such a license has no expiry.
        /// </summary>
        public static readonly DateTime DateVorführversion = new DateTime(4000,1,1);
        /// <summary>
        /// Stored by SwitchOffTimeLimit; any year at or above DateToCheckTimeLimit.Year means no
        /// time limit.
        /// </summary>
        public static readonly DateTime DateToSetNoTimeLimit = new DateTime(3002,9,30);
        /// <summary>
        /// Computed when the type is initialized as 20 years after the current date, so the
        /// threshold moves with the calendar.
        /// </summary>
        public static readonly DateTime DateToCheckTimeLimit = DateTime.Now.Date.AddYears(20);

        /// <summary>
        /// Free text that is also the first input of HashCode, which reads its Length, so it must
        /// not be set to null.
        /// </summary>
        private string testVersionName = "";
        private DateTime validDate;
        private int limitedApplicationStarts;
        private bool professionalVersion;
        private bool testCD;
        private int savedHashCode;
        private string serialNumber;

        public LorroMexLicense()
        {
            // A new license starts without a time limit; the other fields keep their defaults (0
            // starts, no CD check, no serial number).
            SwitchOffTimeLimit();
        }

        public string TestVersionName
        {
            get
            {
                return testVersionName;
            }
            set
            {
                testVersionName = value;
            }
        }


        public DateTime ValidDate
        {
            get
            {
                // The time of day is dropped, so date comparisons and the hash use only the date.
                return validDate.Date;
            }
            set
            {
                validDate = value;
            }
        }      

        public int LimitedApplicationStarts
        {
            get
            {
                return limitedApplicationStarts;
            }
            set
            {
                limitedApplicationStarts = value;
            }
        }

        public bool ProfessionalVersion
        {
            get
            {
                return professionalVersion;
            }
            set
            {
                professionalVersion = value;
            }
        }

        public bool TestCD
        {
            get
            {
                return testCD;
            }
            set
            {
                testCD = value;
            }
        }

        public int SavedHashCode
        {
            get
            {
                return savedHashCode;
            }
             set
            {
                savedHashCode = value;
            }
        }

        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                serialNumber = value;
            }
        }

        public string LicenseText
        {
            get
            {
                if (!TestCD && string.IsNullOrEmpty(TestVersionName))
                {
                    // With no CD check and no text, a single-computer description is generated on
                    // the fly; for client/server licenses it is empty.
                    return CreateLicenceText(1, validDate);
                }
                return TestVersionName;
            }
        }
        public string ValidDateString
        {
            get
            {
                if (!HasTimeLimit) return string.Empty;
                return "Gültig bis " + ValidDate.ToString("dd.MM.yyyy");
            }
        }

        public bool IsTimeLimitExceeded
        {
            get
            {
                // Expiry begins the day after ValidDate, so the license is still valid on
                // ValidDate itself.
                return HasTimeLimit && DateTime.Today > ValidDate;
            }
        }

        public bool HasTimeLimit
        {
            get
            {
                // Example: with the threshold year 20 years ahead, a ValidDate in the coming year
                // counts as limited, while the years 3002 and 4000 do not.
                return ValidDate.Year < LorroMexLicense.DateToCheckTimeLimit.Year;
            }
        }

        public bool IsVorführversion
        {
            get
            {
                return CheckIfValidDateIsVorführversion(ValidDate);
            }
        }

        public int MaxAllowedUser
        {
            get
            {
                // The demonstration edition allows one user; every other license reports
                // int.MaxValue.
                if (IsVorführversion)
                {
                    return MaxUserVorführversion;
                }
                return MaxUserProVersion;
            }
        }

        public bool IsSavedHashCodeCorrect
        {
            get
            {
                // False when any hashed field was changed after SavedHashCode was last set.
                return SavedHashCode == HashCode;
            }
        }

        public int HashCode
        {
            get
            {
                // Example: TestVersionName "AB" gives 65/3 + 66/3 = 21 + 22 = 43 with integer
                // division. Without a CD check this becomes ×3 = 129. DateToSetNoTimeLimit adds
                // 3002 + 9·2 + 30·7 = 3230, giving 3359. Zero starts add nothing, and the serial
                // number's WeakChecksum is added last.
                int hashCode = 0;
              
                for (int i = 0; i < TestVersionName.Length; i++)
                {
                    hashCode += Convert.ToInt32(TestVersionName[i]) / 3;
                }

                if (testCD)
                {
                    hashCode *= 2;
                }
                else
                {
                    hashCode *= 3;
                }

                hashCode += ValidDate.Year + ValidDate.Month * 2 + ValidDate.Day * 7;
                hashCode += LimitedApplicationStarts * 5;
                hashCode += serialNumber.WeakChecksum();

                return hashCode;
            }
        }

        public bool IsFullVersion
        {
            get
            {
                 // "Full" means neither a time limit nor a start limit; the forced registration or
                 // activation values do not count as start limits.
                 return (!HasTimeLimit && !HasLimitedAppStart);
            }
       }

        public bool IsMultiuserInstallation
        {
            get
            {
                return (LimitedApplicationStarts >= ClientServerInstallationAppStarts);
            }
        }

        public int NumLicenses
        {
            get
            {
                if (IsMultiuserInstallation)
                {
                    return LimitedApplicationStarts - ClientServerInstallationAppStarts;
                }
                return 0;
            }
        }

       public bool ForceRegister
        {
            get
            {
                return (LimitedApplicationStarts == ForceRegisterValue);
            }
        }

        public bool ForceActivation
        {
            get
            {
                return LimitedApplicationStarts == ForceActivationValue || LimitedApplicationStarts == ClientServerInstallationAppStarts;
            }
        }

        public bool HasLimitedAppStart
        {
            get
            {
                // Only 1 to 999 is a real start limit; negative values are the force flags, and
                // 1000 upward is the client/server encoding.
                return (LimitedApplicationStarts > 0 && LimitedApplicationStarts < ClientServerInstallationAppStarts);
            }
       }
        
        /// <summary>
        /// Gibt an, ob die Obergrenze für die Anzahl Applikationsstarts erreicht bzw. überschritten wurde.
        /// </summary>
        public bool LimitedAppStartExceeded(int numStartUps)
        {
            if (!HasLimitedAppStart) return false;
            // The limit counts as exceeded once the count equals it, e.g. 30 recorded starts with
            // a limit of 30.
            if (numStartUps >= LimitedApplicationStarts) return true;
            return false;
        }
   
        /// <summary>
        /// Removes the CD check, the time limit, a text containing "Testversion", the serial number
        /// and any single-seat start limit. Client/server values of 1000 or more survive, because
        /// SwitchOffLimitedAppStarts leaves them unchanged.
        /// </summary>
        public void Unlock()
        {
           SwitchOffCdCheck();
           SwitchOffTimeLimit();
            if (TestVersionName.Contains("Testversion"))
            {
                TestVersionName = string.Empty;
            }
            SerialNumber = null;
           SwitchOffLimitedAppStarts();
        }

        public void RemoveSerNum()
        {
            if (!string.IsNullOrEmpty(SerialNumber))
            {
                SerialNumber = null;
                // Without a serial number the license falls back to forced activation.
                // Client/server becomes exactly 1000, which ForceActivation treats as such and
                // which drops the client license count; any other license becomes -2.
                if (IsMultiuserInstallation)
                {
                    LimitedApplicationStarts = ClientServerInstallationAppStarts;
                }
                else
                {
                    LimitedApplicationStarts = ForceActivationValue;
                }
            }
         }

        public void SetNumClientLicences(int numLicences)
        {
            // Example: 5 licences are stored as 1005.
            LimitedApplicationStarts = ClientServerInstallationAppStarts + numLicences;
        }

        public void SetLicenseText(int numLicences, DateTime validDate)
        {
            // For client/server licenses CreateLicenceText returns an empty string, so
            // TestVersionName stays unchanged.
            string s = CreateLicenceText(numLicences, validDate);
            if (!string.IsNullOrEmpty(s))
            {
                TestVersionName = s;
            }
        }

        private string CreateLicenceText(int numLicences, DateTime validDate)
        {
            string s1 = string.Empty;
            if (CheckIfValidDateIsVorführversion(validDate))
            {
                s1 = "Vorführversion";
            }
            else
            {
                s1 = "Lizenz";
            }

            // FmEinzahlMehrzahl.Get chooses between the singular and plural noun by the count.
            if (!IsMultiuserInstallation)
            {
                // Einzelplatz-Version
                return string.Format(
                    "{0} für die Installation auf {1} {2}",
                    s1,
                    numLicences,
                    FmEinzahlMehrzahl.Get(numLicences, "Computer", "Computern"));
            }
           return string.Empty;
        }

        private bool CheckIfValidDateIsVorführversion(DateTime validDate)
        {
            return validDate == DateVorführversion;
        }

        public void CorrectLicenseText()
        {
            if (!IsMultiuserInstallation)  return;

            // Example: "Lizenz für die Installation auf 3 Computern" becomes "für die Installation
            // auf 3 Computern", then "die Installation auf 3 Computern", then empty after
            // "Computern". The final "Computer" search then finds nothing.
            CorrectLicenseText("Lizenz");
            CorrectLicenseText("für");
            CorrectLicenseText("Computern");
            CorrectLicenseText("Computer");
        }

        private void CorrectLicenseText(string searchString)
        {
            string s = TestVersionName;
            // Case-sensitive search that keeps only the part after the first match, trimmed of
            // spaces; a missing word leaves the text unchanged.
            int pos = s.IndexOf(searchString);
            if (pos < 0) return;
            int start = pos + searchString.Length;

            // A match at the very end of the text leaves an empty string.
            if (start >= s.Length)
            {
                s = string.Empty;
            }
            else
            {
                s = s.Substring(start);
            }

            s = s.Trim(new char[] { ' ' });
            TestVersionName = s;
        }

        public void SwitchOffTimeLimit()
        {
            ValidDate = DateToSetNoTimeLimit;
        }

        public void SwitchOffLimitedAppStarts()
        {
            // Client/server values of 1000 or more are kept, so the installation type and the
            // client count survive.
            if (LimitedApplicationStarts < ClientServerInstallationAppStarts)
            {
                LimitedApplicationStarts = 0;
            }
        }

        public void SwitchOffCdCheck()
        {
            testCD = false;
        }

        /// <summary>
        /// Rejects feature combinations that must not be mixed. The first violated rule sets
        /// errorText and returns false, so one call reports at most one problem.
        /// </summary>
        public bool CheckSettings(out string errorText)
        {
            errorText = string.Empty;
            if (HasLimitedAppStart && IsVorführversion)
            {
                errorText = "Die Kombination von Aufrufbegrenzung und Vorführversion geht nicht";
                return false;
            }
            if (IsMultiuserInstallation && IsVorführversion)
            {
                errorText = "Die Kombination von Client/Server und Vorführversion geht nicht";
                return false;
            }
            if (HasLimitedAppStart && HasTimeLimit)
            {
                errorText = "Die Kombination von Zeitbeschränkung und Aufrufbeschränkung geht nicht";
                return false;
            }
            if (TestCD && !IsFullVersion)
            {
                errorText = "Testversionen sollten nicht mit einer CD-Prüfung kombiniert werden";
                return false;
            }
            if (TestCD && IsMultiuserInstallation)
            {
                errorText = "Client/Server-Versionen dürfen nicht mit einer CD-Prüfung kombiniert werden";
                return false;
            }
            if (TestCD && ForceActivation)
            {
                errorText = "CD-Prüfung und Zwangsaktivierung sollten nicht kombiniert werden";
                return false;
            }
            if (TestCD && ForceRegister)
            {
                errorText = "CD-Prüfung und Zwangsfreischaltung sollten nicht kombiniert werden";
                return false;
            }
            return true;
        }

        public override string ToString()
        {
        const    string txt = ", ";

            string s = string.Empty;
            if (IsMultiuserInstallation)
            {
                s = "Client/Server";
            }
            else
            {
                s = "Standard";
            }
 
           // Each category adds one segment after the "Standard" or "Client/Server" prefix. For
           // example, value 1005 without a serial number is a full version without
           // ForceActivation, so it gains "Lizenzversion" and later "5-Platz Lizenz".
           if (IsFullVersion && !ForceActivation && !ForceRegister && !TestCD && !IsVorführversion)
            {
                s = s.Append("-", "Lizenzversion");
            }
            if (!IsFullVersion && !IsVorführversion)
            {
                s = s.Append("-", "Demo");
                if (HasLimitedAppStart)
                {
                    s = s.Append(" ", string.Format("({0} Aufrufe)", LimitedApplicationStarts));
                }
                if (HasTimeLimit)
                {
                    s = s.Append(" ", "(Zeit)");
                }
            }
            if (IsVorführversion)
            {
                s = s.Append("-", "Vorführversion (nur 1 Anwender)");
            }


            if (ForceActivation)
            {
                s = s.Append(" ", "mit Sofortaktivierung (Seriennummer)");
            }
            if (ForceRegister)
            {
                s = s.Append(" ", "mit Zwangsfreischaltung");
            }
            if (TestCD)
            {
                s = s.Append(" ", "mit CD-Prüfung");
            }
            if (IsMultiuserInstallation && NumLicenses > 0)
            {
                s = s.Append(txt, string.Format("{0}-Platz Lizenz", NumLicenses));
            }

            if (!string.IsNullOrEmpty(SerialNumber))
            {
                // The serial number is decoded to report its computer count, product and
                // installation type.
                FmSerNum FmSerNum = FmSerNumConverter.StringToObject(SerialNumber);
                s = s.Append(txt,
                    string.Format("Seriennummer: {0}-Platz Lizenz, {1}, {2}",
                    FmSerNum.NumComputer,
                    EFmProduct.GetLongString(FmSerNum.Product),
                    EFmInstallationType.GetString(FmSerNum.InstallationType)));
            }
            return s;
        }
    }
}
