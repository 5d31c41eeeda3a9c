/*
 * Static facade that loads the license once, caches it and answers the startup checks from it.
 * Every license property calls OpenLicense first, so the first access of any of them reads and
 * validates the file, and later accesses reuse the cached object. ApplicationStartValid runs the
 * checks in a fixed order (time limit, CD, start count, serial number) and stops at the first
 * failure. The start counter is read lazily from LorroMexCounter into NumStartUps and written back
 * after every allowed limited start.
 */
using System;
using System.Windows.Forms;

using LorroMex.Helper;
using LorroMex.SerNum;
using Installer;
using GallaRen.Install;
using GallaRen.Controls;

namespace GallaRen
{
    public class FmLicenseManager
    {
        /// <summary>
        /// -1 marks "not read yet"; ReadNumStartups loads the stored count only while the field
        /// still holds -1.
        /// </summary>
        public static int NumStartUps = -1;
        /// <summary>
        /// Cached license; it stays null until OpenLicense has succeeded once.
        /// </summary>
        private static LorroMexLicense license;
        public static string TestversionName
        {
            get
            {
                OpenLicense();
                return license.LicenseText;
            }
        }
        public static bool IsVorführversion
        {
            get
            {
                OpenLicense();
                return license.IsVorführversion;
            }
        }
        public static int MaxAllowedUser
        {
            get
            {
                OpenLicense();
                return license.MaxAllowedUser;
            }
        }
        public static bool ProfessionalVersion
        {
            get
            {
                OpenLicense();
                return license.ProfessionalVersion;
            }
        }
        public static DateTime ValidDate
        {
            get
            {
                OpenLicense();
                return license.ValidDate;
            }
        } 
        public static string ValidDateString
        {
            get
            {
                OpenLicense();
                return license.ValidDateString;
            }
        }
        public static int NumLimitedApplicationStarts
        {
            get
            {
                OpenLicense();
                return license.LimitedApplicationStarts;
            }
        }
        public static bool ForceRegister
        {
            get
            {
                OpenLicense();
                return license.ForceRegister;
            }
        }
        public static bool ForceActivation
        {
            get
            {
                OpenLicense();
                return license.ForceActivation;
            }
        }
        public static int NumLicenses
        {
            get
            {
                OpenLicense();
                return license.NumLicenses;
            }
        }
        public static bool IsMultiuserInstallation
        {
            get
            {
                OpenLicense();
                return license.IsMultiuserInstallation;
            }
        }
        public static string SerNum
        {
            get
            {
                OpenLicense();
                return license.SerialNumber;
            }
        }
        public static bool HasSerialNumber
        {
            get
            {
                OpenLicense();
                return !string.IsNullOrEmpty(license.SerialNumber);
            }
        }
        public static bool HasLimitedAppStart
        {
            get
            {
                OpenLicense();
                return license.HasLimitedAppStart;
            }
        }
        public static int RemainingStartups
        {
            get
            {
                OpenLicense();
                ReadNumStartups();
                // Example: a license limited to 30 starts with 12 recorded starts gives 18.
                return license.LimitedApplicationStarts - NumStartUps;
            }
        }
        public static bool LimitedAppStartExceeded
        {
            get
            {
                // HasLimitedAppStart calls OpenLicense, so the license is loaded before it is used
                // below. Without a start limit the counter is not read at all.
                if (!HasLimitedAppStart) return false;
                ReadNumStartups();
                return license.LimitedAppStartExceeded(NumStartUps);
            }
        }
        public static bool Timeout
        {
            get
            {
                OpenLicense();

                if (license.HasTimeLimit)
                {
                    // If AppStartupDate.IsValidDate fails, this also counts as timed out, and in
                    // that case the current date is not saved.
                    if (!AppStartupDate.IsValidDate())
                    {
                        // jemand hat am Lizenzschlüssel und an den Installationsverzeichnissen gefummelt
                        return true;
                    }

                    if (license.IsTimeLimitExceeded)
                    {
                        AppStartupDate.SaveActualDate();
                        return true;
                    }
                }
                // The current date is recorded on every call except the invalid-date case,
                // including for licenses without a time limit.
                AppStartupDate.SaveActualDate();
                return false;
            }
        } 
        /// <summary>
        /// Set only by ApplicationStartValid after all checks pass; it stays false otherwise.
        /// </summary>
        public static bool ValidInstallation
        {
            get;
            set;
        }

