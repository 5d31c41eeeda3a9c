/*
 * Validates a serial number locally without any network access, returning a bool with a German
 * message in errorText. The string overload first turns any parse failure into a generic
 * invalid-serial result. It then runs the object overload, which stops at the first failed rule in
 * a fixed order: check digits, installation type, product, expiry, server only for pro versions,
 * and, when a license is given, a match between the serial's installation type and the license.
 */
using System;
using GallaRen;

namespace LorroMex.SerNum
{
    public class FmSerNumOfflineCheck
    {
        public static bool Check(string serNumString, LorroMexLicense license, ref string errorText, bool checkProduct = true)
        {
            errorText = null;
            // No serial at all counts as passing, with errorText left null.
            if (string.IsNullOrEmpty(serNumString))
            {
                return true;
            }
            FmSerNum serNum = null;
            try
            {
                serNum = FmSerNumConverter.StringToObject(serNumString);
            }
            catch (Exception)
            {
                errorText = "Ungültige Seriennummer.";
                return false;
            }
            return FmSerNumOfflineCheck.Check(serNum, license, ref errorText, checkProduct);
        }
        public static bool Check(FmSerNum serNum, LorroMexLicense license, ref string errorText, bool checkProduct = true)
        {
            errorText = null;
            if (!serNum.CheckPruefziffern())
            {
                errorText = "Ungültige Seriennummer.";
                return false;
            }
            if (!CheckInstallationType(serNum))
            {
                errorText = "Die Seriennummer enthält einen ungültigen Installationstyp";
                return false;
            }
            // The product test can be skipped by callers, for example when a serial from another
            // product variant must be accepted.
            if (checkProduct && false == CheckProduct(serNum))
            {
                errorText = "Dies ist keine Seriennummer für '" + AppConfig.AppName + "'.";
                return false;
            }
            if (!CheckTimeLimit(serNum))
            {
                errorText = "Die Seriennummer ist nur bis zum " + serNum.TimeLimit.ToShortDateString() + " gültig.";
                return false;
            }
            if (!CheckServerIsPro(serNum))
            {
                errorText = "Ungültige Seriennummer: Client/Server-Versionen gibt es nur in der Pro-Variante";
                return false;
            }
            // Without a license object, the checks that compare the installation type with the
            // license are skipped.
            if (license != null)
            {
                if (!CheckClientServerSerNumOnStandardLicense(serNum, license))
                {
                    errorText = "Die Seriennummer gehört zu einer Client/Server-Version\nund kann für eine Standard-Installation nicht verwendet werden.";
                    return false;
                }
                if (!CheckStandardSerNumOnClientServerLicense(serNum, license))
                {
                    errorText = "Die Seriennummer gehört zu einer Standard-Version\nund kann für eine Client/Server-Installation nicht verwendet werden.";
                    return false;
                }
            }
            return true;
        }
        private static bool CheckProduct(FmSerNum serNum)
        {
            if (serNum.ShortProductString.ToUpper() == AppConfig.AppKuerzel.ToUpper())
                return true;
            return false;
        }
        private static bool CheckInstallationType(FmSerNum serNum)
        {
            // Type 0 is rejected even if EFmInstallationType accepts it as valid.
            return EFmInstallationType.IsValid(serNum.InstallationType) && 0 != serNum.InstallationType;
        }
        private static bool CheckClientServerSerNumOnStandardLicense(FmSerNum serNum, LorroMexLicense license)
        {
            // A server serial (type 2) is only accepted on a multiuser license. All other types
            // pass this rule.
            return 2 != serNum.InstallationType || license.IsMultiuserInstallation;
        }
        private static bool CheckStandardSerNumOnClientServerLicense(FmSerNum serNum, LorroMexLicense license)
        {
            // A standard serial (type 1) is only accepted when the license is not multiuser.
            return 1 != serNum.InstallationType || false == license.IsMultiuserInstallation;
        }
        private static bool CheckServerIsPro(FmSerNum serNum)
        {
            // This passes if the product code is 2, the installation is not a server, or the
            // product is a pro version.
            return 2 == serNum.Product || 2 != serNum.InstallationType || serNum.IsProVersion;
        }
        private static bool CheckTimeLimit(FmSerNum serNum)
        {
            if (serNum.HasTimeLimit)
            {
                // A serial stays valid through the whole of its last day.
                return serNum.TimeLimit.Date >= System.DateTime.Today;
            }
            return true;
        }
    }
}
