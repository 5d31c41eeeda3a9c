/*
 * Applies a serial number to a LorroMexLicense: the license is unlocked, the normalized serial,
 * expiry, client count and pro flag are written, and the license text is set. The application
 * config is then reloaded and saved, and errors during that step are logged rather than thrown.
 */
using System;
using GallaRen;
using GallaRen.Data;
using LorroMex.Helper;

namespace LorroMex.SerNum
{
    public class FmSerNumWriteToLicense
    {
        public static void Set(string serNumString, LorroMexLicense license)
        {
            // Parsing throws on a bad length or bad check digits, before the license is touched.
            Set(FmSerNumConverter.StringToObject(serNumString), license);
        }
        public static void Set(FmSerNum serNum, LorroMexLicense license)
        {
            license.Unlock();
            // ObjectToString validates the check digits again, after Unlock, and also normalizes
            // the stored format to hyphenated upper case.
            license.SerialNumber = FmSerNumConverter.ObjectToString(serNum);
            if (serNum.HasTimeLimit || serNum.IsVorführversion)
            {
                // Unlimited serials leave the existing ValidDate unchanged.
                license.ValidDate = serNum.TimeLimit;
            }
            if (serNum.InstallationType == 2)
            {
                license.SetNumClientLicences(serNum.NumComputer);
            }
            license.ProfessionalVersion = serNum.IsProVersion;
            // For unlimited serials, TimeLimit returns the no-limit marker date rather than an
            // expiry date.
            license.SetLicenseText(serNum.NumComputer, serNum.TimeLimit);
            try
            {
                CsApplicationConfig.Load();
                CsApplicationConfig.Data.Save();
            }
            catch (Exception exc)
            {
                FmExceptionHandling.LogException(exc, "Kann Konfigeinstellungen nicht anpassen!");
            }
        }
    }
}
