/*
 * Fills a license object for one license type by setting its start field, validity date and flags.
 * Set dispatches on the type. Each variant first sets a base start value, 0 for standard or 1000
 * together with the professional flag for client/server, then calls Unlock through Reset, and then
 * overrides single fields. As a result, LimitedApplicationStarts holds 0, a positive start count,
 * -1, -2, 1000, or 1000 plus a number of computers, depending on the type.
 */
using System;
using LorroMex.Helper;

namespace GallaRen
{
    //___________________________________________________________________________________FmLicenses
    public  class FmLicenses
    {
        // Hinweis: Hardcodierung muss auch im Lizenzgenerator angepasst werden...

        const int NumAppStartsBeforeActivation = 8;
        /// <summary>
        /// Number of starts for the call-limited demo. It is kept separate from the start count
        /// before activation, even though both are 8.
        /// </summary>
        const int NumDemoAppStarts = 8;

        /// <summary>
        /// Weeks are turned into days where they are used: 6 weeks set ValidDate 42 days after
        /// today, and 7 weeks set it 49 days after today.
        /// </summary>
        const int NumWeeksForStandardDemo = 6;
        const int NumWeeksForClientServerdDemo = 7;

        // die ersten 3 Lizenzdateien sind freigeschaltet
        // d.h. in der Client/Server-Lizenz auf 4 erhöhen
        const int InitialClientServerLicenses = 3;

        //------------------------------------ Set
        public static void Set(LorroMexLicense license, EFmLicenses licenseTyp)
        {
	        switch (licenseTyp)
	        {
	        case EFmLicenses.StandardMitCdEinlegen: StandardMitCdEinlegen(license); break;
	        case EFmLicenses.StandardLizenzversion: StandardLizenzversion(license); break;

	        case EFmLicenses.StandardMitSofortaktivierung:          StandardMitSofortaktivierung(license); break;
	        case EFmLicenses.StandardMitVerzögerterAktivierung:     StandardMitVerzögerterAktivierung(license); break;
            case EFmLicenses.StandardMitZwangsfreischaltung:        StandardMitZwangsfreischaltung(license); break;

	        case EFmLicenses.StandardDemoMitZeitbegrenzung:         StandardDemoMitZeitbegrenzung(license); break;
	        case EFmLicenses.StandardDemoMitAufrufbegrenzung:       StandardDemoMitAufrufbegrenzung(license); break;

	        case EFmLicenses.ClientServerLizenzversion:             ClientServerLizenzversion(license); break;
	        case EFmLicenses.ClientServerDemoMitZeitbeschränkung:   ClientServerDemoMitZeitbeschränkung(license); break;
	        case EFmLicenses.ClientServerMitSofortaktivierung:      ClientServerMitSofortaktivierung(license); break;
	        case EFmLicenses.VorführversionOhneZeitbegrenzung:      Vorführversion(license); break;

	        // An unknown type only shows a message. The license is left unchanged and nothing is
	        // thrown.
	        default: CsMessage.ShowMessage("Nicht behandelter Lizenztyp. Keine Zuordnung möglich"); break;
	        }
        }


        //------------------------------------ StandardMitCdEinlegen
        public static void StandardMitCdEinlegen(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);	
	        license.TestCD = true;
        }

        //------------------------------------ StandardLizenzversion
        public static void StandardLizenzversion(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);
        }

        //------------------------------------ StandardMitSofortaktivierung
        public static void StandardMitSofortaktivierung(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);		
	        // -2 here and -1 in the forced variant are fixed values in the same field that holds
	        // positive start counts for other types.
	        license.LimitedApplicationStarts = -2;
        }

        //------------------------------------ StandardMitVerzögerterAktivierung
        public static void StandardMitVerzögerterAktivierung(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);		
	        // Allows 8 starts before activation is required.
	        license.LimitedApplicationStarts = NumAppStartsBeforeActivation;
        }

        //------------------------------------ StandardMitZwangsfreischaltung
        public static void StandardMitZwangsfreischaltung(LorroMexLicense license)
        {
	        SetStandard(license);
            Reset(license);
	        license.LimitedApplicationStarts = -1;
            
        }

        //------------------------------------ StandardDemoMitZeitbegrenzung
        public static void StandardDemoMitZeitbegrenzung(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);
	        // Counts from today's date, so the limit depends on the day the license is set, for
	        // example today plus 42 days.
	        license.ValidDate = DateTime.Today.AddDays(NumWeeksForStandardDemo*7);
        }

        //------------------------------------ Vorführversion
        public static void Vorführversion(LorroMexLicense license)
        {
            SetStandard(license);
            Reset(license);
            // Uses a fixed date from the license class instead of a date computed from today.
            license.ValidDate = LorroMexLicense.DateVorführversion;
        }

        //------------------------------------ StandardDemoMitAufrufbegrenzung
        public static void StandardDemoMitAufrufbegrenzung(LorroMexLicense license)
        {
	        SetStandard(license);
	        Reset(license);
	        license.LimitedApplicationStarts = NumDemoAppStarts;
        }

        //------------------------------------ ChangeStandardDemoNumAppStarts
        public static void ChangeStandardDemoNumAppStarts(LorroMexLicense license, int numAppStarts)
        {
	        // Changes only this field, without SetStandard or Reset, so all other settings stay as
	        // they are.
	        license.LimitedApplicationStarts = numAppStarts;
        }

        //------------------------------------ ChangeTimeLimit
        public static void ChangeTimeLimit(LorroMexLicense license, DateTime timeLimit)
        {
	        license.ValidDate = timeLimit;
        }

        //------------------------------------ ClientServerLizenzversion
        public static void ClientServerLizenzversion(LorroMexLicense license)
        {
	        SetClientServer(license);
	        Reset(license);
	        // Ends with 1000 + 3 = 1003 in LimitedApplicationStarts.
	        ChangeClientServerNumLicenses(license, InitialClientServerLicenses);
        }

        //------------------------------------ ClientServerDemoMitZeitbeschränkung
        public static void ClientServerDemoMitZeitbeschränkung(LorroMexLicense license)
        {
	        SetClientServer(license);
	        Reset(license);
	        ChangeClientServerNumLicenses(license, InitialClientServerLicenses);
	        // Sets the same 1003 start value as the full client/server version, plus a date 49
	        // days after today.
	        license.ValidDate = DateTime.Today.AddDays(NumWeeksForClientServerdDemo*7);
        }

        //------------------------------------ ClientServerMitSofortaktivierung
        public static void ClientServerMitSofortaktivierung(LorroMexLicense license)
        {
	        SetClientServer(license);
	        Reset(license);
	        license.LimitedApplicationStarts = 1000; // nur zur Identifikiation für Standardlizenz
        }

        //------------------------------------ ChangeClientServerNumLicenses
        public static void ChangeClientServerNumLicenses(LorroMexLicense license, int numComputer)
        {
	        // Adds the number of computers to 1000; for example, 5 computers give 1005.
	        license.LimitedApplicationStarts = 1000 + numComputer;
        }

        //------------------------------------ SetStandard
        private static void SetStandard(LorroMexLicense license)
        {
	        license.LimitedApplicationStarts = 0;
        }

        //------------------------------------ SetClientServer
        private static void SetClientServer(LorroMexLicense license)
        {
	        license.LimitedApplicationStarts = 1000;
	        // ProfessionalVersion is set only on this client/server path; SetStandard does not
	        // assign it.
	        license.ProfessionalVersion = true;
        }

        //------------------------------------ Reset
        private static void Reset(LorroMexLicense license)
        {
            license.Unlock();
        }

    }
}