        public static string LongDescription
        {
            get
            {
                OpenLicense();
                return license.ToString();
            }
        }
        public static LorroMexLicense OpenLicense()
        {
            // Once loaded, the license is not reloaded for the rest of the process, so changes to
            // the license file take effect only after a restart.
            if (license != null) return license;
            license = LorroMexLicenseIO.OpenLicense();
            return license;
        }

        private static bool CDInserted()
        {
            OpenLicense();
            // Without TestCD the CD check passes. Otherwise WaitForCD decides, given a prompt text
            // and a path built by ReplaceAppName.
            if (!license.TestCD) return true;
            return WaitForCD.IsInserted(
                "Bitte legen Sie die\nFresh Minder " + "CD ein.",
                LorroMex.AppConfig.ReplaceAppName(@"LorroMex\LorroMex#v.txt"));
        }
        
        public static bool ApplicationStartValid()
        {
            // Multiuser installations (LimitedApplicationStarts of 1000 or more) skip all four
            // checks and are accepted at once.
            if (!IsMultiuserInstallation)
            {
                // Order matters here. The time limit is checked before any CD prompt, and
                // TestLimitedAppStarts increments the counter before the serial number is checked,
                // so a start later rejected by the serial check still uses up one start.
                if (!TestValidationTime()) return false;
                if (!CDInserted()) return false;
                if (!TestLimitedAppStarts()) return false;
                if (!TestSerNum()) return false;
            }
            ValidInstallation = true;   
            return true;
        }

        private static bool TestSerNum()
        {
            string errText;
            if (TestSerNum(out errText))
            {
                return true;
            }

            FmLogging.WriteLine(errText);
            MessageBox.Show(errText, "Seriennummer-Prüfung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }

        private static bool TestSerNum(out string errorText)
        {
            errorText = null;

            if (HasSerialNumber)
            {
                if (!FmSerNumOfflineCheck.Check(SerNum, license, ref errorText, true))
                {
                    // The checker's own message is wrapped with the serial number; the caller logs
                    // it and shows it in a dialog.
                    errorText = "Die Überprüfung der Seriennummer '" + SerNum + "' ergab einen Fehler:\r\n\r\n" + errorText;
                    return false;
                }
            }
            return true;
        }
        
        private static bool TestValidationTime()
        {
            // Reading Timeout also stores the current startup date as a side effect.
            if (!Timeout) return true;
            using (LimitedAppStartExceededForm LimitedTimeValidationExceededForm = new LimitedAppStartExceededForm())
            {
                LimitedTimeValidationExceededForm.ShowDialog();
                return false;
            }
        }

        public static bool TestLimitedAppStarts()
        {
            if (!HasLimitedAppStart) return true;
            // "Exceeded" means the stored count has already reached the limit, e.g. 30 of 30. The
            // same exceeded form is shown as for an expired time limit.
            if (LimitedAppStartExceeded)
            {
                using (LimitedAppStartExceededForm LimitedTimeValidationExceededForm = new LimitedAppStartExceededForm())
                {
                    LimitedTimeValidationExceededForm.ShowDialog();
                    return false;
                }
            }
            using (LimitedAppStartForm form = new LimitedAppStartForm())
            {
                // The user must confirm the limited start with OK; any other result ends the start
                // without counting it.
                if (form.ShowDialog() != DialogResult.OK) return false;
                IncrementNumStartup();
                return true;
            }
        } 

        private static void ReadNumStartups()
        {
            if (NumStartUps != -1) 
                return;
            OpenLicense();
            NumStartUps = LorroMexCounter.Read(true);
        }
        
        public static void IncrementNumStartup()
        {
            // Precondition: NumStartUps must already hold the stored count, which
            // TestLimitedAppStarts ensures through LimitedAppStartExceeded. The new value is
            // persisted immediately.
            NumStartUps++;
            LorroMexCounter.Set(NumStartUps, true);
        }
    }
}
