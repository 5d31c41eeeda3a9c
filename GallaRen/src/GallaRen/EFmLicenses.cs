/*
 * Lists license variants as enum members; none is the first member, so it is the value zero that
 * an uninitialized field of this type holds.
 */
using System.Windows.Forms;

namespace GallaRen
{
    public enum EFmLicenses
    {
        none,
        StandardMitCdEinlegen,
        StandardLizenzversion,
        StandardMitSofortaktivierung,
        StandardMitVerzögerterAktivierung,
        StandardMitZwangsfreischaltung,
        StandardDemoMitZeitbegrenzung,
        StandardDemoMitAufrufbegrenzung,
        ClientServerLizenzversion,
        ClientServerDemoMitZeitbeschränkung,
        ClientServerMitSofortaktivierung,
        VorführversionOhneZeitbegrenzung
    }
}
